/*
 * Keeps one persistent AudioSource per clip found under the Sounds, SystemSounds and BGM resource
 * folders, and plays, stops or fades them by clip name. Each lookup walks sources in order and
 * acts on the first match. Update drives at most one fade-in and one fade-out at a time, and a new
 * fade call retargets the shared fields.
 */
using UnityEngine;

public class SoundManager : SingletonMonoBehaviour<SoundManager> {
    const string Path = "";
    public AudioSource[] sources;            //AudioSouceの配列
    AudioSource source;
    bool isFadeIn, isFadeOut;
    float time, fadeTime, initVolume;
    AudioSource outSource;                   //フェードアウトする音(フェードインとは別に持つ)
    float outTime, outFadeTime, outInitVolume;


    /// <summary>
    /// A second SoundManager removes only its own component, not its GameObject, so the first
    /// instance and its sources survive scene loads.
    /// </summary>
    public void Awake()     //DontDestoyonLoad()の設定
    {
        if (this != SoundManager.Instance)
        {
            Destroy(this);
            return;
        }
        DontDestroyOnLoad(this.gameObject);         //この設定を行うとステージが変わっても音の初期化を行わない

        Object[] allSounds = Resources.LoadAll("Sounds");
        Object[] allSystemSounds = Resources.LoadAll("SystemSounds");
        Object[] allBGM = Resources.LoadAll("BGM");

        // Sound effects come first, then system sounds from offset allSounds.Length, then BGM
        // after both. Every asset in these folders is cast to AudioClip, so anything else there
        // throws.
        sources = new AudioSource[allSounds.Length + allSystemSounds.Length + allBGM.Length];

        for (int i = 0; i < allSounds.Length; i++)    //効果音のセット
        {
            sources[i] = gameObject.AddComponent<AudioSource>();
            sources[i].clip = (AudioClip)allSounds[i];
            sources[i].playOnAwake = false;
        }

        for (int i = 0; i < allSystemSounds.Length; i++)    //指定された音の登録
        {
            sources[i + allSounds.Length] = gameObject.AddComponent<AudioSource>();
            sources[i + allSounds.Length].clip = (AudioClip)allSystemSounds[i];
            sources[i + allSounds.Length].playOnAwake = false;
        }

        for(int i = 0; i < allBGM.Length; ++i) {
            sources[i+ allSounds.Length + allSystemSounds.Length] = gameObject.AddComponent<AudioSource>();
            sources[i + allSounds.Length + allSystemSounds.Length].clip = (AudioClip)allBGM[i];
            sources[i + allSounds.Length + allSystemSounds.Length].playOnAwake = false;
        }
    }

    void Update()
    {
        if(isFadeIn) {
            time += Time.deltaTime;
            // Volume climbs linearly from 0 to initVolume. Example: initVolume 0.8 and fadeTime 2
            // give 0.4 after one second. A fadeTime of 0 ends the fade on the first frame.
            source.volume = time / fadeTime * initVolume;//指定の秒数でフェードインさせている
            if(time >= fadeTime) {
                source.volume = initVolume;
                isFadeIn = false;
                time = 0;
            }
        }
        if(isFadeOut) {
            outTime += Time.deltaTime;
            outSource.volume = (1f - outTime/outFadeTime)*outInitVolume;
            if(outTime >= outFadeTime) {
                // Volume is put back to its starting level after Stop, so the next Play of this
                // clip is not silent.
                outSource.volume = outInitVolume;
                isFadeOut = false;
                outSource.Stop();
                outTime = 0;
            }
        }
    }

    public void Play(string name)           //Playを動かす
    {
        foreach (AudioSource sound in sources)   //音の名称が一致したら音を鳴らす
        {
            if (sound.clip.name == name)
            {
                sound.Play();
                break;
            }
        }
    }

    public void SetPlay(GameObject go, string name)           //Playを動かす
    {
        foreach(AudioSource sound in sources){   //音の名称が一致したら音を鳴らす
            if(sound.clip.name == name) {

                if(go.GetComponent<AudioSource>() == null) {
                    AudioSource added = go.AddComponent<AudioSource>();

                    added.playOnAwake = false;
                    // spatialBlend 1 makes the added source fully 3D, fading linearly to silence
                    // at 20 units. An AudioSource already on the object keeps its own settings and
                    // only gets the clip.
                    added.spatialBlend = 1;
                    added.rolloffMode = AudioRolloffMode.Linear;
                    added.maxDistance = 20f;
                }
                
                go.GetComponent<AudioSource>().clip = sound.clip;
                go.GetComponent<AudioSource>().Play();
                break;
            }
        }
    }

    public void Play(string name, bool isLoop, bool isFadeIn, float fadeTime)           //Playを動かす
    {
        foreach (AudioSource sound in sources)   //音の名称が一致したら音を鳴らす
        {
            // source is set for every visited entry, so after the loop it holds the match, or the
            // last entry if none matched. Fade settings change only on a match.
            source = sound;
            if (source.clip.name == name)
            {
                source.loop = isLoop;               //ループさせる
                this.isFadeIn = isFadeIn;
                this.fadeTime = fadeTime;
                initVolume = source.volume;
                source.Play();
                break;
            }
        }
    }

    public void Stop(string name)               //stopさせる時はここに呼び出し。
    {
        foreach (AudioSource sound in sources)
        {
            if (sound.clip.name == name)
            {
                sound.Stop();
                break;
            }
        }
    }

    public void Stop(string name ,bool isFadeOut, float fadeTime)               //stopさせる時はここに呼び出し。
    {
        foreach (AudioSource sound in sources)
        {
            outSource = sound;
            if (outSource.clip.name == name)
            {
                this.isFadeOut = isFadeOut;
                outFadeTime = fadeTime;
                outInitVolume = outSource.volume;
                // Without a fade, the clip stops at once; with one, Update lowers the volume and
                // stops the clip when fadeTime has passed.
                if(!isFadeOut) {
                    outSource.Stop();
                }
                break;
            }
        }
    }

    public void SetVolume(string name, float volume)
    {
        foreach (AudioSource sound in sources)
        {
            if (sound.clip.name == name)
            {
                sound.volume = volume;
                break;
            }
        }
    }

}
