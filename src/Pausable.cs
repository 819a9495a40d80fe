/*
 * Freezes and restores everything under this object when the pausing flag changes, and carries
 * defeated zombies across scene loads. Update calls Pause or Resume once per change. Pause records
 * rigidbody motion, animation times, animator speeds, paused looping sounds and the components it
 * disabled, and Resume puts back what Pause recorded. Zombie state lives in
 * ObjectPositionManager.pausableObjects under keys made of scene name plus child name.
 * SavePausableObjectPosition writes those entries and Start reads them, so both must build keys
 * the same way.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class Pausable : MonoBehaviour {
    private const string PlayerTag = "Player";

    public bool pausing;
    public GameObject[] ignoreGameObjects;

    private bool prevPausing;
    private RigidbodyVelocity[] rigidbodyVelocities;
    private Rigidbody[] pausingRigidbodies;
    private MonoBehaviour[] pausingMonoBehaviours;
    //アニメーション
    private Dictionary<string, float> animations;

    private Dictionary<string, float> animators;

    //サウンド
    private List<AudioSource> sounds;

    /// <summary>
    /// Restores zombies defeated earlier in this scene. A child with a matching entry is activated,
    /// moved to its saved position and rotation, and forced into its dead state. For example, child
    /// Zombie01 in scene Stage1 matches key Stage1Zombie01. Children with no entry keep their scene
    /// setup.
    /// </summary>
    void Start()
    {
        //ゾンビ一体ずつ状態を管理しているのでここで状態を復元させます
        List<string> list = new List<string>(ObjectPositionManager.Instance.pausableObjects.Keys);

        string useSceneName; float posX, posY, posZ;
        Scene scene = SceneManager.GetActiveScene();
        useSceneName = scene.name;

        // Iterating a Transform yields only its direct children, so zombies must sit one level
        // below this object to be restored.
        foreach (Transform child in gameObject.transform)
        {
            if (child.GetComponent<ZombieController>() != null)
            {
                foreach (string key in list)
                {
                    //keyとchild.nameの文字列が同じだったら
                    if (useSceneName + child.name == key)
                    {
                        child.gameObject.SetActive(true);
                        posX = ObjectPositionManager.Instance.pausableObjects[key].positionX;
                        posY = ObjectPositionManager.Instance.pausableObjects[key].positionY;
                        posZ = ObjectPositionManager.Instance.pausableObjects[key].positionZ;
                        child.position = new Vector3(posX, posY, posZ);

                        float angleX, angleY, angleZ;
                        angleX = ObjectPositionManager.Instance.pausableObjects[key].angleX;
                        angleY = ObjectPositionManager.Instance.pausableObjects[key].angleY;
                        angleZ = ObjectPositionManager.Instance.pausableObjects[key].angleZ;
                        child.eulerAngles = new Vector3(angleX, angleY, angleZ);

                        // isDead set here lets a later SavePausableObjectPosition store this
                        // zombie again, provided isUnDead is false.
                        child.GetComponent<ZombieController>().ChangeState("dead");
                        child.GetComponent<CharacterController>().enabled = false;
                        child.GetComponent<ZombieController>().isDead = true;
                        child.GetComponent<ZombieController>().controller.radius = 0.1f;
                        break;
                    }
                }
            }
        }
    }

    void Update() {
        // Reacts only to a change of pausing, so each toggle runs Pause or Resume once. Because
        // prevPausing starts false, Resume is only reached after a Pause has filled its arrays.
        if(prevPausing != pausing) {
            if(pausing) {
                Pause();
            } else {
                Resume();
            }
            prevPausing = pausing;
        }
    }
    //一時停止
    void Pause() {
        //無視リストにあるゲームオブジェクトをフィルタして属しているRigidbodyコンポーネントを取得
        pausingRigidbodies = System.Array.FindAll(transform.GetComponentsInChildren<Rigidbody>(), obj => 
            !obj.IsSleeping() && 
            System.Array.FindIndex(ignoreGameObjects, gameObject => gameObject == obj.gameObject) < 0 
        );
        //速度と回転の速度を停止　速度を保存。
        rigidbodyVelocities = new RigidbodyVelocity[pausingRigidbodies.Length];
        // Sleeping bodies were filtered out above, so only moving ones are recorded and later
        // woken. Velocity is captured before Sleep so it can be restored.
        for(int i = 0; i < pausingRigidbodies.Length; ++i) {
            rigidbodyVelocities[i] = new RigidbodyVelocity(pausingRigidbodies[i]);
            pausingRigidbodies[i].Sleep();
        }
        //無視リストにあるゲームオブジェクトをフィルタして属しているMonobehaviourコンポーネントを取得
        pausingMonoBehaviours = System.Array.FindAll(transform.GetComponentsInChildren<MonoBehaviour>(), obj =>
            obj.enabled &&
            obj != this && 
            System.Array.FindIndex(ignoreGameObjects, gameObject => gameObject == obj.gameObject) < 0
        );
        // The filter leaves this component enabled, since a disabled Pausable would get no Update
        // and could never resume.
        foreach(MonoBehaviour behaviour in pausingMonoBehaviours) {
            behaviour.enabled = false;
        }

        //ゲームオブジェクトのAnimationを止める。
        animations = new Dictionary<string, float>();
        animators = new Dictionary<string, float>();
        //sounds
        sounds = new List<AudioSource>();

        // Animations, animators, sounds and agents are handled on direct children only, while the
        // rigidbody and component searches above cover all descendants.
        foreach(Transform child in gameObject.transform){
            Animation animation = child.GetComponent<Animation> ();
            if(animation != null && animation.isPlaying) {
                // Dictionary.Add throws on a repeated key, so two playing children with the same
                // name and clip would stop Pause partway through.
                animations.Add(child.transform.name + animation.clip.name, animation[animation.clip.name].time);
                animation.Stop();
            }

            //animator
            if(child.tag != PlayerTag) {
                // Reached only for children not tagged Player; the old speed is stored before
                // speed 0 freezes the animator.
                Animator animator = child.GetComponent<Animator>();
                if(animator != null) {
                    animators.Add(child.transform.name + animator.name, animator.speed);
                    animator.speed = 0;
                }
            }
            AudioSource sound = child.GetComponent<AudioSource>();
            // Only looping sources that are playing are paused and remembered; other sounds are
            // left to finish.
            if(sound != null && sound.loop && sound.isPlaying) {
                sound.Pause();
                sounds.Add(sound);
            }

            //Enemy
            if(child.GetComponent<NavMeshAgent>()) {
                // Agents with an invalid path are left alone here, and Resume applies the same
                // check before restarting them.
                if(child.GetComponent<NavMeshAgent>().pathStatus != NavMeshPathStatus.PathInvalid) {
                    NavMeshAgent navMesh = child.GetComponent<NavMeshAgent>();
                    navMesh.Stop();
                }
            }
        }
    }

    //一時停止解除
    void Resume() {
        // Each body is woken before its velocities are written back from the saved entry at the
        // same index.
        for(int i = 0; i < pausingRigidbodies.Length; ++i) {
            pausingRigidbodies[i].WakeUp();    
            pausingRigidbodies[i].velocity = rigidbodyVelocities[i].velocity;
            pausingRigidbodies[i].angularVelocity = rigidbodyVelocities[i].angularVelocity;
        }
        foreach(MonoBehaviour behaviour in pausingMonoBehaviours) {
            behaviour.enabled = true;
        }

        foreach(Transform child in gameObject.transform) {
            //ゲームオブジェの再開
            Animation animation = child.GetComponent<Animation>();
            // Only clips that Pause stopped have an entry under the same name-plus-clip key, and
            // their stored time is put back before Play.
            if(animation != null && animations.ContainsKey(child.transform.name + animation.clip.name)) {
                animation[animation.clip.name].time = animations[child.transform.name + animation.clip.name];
                animation.Play();
            }

            //animator
            if(child.tag != PlayerTag) {
                Animator animator = child.GetComponent<Animator>();
                if(animator != null
                    && animators.ContainsKey(child.transform.name + animator.name)) {
                    animator.speed = animators[child.transform.name + animator.name];
                }
            }

            if(child.GetComponent<NavMeshAgent>() != null) {
                if(child.GetComponent<NavMeshAgent>().pathStatus != NavMeshPathStatus.PathInvalid) {
                    child.GetComponent<NavMeshAgent>().Resume();
                }
            } 
        }
        
        for(int i = 0; i < sounds.Count; ++i) {
            sounds[i].UnPause();
        }
    }
    //エネミーの状態の保存
    public void SavePausableObjectPosition()
    {
        string useSceneName;
        Scene scene = SceneManager.GetActiveScene();
        useSceneName = scene.name;

        Position_Angle objectPosition;
        // Only zombies with isDead set and isUnDead clear are stored, under the same
        // scene-name-plus-child-name key that Start looks up.
        foreach (Transform child in gameObject.transform)
        {
            if (child.GetComponent<ZombieController>() != null)
            {
                //倒されたゾンビの位置と角度を保存する。
                if (child.GetComponent<ZombieController>().isDead == true
                    && child.GetComponent<ZombieController>().isUnDead == false){
                    objectPosition = new Position_Angle();
                    objectPosition.positionX = child.position.x;
                    objectPosition.positionY = child.position.y;
                    objectPosition.positionZ = child.position.z;

                    objectPosition.angleX = child.eulerAngles.x;
                    objectPosition.angleY = child.eulerAngles.y;
                    objectPosition.angleZ = child.eulerAngles.z;

                    ObjectPositionManager.Instance.SetPausableObject(useSceneName + child.name, objectPosition);
                }
            }
        }
    }
}
