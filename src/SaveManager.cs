/*
 * Saves and loads game state through PlayerPrefs, one slot per key made of SAVEDATA plus a slot
 * number. MySave gathers a SaveData from the manager singletons, the player and the camera. Save
 * stores it as Base64 text of BinaryFormatter output. Load reverses that through SaveDataBinder,
 * and MyLoad copies the result into the managers before loading the saved scene through
 * FadeManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Reflection;
using System;
using System.Collections.Generic;

public class SaveManager : MonoBehaviour {
    public const string SAVEDATA = "SAVEDATA";

    public GameObject player;
    public GameObject eventObjects;
    public GameObject pausableObjects;
    public GameObject cameraManager;

    //データのセーブロードを開始する関数
    public void MySave(string number)
    {

        SaveData saveData = new SaveData();

        saveData.dateTime = DateTime.Now.ToString("yyyy/MM/dd  HH:mm");
        saveData.sleepTime = GameTimer.Instance.totalTime;

        //デバック用の情報
        saveData.camera = cameraManager.GetComponent<CameraManager>().currentCameraName;
        saveData.sceneName = Application.loadedLevelName;

        //セーブ用データ
        saveData.flags = FlagManager.Instance.flags;
        saveData.items = ItemManager.Instance.items;
        saveData.eventObjects = ObjectPositionManager.Instance.eventObjects;
        saveData.pausableObjects = ObjectPositionManager.Instance.pausableObjects;

        //PlayerPosition
        saveData.playerPositionX = player.GetComponent<Transform>().position.x;
        saveData.playerPositionY = player.GetComponent<Transform>().position.y;
        saveData.playerPositionZ = player.GetComponent<Transform>().position.z;
        saveData.playerRotationY = player.GetComponent<Transform>().eulerAngles.y;

        saveData.playerLife = player.GetComponent<CharaController>().life;

        SaveManager.Save(SAVEDATA + number, saveData);
    }

    //データのロード処理
    public void MyLoad(string number)
    {
        SaveData loadData = SaveManager.Load<SaveData>(SAVEDATA + number);
        GameTimer.Instance.totalTime = loadData.sleepTime;

        //保存していた情報を配列と辞書に代入
        List<string> list = new List<string>(FlagManager.Instance.flags.Keys);
        // Only keys the FlagManager already has are updated; flags found only in the save are
        // ignored, and flags absent from it keep their value. Copying the keys first lets SetFlag
        // change values without breaking the enumeration.
        foreach (string key in list)
        {
            if (loadData.flags.ContainsKey(key))
            {
                FlagManager.Instance.SetFlag(key, loadData.flags[key]);
            }
        }
        FlagManager.Instance.saveData = loadData;

        list = new List<string>(ItemManager.Instance.items.Keys);
        foreach (string key in list)
        {
            if (loadData.items.ContainsKey(key))
            {
                ItemManager.Instance.SetValue(key, loadData.items[key].flagValue);
            }
        }
        // Object positions are replaced wholesale, not merged key by key like flags and items.
        ObjectPositionManager.Instance.eventObjects = loadData.eventObjects;
        ObjectPositionManager.Instance.pausableObjects = loadData.pausableObjects;

        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(loadData.sceneName, 2f, 3f, "000000", true);
    }

    /// <summary>
    /// ロードしたセーブデータの値を返す関数
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    public SaveData LoadSaveData(string number)
    {
        // Returns null for a slot that was never saved, since Load yields default for a class
        // type.
        return SaveManager.Load<SaveData>(SAVEDATA + number);
    }



    public static bool Save<T>(string prefKey, T obj)
    {
        var ms = new MemoryStream();                //一時的に使用できる記憶領域を作る
        var bf = new BinaryFormatter();             //バイナリ形式でシリアライズする

        bf.Serialize(ms, obj);
        // Base64 turns the binary stream into text because PlayerPrefs stores strings. A
        // PlayerPrefsException from SetString makes Save return false instead of throwing.
        var value = Convert.ToBase64String(ms.ToArray());

        try
        {
            PlayerPrefs.SetString(prefKey, value);
        }
        catch (PlayerPrefsException)
        {
            return false;
        }
        return true;
    }

    public static T Load<T>(string prefKey)
    {
        if (!PlayerPrefs.HasKey(prefKey))//もし取得する予定のキーがなかったら
        {
            return default(T);  //デフォルト値でセット
        }
        var bf = new BinaryFormatter();
        // The binder is consulted for each type named in the stream, and a rejected type makes
        // Deserialize throw SerializationException out of Load.
        bf.Binder = new SaveDataBinder();           //セーブデータで使う型だけを復元する
        var value = PlayerPrefs.GetString(prefKey);
        var ms = new MemoryStream(Convert.FromBase64String(value));

        return (T)bf.Deserialize(ms);
    }

    //セーブデータに含まれる型(ゲーム自身の型・基本型・ジェネリックコレクション)だけを許可する
    private sealed class SaveDataBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Assembly.Load throws if the named assembly cannot be found. A type missing from a
            // found assembly gives null and is rejected.
            Type type = Assembly.Load(assemblyName).GetType(typeName);
            if (type == null || !IsAllowed(type))
            {
                throw new SerializationException("Unexpected type in save data: " + typeName);
            }
            return type;
        }

        private static bool IsAllowed(Type type)
        {
            // Arrays are judged by element type, and generic types by every argument and then by
            // their open definition. Example: Dictionary<string, Position_Angle> passes because
            // string is listed, Position_Angle is in the game's assembly, and Dictionary`2 is in
            // System.Collections.Generic of the core library.
            if (type.IsArray)
            {
                return IsAllowed(type.GetElementType());
            }
            if (type.IsGenericType)
            {
                foreach (Type arg in type.GetGenericArguments())
                {
                    if (!IsAllowed(arg))
                    {
                        return false;
                    }
                }
                type = type.GetGenericTypeDefinition();
            }
            if (type.Assembly == typeof(SaveData).Assembly)
            {
                return true;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(TimeSpan))
            {
                return true;
            }
            return type.Assembly == typeof(object).Assembly && type.Namespace == "System.Collections.Generic";
        }
    }
}
