/*
 * Turns this object each frame toward the player's position through a helper GameObject made in
 * Start, with any axis optionally pinned to a fixed value.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour {
  public          GameObject    player;

  public          bool          isFixX;
  public          float         fixedX;

  public          bool          isFixY;
  public          float         fixedY;

  public          bool          isFixZ;
  public          float         fixedZ;

  private         GameObject    go;
  private         float         x, y, z;


  void Start()
  {
    go          = new GameObject();
  }
  void Update()
  {
    // For example, isFixY with fixedY 1 keeps the aim at height 1 while following the player's x
    // and z.
    if (isFixX) {
      x = fixedX;
    } else {
      x = player.transform.position.x;
    }

    if (isFixY) {
      y = fixedY;
    } else {
      y = player.transform.position.y;
    }

    if (isFixZ) {
      z = fixedZ;
    } else {
      z = player.transform.position.z;
    }
    go.transform.position = new Vector3(x, y, z);
    transform.LookAt(go.transform);
  }
}
