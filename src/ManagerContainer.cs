/*
 * Keeps the first instance alive across scene loads, and each duplicate removes only its own
 * component.
 */
using UnityEngine;

public class ManagerContainer : SingletonMonoBehaviour<ManagerContainer> {
  public void Awake()
  {
    if (this != Instance) {
      Destroy(this);
      return;
    }

    DontDestroyOnLoad(gameObject);
  }
}
