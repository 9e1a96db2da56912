/*
 * Spins each transform in rotatingObjects by fixed Euler angles while isRunning is true.
 * StartAnimation and PauseAnimation toggle that flag.
 */
using UnityEngine;

public class RotationAnimationScript : MonoBehaviour
{
	public bool isRunning = false;
	public float rotateX;
	public float rotateY;
	public float rotateZ;
	public Transform[] rotatingObjects;

	void Start ()
	{
	}

	/// <summary>
	/// The rotation is applied per physics step, so its speed follows the fixed timestep and not
	/// the frame rate.
	/// </summary>
	void FixedUpdate ()
	{
		if (isRunning) {
			foreach (Transform t in rotatingObjects) {
				t.Rotate (rotateX, rotateY, rotateZ);				
			}
		}
	}

	public void StartAnimation ()
	{
		isRunning = true;
	}

	public void PauseAnimation ()
	{
		isRunning = false;
	}

	public void ResetAnimation ()
	{

	}
}
