/*
 * Serializable holder for one saved position and Euler rotation, by axis.
 */
using System;

//Componentを継承しない単なるクラス
[Serializable]
public class Position_Angle {
    public float positionX;
    public float positionY;
    public float positionZ;
    public float angleX;
    public float angleY;
    public float angleZ;
}
