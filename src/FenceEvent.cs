/*
 * Lights a blue or red lamp and records the fence flag according to which way the player faces
 * inside the trigger, and switches back to blue and flag 1 when the player leaves.
 */
using UnityEngine;

public class FenceEvent : MonoBehaviour {

  public GameObject player;
  public GameObject blueLight, redLight;

  string flag = "Scene004Fence";

  void OnTriggerStay (Collider collider)
  {
    if (collider.tag == "Player") {
      // A yaw from 0 to 180 inclusive, such as 90, gives blue and flag 1, while a yaw above 180,
      // such as 270, gives red and flag 0.
      if (player.transform.eulerAngles.y >= 0 && player.transform.eulerAngles.y <= 180) {
        blueLight.SetActive(true);
        redLight.SetActive(false);
        // A flag already at 2 is never overwritten here.
        if (FlagManager.Instance.flags[flag] != 2) {
          FlagManager.Instance.SetFlag(flag, 1);
        }
      }
      else {
        blueLight.SetActive(false);
        redLight.SetActive(true);
        if (FlagManager.Instance.flags[flag] != 2) {
          FlagManager.Instance.SetFlag(flag, 0);
        }
      }
    }
  }

  void OnTriggerExit (Collider collider)
  {
    if (collider.tag == "Player") {
      blueLight.SetActive(true);
      redLight.SetActive(false);
      if (FlagManager.Instance.flags[flag] != 2) {
        FlagManager.Instance.SetFlag(flag, 1);
      }
    }
  }
}
