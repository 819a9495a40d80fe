/*
 * Lets the player push a block along one of four world axes after facing it long enough, and flags
 * whether its resting place allows saving. While the player's check trigger stays inside,
 * OnTriggerStay times how long the player faces each direction. When one timer reaches
 * pushStartTime, it starts Push, which turns the player, waits, then gives the rigidbody a fixed
 * velocity. Reset undoes a push when the player stops walking, running or pushing, or moves
 * backward. It also re-runs CheckRange, which sets isPositionSave on the OnEvent component from
 * the block's position.
 */
using UnityEngine;
using System.Collections;

/*
 *アイテムの押しブロックのアクション
*/
public class PushableObject : MonoBehaviour {
    enum Angles
    {
        Angle0,
        Angle90,
        Angle180,
        Angle270
    }

    public GameObject player;

    /// <summary>
    /// Set by Push and cleared by Reset; while true, OnTriggerStay stops counting and no further
    /// push can start.
    /// </summary>
    bool isPushing;
    float defaultYPosition;
    Rigidbody body;
    /// <summary>
    /// Read once from the player's CharaController and used as the block's speed along the push
    /// axis.
    /// </summary>
    float pushPower;

    //壁に向いた時間を計測する
    float angle0Time;
    float angle90Time;
    float angle180Time;
    float angle270Time;

    float time;     //音を鳴らす時に計測するタイマー
    public string eventTag = "EventChecker";        //プレイヤーが触れる当たり判定のタグ名
    public float pushStartTime = 1f;              //プレイヤーはどのくらいの時間壁に向いた時押し始めるか
    public string easeType = "easeInOutQuad";       //押したときに動くのに使うイージング種類

    float soundTime = 2f;                         //音が何秒たまに鳴るか
    public string soundName = "window-open1";            //鳴らす音の名前

    //押したときに動くのに使う座標
    public float[] saveRangeXTop;            //Saveできるなんらかの条件のオブジェクトがある場合の上限X座標
    /// <summary>
    /// Each Bottom array pairs by index with its Top array to form the range Bottom[n] to Top[n].
    /// CheckRange reads Bottom at every index of Top, so it must be at least as long.
    /// </summary>
    public float[] saveRangeXBottom;
    public float[] saveRangeYTop;            //Saveできるなんらかの条件のオブジェクトがある場合の上限Y座標
    public float[] saveRangeYBottom;         //Saveできるなんらかの条件のオブジェクトがある場合の下限 Y座標
    public float[] saveRangeZTop;            //Saveできるなんらかの条件のオブジェクトがある場合の上限Z座標
    public float[] saveRangeZBottom;         //Saveできるなんらかの条件のオブジェクトがある場合の下限 Z座標

    // Use this for initialization
    void Start () {
        defaultYPosition = transform.position.y;        //y座標のデフォルト値
        body = GetComponent<Rigidbody>();
        pushPower = player.GetComponent<CharaController>().speedPush;  //押したときにアイテムにかける力の小ささ
        CheckRange();           //座標に応じてセーブできるかできないか決める
    }

