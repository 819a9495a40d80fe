/*
 * Serializable snapshot of one save slot: time stamp, timer total, scene and camera names, flag
 * and item tables, saved object poses, and the player's position, yaw and life.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// csvで管理しているフラグ、アイテムやエネミー類を保持するだけのクラス
/// </summary>
[Serializable]
public class SaveData {
    public string dateTime;
    public float sleepTime;

    //デバッグ情報
    public string sceneName;
    public string camera;

    //csvデータ
    public Dictionary<string, int> flags;
    public Dictionary<string, Item> items;

    public Dictionary<string, Position_Angle> eventObjects;
    public Dictionary<string, Position_Angle> pausableObjects;

    //プレイヤーデータ
    public float playerPositionX;
    public float playerPositionY;
    public float playerPositionZ;
    public float playerRotationY;
    public float playerLife;
}
