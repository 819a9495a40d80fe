/*
 * Lets the player inspect the last child of this transform on Android, where a two-finger pinch
 * scales it and a one-finger drag rotates it. UI touch events add and remove entries in isTouchs,
 * and Update reads that count to choose between pinch and drag, while the touch positions come
 * from Input. SetItem must run before Update does anything, and DestroyItem clears the count and
 * the children.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemView : MonoBehaviour {
  Transform           item;
  Vector3             defaultSize;
  int                 menuSize;
  float               adjustSize;
  Vector3             maxSize, minSize;
  float               initialDistance;
  bool                isSet;
  bool                isZoom;
  float               inertia;
  float               prevX, prevY;
  /// <summary>
  /// Entries are always 0..Count-1 in order, so Count is the number of active touches.
  /// </summary>
  List<int>           isTouchs      = new List<int>();
  Vector2             delta         = new Vector2(0, 0);

  public void SetItem(Vector3 defaultSize, int menuSize)
  {
    this.defaultSize = defaultSize;
    this.minSize = new Vector3(this.defaultSize.x * 0.5f, this.defaultSize.y * 0.5f, this.defaultSize.z*0.5f);
    this.maxSize = new Vector3(this.defaultSize.x * 4.0f, this.defaultSize.y * 4.0f, this.defaultSize.z*4.0f);
    this.menuSize = menuSize;
    this.adjustSize = menuSize / 10000;

    foreach (Transform tmp in transform) {
      item = tmp;
    }

    isSet = true;
  }

  public void DestroyItem()
  {
    isTouchs.Clear();

    foreach (Transform tmp in transform) {
      Destroy(tmp.gameObject);
    }    
    isSet = false;
  }

  public void SetTouch()
  {
    if (Application.platform == RuntimePlatform.Android) {
      isTouchs.Add (isTouchs.Count);
    }
  }

  public void RemoveTouch()
  {
    if (Application.platform == RuntimePlatform.Android) {
      // Remove takes a value, and because the entries are 0..Count-1, removing Count-1 drops the
      // last entry.
      isTouchs.Remove(isTouchs.Count - 1);
    }
  }

  public void SetTouchPC()
  {
    if (Application.platform != RuntimePlatform.Android) {
      isTouchs.Add (isTouchs.Count);
    }
  }

  public void RemoveTouchPC()
  {
    if (Application.platform != RuntimePlatform.Android) {
      isTouchs.Remove(isTouchs.Count - 1);
    }
  }

  void Update()
  {
    if (!isSet) {
      return;
    }

    if (Application.platform == RuntimePlatform.Android) {
      /* 2本指 */
      if (isTouchs.Count >= 2) {
        isZoom = true;
      }

      if (isZoom) {
        Touch t1 = Input.GetTouch(0);
        Touch t2 = Input.GetTouch(1);

        /* 2本指が触れた */
        if (t2.phase == TouchPhase.Began) {
          float x = t1.position.x - t2.position.x;
          float y = t1.position.y - t2.position.y;
          initialDistance = GetDistance(x, y);

        }

        /* 2本指が動いた */
        else if (t1.phase == TouchPhase.Moved &&
                 t2.phase == TouchPhase.Moved) {
          float x        = t1.position.x - t2.position.x;
          float y        = t1.position.y - t2.position.y;
          float distance = GetDistance(x, y);
          // This is the change in pixel distance since the second finger landed, and 100 pixels
          // changes the scale by 1.
          float d        = distance - initialDistance;
          Debug.Log(d);
          float size     = d * 0.01f;
          // Both branches equal 1 + d*0.01, so d=50 gives 1.5 and d=-30 gives 0.7.
          if (size < 0) {
            size *= -1;
            size = 1.0f - size;
          } else {
            size = 1.0f + size;
          }

          Vector3 newSize = new Vector3(defaultSize.x * size, defaultSize.y * size, defaultSize.z * size);
          
          // Only the x component is compared, and the whole vector snaps to the half-size or
          // four-times limit set in SetItem.
          if (newSize.x < minSize.x) {
            newSize = minSize;
          } else if (newSize.x > maxSize.x) {
            newSize = maxSize;
          }

          item.transform.localScale = newSize;

        }

        /* 2本指が離れた */
        else if (t1.phase == TouchPhase.Ended ||
                 t2.phase == TouchPhase.Ended) {
          // The scale reached becomes the base for the next pinch, while the limits stay fixed.
          defaultSize = item.transform.localScale;
          isZoom = false;
        }
      }


      /* 1本指 */
      if (!isZoom && isTouchs.Count == 1) {
        Touch t = Input.GetTouch(0);

        if (t.phase == TouchPhase.Began) {
          delta.x = 0;
          delta.y = 0;

          prevX = t.position.x;
          prevY = t.position.y;
        } else if (t.phase == TouchPhase.Moved) {
          // Dragging right makes delta.x negative and turns the item one way around world Y, and a
          // vertical drag tilts it around world X.
          delta.x = prevX - t.position.x;
          delta.y = prevY - t.position.y;

          prevX = t.position.x;
          prevY = t.position.y;


          item.Rotate(-(delta.y), delta.x, 0, Space.World);
        }
      }
    }
  }

  float GetDistance(float x, float y){
    int a, b, r;
    // Approximates the length of (x, y) with integer maths at 1/100 resolution. It takes absolute
    // values, sets b to the larger and a to the smaller, computes r = 1007b + 441a, subtracts 40b
    // when b < 16a, then does a rounded divide by 1024. For (3, 4), a=300 and b=400, r becomes
    // 535100-16000=519100, (519100+512)>>10 gives 507, and 5.07 is returned.
    int nx = (int)(x * 100), ny  = (int)(y * 100);

    if (nx < 0) {
      nx = -nx;
    } 
    if (ny < 0) {
      ny = -ny;
    }

    if (nx < ny) {
      a = nx; 
      b = ny;
    } else {
      a = ny;
      b = nx;
    }
    r = b * 1007 + a * 441;
    if(b < (a << 4)){
      r -= b * 40;
    }
    float rr = (r + 512) >> 10;
    return rr / 100;
  }

}