    //アイテムが押している最中に計測する
    void Update()
    {
        if (isPushing)
        {
            // The timer keeps running while the block is still, so the sound plays at most once
            // every soundTime seconds and only while the block moves. An empty soundName silences
            // it.
            time += Time.deltaTime;
            if (body.velocity != Vector3.zero && time >= soundTime && soundName != string.Empty)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.Play(soundName);
                time = 0;
            }
        }
    }

    /// <summary>
    /// アイテムの押しブロックの上で動くことができるかを判別する関数
    /// </summary>
    /// <param name="collider"></param>
    void OnTriggerStay(Collider collider) {
        if(collider.tag == eventTag) {
            // Facing is timed and pushes start only while the player's animator has walk, run or
            // push set; otherwise the block is reset.
            if(player.GetComponent<CharaController>().animator.GetBool("walk")
                    || player.GetComponent<CharaController>().animator.GetBool("run")
                    || player.GetComponent<CharaController>().animator.GetBool("push")) {
                //ブロックにされている方向が後方だったら初期状態に戻す
                if(player.GetComponent<CharaController>().moveDirection.z < 0f) {
                    // Moving backward resets the block without returning, so facing is timed again
                    // from zero in this same call.
                    Reset();
                }
                if(isPushing) {
                    return;
                }
                //壁に向いた時間の計測
                float playerAngle = player.transform.eulerAngles.y;
                // Each band spans 40 degrees around a world axis, with wrap-around at 0. Angles in
                // the gaps, such as 45, add to no timer and leave all four as they are. Entering a
                // band zeroes the other three, so only unbroken facing counts.
                if(playerAngle >= 340f || playerAngle <= 20f) {
                    OtherAnglesReset(Angles.Angle0);
                    angle0Time += Time.deltaTime;
                } else if(playerAngle >= 70f && playerAngle <= 110f) {
                    OtherAnglesReset(Angles.Angle90);
                    angle90Time += Time.deltaTime;
                } else if(playerAngle >= 160f && playerAngle <= 200f) {
                    OtherAnglesReset(Angles.Angle180);
                    angle180Time += Time.deltaTime;
                } else if(playerAngle >= 250f && playerAngle <= 290f) {
                    OtherAnglesReset(Angles.Angle270);
                    angle270Time += Time.deltaTime;
                }

                //押し始める角度をつけるプレイヤーの角度に応じてコールチーンに送る変数を決定
                if(angle0Time >= pushStartTime) {
                    Vector3 direction = new Vector3(0f, 0f, 0f);
                    Vector3 speed = new Vector3(0f, 0f, pushPower);
                    StartCoroutine(Push(direction, speed));     //コールチーン1に送る
                } else if(angle90Time >= pushStartTime) {
                    // Example: facing 95 degrees for pushStartTime seconds fills angle90Time, so
                    // the player is snapped to 90 degrees and the block moves along +X at
                    // pushPower.
                    Vector3 direction = new Vector3(0f, 90f, 0f);
                    Vector3 speed = new Vector3(pushPower, 0f, 0f);
                    StartCoroutine(Push(direction, speed));
                } else if(angle180Time >= pushStartTime) {
                    Vector3 direction = new Vector3(0f, 180f, 0f);
                    Vector3 speed = new Vector3(0f, 0f, -pushPower);
                    StartCoroutine(Push(direction, speed));
                } else if(angle270Time >= pushStartTime) {
                    Vector3 direction = new Vector3(0f, 270f, 0f);
                    Vector3 speed = new Vector3(-pushPower, 0f, 0f);
                    StartCoroutine(Push(direction, speed));
                }
            } else {
                Reset();
            }
        }
    }

    //アイテムの押しブロックを初期状態に戻す
    void Reset()
    {
        // CheckRange runs first so the save flag reflects where the block came to rest.
        // StopAllCoroutines cancels a Push still waiting, which would otherwise set a velocity
        // after this reset.
        CheckRange();
    
        StopAllCoroutines();
        isPushing = false;
        body.velocity = Vector3.zero;
        body.isKinematic = true;

        //角度の経過時間をリセット
        angle0Time = 0;
        angle90Time = 0;
        angle180Time = 0;
        angle270Time = 0;

        //アイテムの位置(y座標)をデフォルト値にリセットする
        transform.position = new Vector3(transform.position.x, defaultYPosition, transform.position.z);
        player.GetComponent<CharaController>().StopAll();
    }

    //押した時の演出とアイテムの方角を決めるための関数
    IEnumerator Push(Vector3 playerAngle, Vector3 velocity)
    {

        //角度の経過時間をリセット
        angle0Time = 0;
        angle90Time = 0;
        angle180Time = 0;
        angle270Time = 0;

        // isPushing is set before the first wait so OnTriggerStay cannot start a second coroutine
        // during the delay.
        isPushing = true;
        player.transform.eulerAngles = playerAngle;

        player.GetComponent<CharaController>().Push();
        yield return new WaitForSeconds(0.5f);  //0.5秒おくらせる
        // The block turns dynamic only after the half-second delay, then takes the axis velocity
        // the caller chose.
        body.isKinematic = false;

        //プレイヤーの向きに応じて変動するアイテム移動方向
        body.velocity = velocity;

        yield return new WaitForSeconds(0.1f);  //0.1秒遅らせる

        //アイテムが移動し始めた時音を鳴らす
        if (body.velocity != Vector3.zero)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(soundName);
        }
    }


    //プレイヤーがほかの方向へ向いたときに向いた時間をリセットする
    void OtherAnglesReset(Angles angle)
    {
        switch(angle)
        {
            case Angles.Angle0:
                angle90Time = 0;
                angle180Time = 0;
                angle270Time = 0;
                break;
            case Angles.Angle90:
                angle0Time = 0;
                angle180Time = 0;
                angle270Time = 0;
                break;
            case Angles.Angle180:
                angle0Time = 0;
                angle90Time = 0;
                angle270Time = 0;
                break;
            case Angles.Angle270:
                angle0Time = 0;
                angle90Time = 0;
                angle180Time = 0;
                break;
        }
    }

    //セーブ可能な要素を満たしているかを判定する関数
    void CheckRange()
    {
        // isPositionSave ends true only when every axis that has ranges has one containing the
        // position. Each loop sets the flag per range, and a failed X or Y returns before later
        // axes can overwrite it. With all range arrays empty, the flag is not touched.
        float posX = transform.position.x;
        float posY = transform.position.y;
        float posZ = transform.position.z;
        //XYZが指定された範囲に入っているかを判定し入っていたらセーブを可能にする。
        for (int num = 0; num < saveRangeXTop.Length; ++num)
        {
            if(saveRangeXTop[num] >= posX && saveRangeXBottom[num] <= posX)
            {
                gameObject.GetComponent<OnEvent>().isPositionSave = true;
                break;
            }
            else
            {
                gameObject.GetComponent<OnEvent>().isPositionSave = false;
            }
        }
        if (saveRangeXTop.Length > 0 && !gameObject.GetComponent<OnEvent>().isPositionSave) return;    //X座標が範囲外ならセーブ不可

        for (int num = 0; num < saveRangeYTop.Length; ++num)
        {
            if (saveRangeYTop[num] >= posY && saveRangeYBottom[num] <= posY)
            {
                gameObject.GetComponent<OnEvent>().isPositionSave = true;
                break;
            }
            else
            {
                gameObject.GetComponent<OnEvent>().isPositionSave = false;
            }
        }
        if (saveRangeYTop.Length > 0 && !gameObject.GetComponent<OnEvent>().isPositionSave) return;    //Y座標が範囲外ならセーブ不可

        for (int num = 0; num < saveRangeZTop.Length; ++num)
        {
            if (saveRangeZTop[num] >= posZ && saveRangeZBottom[num] <= posZ)
            {
                gameObject.GetComponent<OnEvent>().isPositionSave = true;
                break;
            }
            else
            {
                gameObject.GetComponent<OnEvent>().isPositionSave = false;
            }
        }
       
    }

    void OnTriggerExit(Collider collider)
    {
        if(collider.tag == eventTag)
        {
        }
    }
}
