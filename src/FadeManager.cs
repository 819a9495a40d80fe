/*
 * Draws a full-screen tinted overlay in OnGUI and animates its alpha in coroutines, so scene
 * changes and plain fades share one overlay. LoadLevel sets the tint, then TransScene fades to
 * opaque, asks MySceneManager to load the scene, waits for that load to finish and fades back to
 * clear. Fade runs a single alpha ramp toward a target instead. Every path writes the shared r, g,
 * b, fadeAlpha and isFading fields that OnGUI reads on each GUI pass.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class FadeManager : SingletonMonoBehaviour<FadeManager> {

  public enum FadeType {

    In,

    Out

  }

  /// <textureColor>フェードに使うテクスチャ</textureColor>
  Texture2D   texture;

  /// <fadeAlpha>透明度</fadeAlpha>
  float fadeAlpha = 0.0f;

  /// <isBusy>フェードイン開始済みか</isBusy>
  bool isBusy = false;

  /// <r>RGBing</r>
	float r, g, b;

  /// <isFading>フェードイン空けたか</isFading>
  bool  isFading = false;

  public float[] position;

  public string cameraName;

  public bool isRun;

  public float life;

  public void Awake()
  {
    if (this != Instance) {
      Destroy(this);
      return;
    }

    DontDestroyOnLoad(gameObject);
    texture = new Texture2D(1, 1, TextureFormat.RGB24, false);
    texture.ReadPixels(new Rect(0, 0, 1, 1), 0, 0, false);
    // The single pixel ends white, so GUI.color alone decides the overlay's colour and opacity.
    texture.SetPixel(0, 0, Color.white);
    texture.Apply();
  }

  public void OnGUI()
  {
    if (!isFading) {
      return;
    }

    GUI.depth = 1;
    GUI.color = new UnityEngine.Color(r, g, b, fadeAlpha);
    GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texture);
  }

  /// <summary>
  /// 色を16進数設定
  /// </summary>
  /// <param name="hex">文字列 ex.000000, ffffff, ff0000, 00ff00, 0000ff, etc...</param>
  private void SetColor(string hex)
  {
    // Reads two hex digits per channel and scales each to 0..1, so "ff8000" gives r=1, g≈0.502 and
    // b=0. Fewer than six characters makes Substring throw, and non-hex digits make byte.Parse
    // throw.
    r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber) / 255f;
    g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber) / 255f;
    b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber) / 255f;
  }

  /**
     <param name="scene">シーン名</param>
     <param name="interval">間隔</param>
  */
  public void LoadLevel(string scene, float interval, string hex, bool isNowLoading)
  {
    SetColor(hex);
    // The same interval is used for both the fade out and the fade in.
    StartCoroutine(TransScene(scene, interval, interval, isNowLoading));
  }

  /**
     シーン遷移
     <param name="scene">シーン名</param>
     <param name="fadeOutInterval">フェードアウトの間隔</param>
     <param name="fadeInInterval">フェードインの間隔</param>
  */
  public void LoadLevel(string scene, float fadeOutInterval, float fadeInInterval, string hex, bool isNowLoading)
  {
    SetColor(hex);
    StartCoroutine(TransScene(scene, fadeOutInterval, fadeInInterval, isNowLoading));
  }

  /// <summary>
  ///	シーン遷移
  /// </summary>
  /// <param name="scene">シーン名</param>
  /// <param name="fadeOutInterval">フェードアウトの間隔</param>
  /// <param name="fadeInInterval">フェードインの間隔</param>
  public void LoadLevel(string scene, float fadeOutInterval, float fadeInInterval, string hex, bool isNowLoading, float[] position, string cameraName, bool isRun, float life)
  {
    // These values are kept in public fields so code in the next scene can read them, and
    // TransScene does not use them.
    this.position = position;
    this.cameraName = cameraName;
    this.isRun = isRun;
    this.life = life;

    SetColor(hex);
    StartCoroutine(TransScene(scene, fadeOutInterval, fadeInInterval, isNowLoading));
  }

  /// <fadeOutInterval>フェードアウトする時間</fadeOutInterval>
  /// <fadeInInterval>フェードインする時間</fadeInInterval>
  private IEnumerator TransScene(string scene, float fadeOutInterval, float fadeInInterval, bool isNowLoading)
  {
    isFading = true;

    /* フェードアウト */
    float time = 0;
    // Lerp clamps its fraction. With fadeOutInterval 2 and 0.5 s frames, alpha steps through 0,
    // 0.25, 0.5, 0.75 and 1 before the loop exits.
    while (time <= fadeOutInterval) {
      fadeAlpha = Mathf.Lerp(0.0f, 1.0f, time/fadeOutInterval);
      time += Time.deltaTime;
      yield return 0;
    }

    if (isNowLoading) {
      NowLoading.Instance.isNowLoading = true;
    }

    MySceneManager.Instance.MoveTo(scene);

    // Polls at frame end until the operation MySceneManager keeps under this scene name reports
    // done, and the fade in waits for that.
    while (!MySceneManager.Instance.asyncs[scene].isDone) {
    yield return new WaitForEndOfFrame();
    }
    
    if (isNowLoading) {
      NowLoading.Instance.isNowLoading = false;
      if (scene == "Scene002") {
        NowLoading.Instance.SetColor("ffffff");
      }
    }
    /* フェードイン */
    time = 0;
    while (time <= fadeInInterval) {
      fadeAlpha = Mathf.Lerp(1.0f, 0.0f, time/fadeInInterval);
      time += Time.deltaTime;
      yield return 0;
    }
    
    isFading = false;
  }

  /**
     フェード
     <param name="interval">間隔</param>
     <param name="targetValue">終了時の値</param>
  */
  public void Fade(FadeType fadeType, float interval, float targetValue, string hex)
  {
    SetColor(hex);
    switch (fadeType) {
      case FadeType.In:
        StartCoroutine(FadeIn(interval, targetValue));
        break;
      case FadeType.Out:
        StartCoroutine(FadeOut(interval, targetValue));
        break;
    }
  }

  /// <param name="fadeOutInterval">フェードアウトの間隔</param>
  /// <param name="targetValue">終了時のアルファ値</param>
  private IEnumerator FadeOut(float fadeOutInterval, float targetValue)
  {
    // When isBusy is set, this waits a single frame and then carries on regardless.
    if (isBusy) {
      yield return new WaitForEndOfFrame();
    }

    isFading = true;
    float time = 0;
    // Starting from the current alpha lets a fade continue smoothly from wherever an earlier fade
    // stopped.
    float currentAlpha = fadeAlpha;
    while(time <= fadeOutInterval) {
      fadeAlpha = Mathf.Lerp(currentAlpha, targetValue, time/fadeOutInterval);
      time += Time.deltaTime;

      yield return 0;
    }
    // isFading stays true, so the overlay is still drawn at targetValue after a fade out.
    isBusy = false;
  }

  /// <param name="fadeInInterval">フェードインの間隔</param>
  /// <param name="targetValue">終了時のアルファ値</param>
  private IEnumerator FadeIn(float fadeInInterval, float targetValue)
  {
    if (isBusy) {
      yield return new WaitForEndOfFrame();
    }

    isFading = true;
    float time = 0;
    float currentAlpha = fadeAlpha;
    while(time <= fadeInInterval) {
      fadeAlpha = Mathf.Lerp(currentAlpha, targetValue, time/fadeInInterval);
      time += Time.deltaTime;

      yield return 0;
    }

    // Unlike FadeOut, this hides the overlay at the end, whatever targetValue was.
    isFading = false;
    isBusy = false;
  }

}
