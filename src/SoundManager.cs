using UnityEngine;

public class SoundManager : SingletonMonoBehaviour<SoundManager> {
    const string Path = "";
    public AudioSource[] sources;            //AudioSouceの配列
    AudioSource source;
    bool isFadeIn, isFadeOut;
    float time, fadeTime, initVolume;
    AudioSource outSource;                   //フェードアウトする音(フェードインとは別に持つ)
    float outTime, outFadeTime, outInitVolume;


    public void Awake()     //DontDestoyonLoad()の設定
    {
        if (this != SoundManager.Instance)
        {
            Destroy(this);
            return;
        }
        DontDestroyOnLoad(this.gameObject);         //この設定を行うとステージが変わっても音の初期化を行わない

        Object[] tempAllSources = Resources.LoadAll("Sounds");
        Object[] tempAllSoundsStatic = Resources.LoadAll("SystemSounds");
        Object[] tempAllSourcesBGM = Resources.LoadAll("BGM");

        sources = new AudioSource[tempAllSources.Length + tempAllSoundsStatic.Length + tempAllSourcesBGM.Length];

        for (int i = 0; i < tempAllSources.Length; i++)    //効果音のセット
        {
            sources[i] = gameObject.AddComponent<AudioSource>();
            sources[i].clip = (AudioClip)tempAllSources[i];
            sources[i].playOnAwake = false;
        }

        for (int i = 0; i < tempAllSoundsStatic.Length; i++)    //指定された音の登録
        {
            sources[i + tempAllSources.Length] = gameObject.AddComponent<AudioSource>();
            sources[i + tempAllSources.Length].clip = (AudioClip)tempAllSoundsStatic[i];
            sources[i + tempAllSources.Length].playOnAwake = false;
        }

        for(int i = 0; i < tempAllSourcesBGM.Length; ++i) {
            sources[i+ tempAllSources.Length + tempAllSoundsStatic.Length] = gameObject.AddComponent<AudioSource>();
            sources[i + tempAllSources.Length + tempAllSoundsStatic.Length].clip = (AudioClip)tempAllSourcesBGM[i];
            sources[i + tempAllSources.Length + tempAllSoundsStatic.Length].playOnAwake = false;
        }
    }

    void Update()
    {
        if(isFadeIn) {
            time += Time.deltaTime;
            source.volume = time / fadeTime * initVolume;//指定の秒数でフェードインさせている
            if(time >= fadeTime) {
                source.volume = initVolume;
                isFadeIn = false;
                time = 0;
            }
        }
        if(isFadeOut) {
            outTime += Time.deltaTime;
            outSource.volume = (float)(1d - outTime/outFadeTime)*outInitVolume;
            if(outTime >= outFadeTime) {
                outSource.volume = outInitVolume;
                isFadeOut = false;
                outSource.Stop();
                outTime = 0;
            }
        }
    }

    public void Play(string name)           //Playを動かす
    {
        foreach (AudioSource nam in sources)   //音の名称が一致したら音を鳴らす
        {
            if (nam.clip.name == name)
            {
                nam.Play();
                break;
            }
        }
    }

    public void SetPlay(GameObject go, string name)           //Playを動かす
    {
        foreach(AudioSource nam in sources){   //音の名称が一致したら音を鳴らす
            if(nam.clip.name == name) {

                if(go.GetComponent<AudioSource>() == null) {
                    AudioSource added = go.AddComponent<AudioSource>();

                    added.playOnAwake = false;
                    added.spatialBlend = 1;
                    added.rolloffMode = AudioRolloffMode.Linear;
                    added.maxDistance = 20f;
                }
                
                go.GetComponent<AudioSource>().clip = nam.clip;
                go.GetComponent<AudioSource>().Play();
                break;
            }
        }
    }

    public void Play(string name, bool isLoop, bool isFadeIn, float fadeTime)           //Playを動かす
    {
        foreach (AudioSource nam in sources)   //音の名称が一致したら音を鳴らす
        {
            source = nam;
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
        foreach (AudioSource nam in sources)
        {
            if (nam.clip.name == name)
            {
                nam.Stop();
                break;
            }
        }
    }

    public void Stop(string name ,bool isFadeOut, float fadeTime)               //stopさせる時はここに呼び出し。
    {
        foreach (AudioSource nam in sources)
        {
            outSource = nam;
            if (outSource.clip.name == name)
            {
                this.isFadeOut = isFadeOut;
                outFadeTime = fadeTime;
                outInitVolume = outSource.volume;
                if(!isFadeOut) {
                    outSource.Stop();
                }
                break;
            }
        }
    }

    public void SetVolume(string name, float volume)
    {
        foreach (AudioSource nam in sources)
        {
            if (nam.clip.name == name)
            {
                nam.volume = volume;
                break;
            }
        }
    }

}
