/*
 * Holds a list of footstep clips for each ground tag and picks one of them at random.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class FootStepSounds : MonoBehaviour {
  [System.Serializable]
  public struct StepInfo
  {
    public string groundTag;
    public List<AudioClip> clips;
    public bool HasValue()
    {
      return !string.IsNullOrEmpty(groundTag) && clips != null && clips.Count > 0;
    }
    public AudioClip GetClipRandomely()
    {
      // The index runs from 0 to Count-1 because the int Range excludes its maximum, and an empty
      // list throws, so check HasValue first.
      return clips[Random.Range(0, clips.Count)];
    }
  }
  public List<StepInfo> stepInfos;
}
