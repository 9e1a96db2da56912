/*
 * Fills the Image on loadingShape from 0 toward 1 over timerTime seconds. ResetAnimation sets the
 * duration and empties the fill, then StartAnimation begins it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerAnimationScript : MonoBehaviour 
{
	public Transform loadingShape;

    private float timerTime;
	private float startTime;

    private float filledAmount;
    private bool isRunning;
	
	void Start () 
	{
		startTime = Time.time;
	}
	
	void Update () 
	{
        if (isRunning)
        {
            filledAmount = (Time.time - startTime)/timerTime;
            // At a fraction of 1 or more the timer stops without writing it, so the fill stays at
            // its last value below full.
            if (filledAmount < 1f)
                loadingShape.GetComponent<Image>().fillAmount = filledAmount;
            else
                isRunning = false;
        }
	}

    public void StartAnimation()
    {
        this.enabled = true;
        isRunning = true;
        startTime = Time.time;
    }

    public void PauseAnimation()
    {
        this.enabled = true;
        isRunning = false;
    }

    /// <summary>
    /// Call before StartAnimation, because this sets the duration.
    /// </summary>
    public void ResetAnimation(float tTime)
    {
        filledAmount = 0f;
        loadingShape.GetComponent<Image>().fillAmount = 0f;
        isRunning = false;
        timerTime = tTime;
        startTime = Time.time;
    }
}
