using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// Physics2D.Raycast only hits 2D colliders, so the button's shape is whatever collider sits on
/// this object.
/// </summary>
[RequireComponent(typeof(Collider2D))]
public class CustomShapeButton : MonoBehaviour {
    public UnityEvent onClick;
    private Vector2 touchStartPosition;
    void Start() {
    }
    /// <summary>
    /// Both blocks below run every frame, so one tap can invoke onClick from each of them.
    /// </summary>
    void Update() {
        if (Input.touchCount == 1) {
            // Stationary also counts, so a finger held still on the button keeps invoking onClick
            // once per frame.
            if (Input.GetTouch(0).phase == TouchPhase.Began ||
                   Input.GetTouch(0).phase == TouchPhase.Stationary) {
                Debug.Log("TOUCHED");
                // A zero direction tests only the touched point, so the hit is whichever collider
                // lies under the finger.
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position), Vector2.zero);
                if (hit.transform == transform) {
                    onClick.Invoke();
                }
            }
        }
#region Alternative Implementation
        if (Input.touchCount == 1) {
            Touch myTouch = Input.GetTouch(0);
            
            if (myTouch.phase == TouchPhase.Began) {
                touchStartPosition = myTouch.position;
            }
            if (myTouch.phase == TouchPhase.Ended){
                // Screen-pixel distance from where the touch began; a finger that moved 20 pixels
                // or more counts as a drag, not a tap.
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
