/*
 * Adds up play time across StartTimer/StopTimer pairs in one instance that persists across scenes,
 * and formats the total as hours, minutes and seconds.
 */
using UnityEngine;

public class GameTimer : SingletonMonoBehaviour<GameTimer>{
  public float startTime, endTime, totalTime;

  private static GameTimer instance = null;

  public static GameTimer Instance {
    get {
      if (instance == null) {
        instance = FindObjectOfType<GameTimer>();
        if (instance == null) {
          // Created on first access when no GameTimer exists in the scene.
          instance = new GameObject("GameTimer").AddComponent<GameTimer>();
        }
      }
      return instance;
    }
  }

  void Awake()
  {
    if (Instance == this) {
      DontDestroyOnLoad(gameObject);
    } else {
      Destroy(gameObject);
    }
  }

  public void StopTimer()
  {
    endTime = Time.time;
    totalTime += endTime - startTime;
    startTime = 0f;
    endTime = 0f;
  }

  public void StartTimer()
  {
    startTime = Time.time;
  }

  public void Reset()
  {
    startTime = 0f;
    endTime = 0f;
    totalTime = 0f;
  }

  public string GetSleepTime()
  {
    int time = (int)totalTime;
    // A totalTime of 3725.9 truncates to 3725 and gives "01:02:05", and hours are not wrapped.
    return string.Format("{0:00}:{1:00}:{2:00}", time / 60 / 60, (time / 60) % 60, time % 60);
  }
}
