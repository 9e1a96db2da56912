/*
 * Fires onClick on a tap: one touch that starts and ends within 20 screen pixels, where the
 * lift-off point, raycast into the 2D scene, hits this object's own collider.
 */
using UnityEngine;
using UnityEngine.Events;
[RequireComponent(typeof(Collider2D))]
public class CustomShapeButton : MonoBehaviour {
    public UnityEvent onClick;
    private Vector2 touchStartPosition;
    void Start() {
    }
    void Update() {
#region Alternative Implementation
        if (Input.touchCount == 1) {
            Touch myTouch = Input.GetTouch(0);
            
            if (myTouch.phase == TouchPhase.Began) {
                touchStartPosition = myTouch.position;
            }
            if (myTouch.phase == TouchPhase.Ended){
                // For example, a touch from (100,100) to (110,112) moves about 15.6 pixels, under
                // 20, so it counts as a tap.
                if((myTouch.position - touchStartPosition).magnitude < 20 ) {
                    RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position), Vector2.zero);
                    if (hit.transform == transform) {
                        onClick.Invoke();
                    }
                }
            }
        }
#endregion
    }
}
