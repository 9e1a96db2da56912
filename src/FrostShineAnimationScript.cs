using UnityEngine;
using UnityEngine.UI;
 
/// <summary>
/// Wipes two images open by fillAmount over shineTime seconds, then starts again every repeatTime
/// seconds.
/// </summary>
public class FrostShineAnimationScript : MonoBehaviour {
 
    public bool isRepeat = true; // Does the animation need to be repeated automatically.
    public float repeatTime=2; // if the animation needs to be repeated automatically, after what time the animation starts again.
    public float shineTime=0.5f; // what is the time it would take to wipe the shine fully.
    public float initWaitTime;
    public Image backImage2; // black metal image - always some clearly distinguishable sharp color image
    public Image backImage1; // light on the metal image - somewhat subdued color
    public Image frontImage; // actual image - some color with a specific hue
    public Image hammer;
    private float startTime;
    private float filledAmount;

    private bool isRunning = true;
 
 
    void Update() {
        // startTime is 0 at first, so the first wait is measured from game start, not from when
        // the object was enabled.
        if (initWaitTime > 0) {
            if (Time.time - startTime < initWaitTime) {
                return;
            }
            startTime = Time.time;
            initWaitTime = 0;
        }
        if (isRunning) {
            
            // Fraction of the wipe done: 0.25 s into a 0.5 s shine gives 0.5.
            filledAmount = (Time.time - startTime) / shineTime;
            if (filledAmount < 1 ) {
                // The back light runs 1.5 times as fast plus 0.05: at 0.5 it is 0.8 and the front
                // is 0.55.
                backImage1.fillAmount = filledAmount + filledAmount / 2 + 0.05f;
                frontImage.fillAmount = filledAmount + 0.05f;
            }
            else {
                if (Time.time - startTime > repeatTime) {
                    ResetAnimation();
                    StartAnimation();
                }
                // With isRepeat false the images stay filled and the restart never happens unless
                // repeatTime is below shineTime.
                if (!isRepeat) {
                    isRunning = false;
                }
            }
        }
    }
 
    public void StartAnimation() { 
        isRunning = true;
        this.startTime = Time.time;
        // A zero duration makes the alpha change at once.
        frontImage.CrossFadeAlpha(1, 0, false);
        backImage1.CrossFadeAlpha(1, 0, false);
        backImage2.CrossFadeAlpha(1, 0, false);
        hammer.gameObject.SetActive(true);
    }
 
    public void PauseAnimation() {  
        isRunning = false;
    }
    public void ResetAnimation() { 
        filledAmount = 0;
        backImage1.fillAmount=0f;
        frontImage.fillAmount=0f;
        isRunning = false;
        this.startTime = Time.time;
        frontImage.CrossFadeAlpha(0, 0, false);
        backImage1.CrossFadeAlpha(0, 0, false);
        backImage2.CrossFadeAlpha(0, 0, false);
    }
}
