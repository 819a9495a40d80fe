/*
 * Hides this object on request, and if no item was touched it also starts the cut scene event for
 * having no item.
 */
using UnityEngine;

public class ItemTouch : MonoBehaviour {
  public string             item;

  public bool               isItemTouched;

  public GameObject         cutScene;

  string nothingItemEvent = "NothingItemEvent";

  public void SetInactive()
  {
    if (isItemTouched) {
      gameObject.SetActive(false);
      // Cleared, so the next call is treated as untouched unless the flag is set again.
      isItemTouched = false;
    } else {
      gameObject.SetActive(false);
      cutScene.GetComponent<CutScene>().SetStart(nothingItemEvent);
    }
  }
}
