/*
 * Slides a group of transforms between start points and their authored positions. Awake records
 * each element's start point and its own local position as the end, then places it according to
 * startDirection. While isRunning is set, Update moves every element toward the current
 * direction's target. It stops once element 0 is within 0.01 of that target on each axis.
 */
using UnityEngine;

public class MoveAnimationScript : MonoBehaviour
{
	public enum Direction
	{
		TOWARDS_END,
		TOWARDS_START
	};
	public enum Mode
	{
		CONSTANT,
		DECELERATE
	};
	public Direction startDirection = Direction.TOWARDS_END;
	public Direction currentDirection;
	public Transform[] startPoints;
	public Transform[] elements;

	public bool isRunning = false;
	public Vector2[] startPositions;
	public Vector2[] endPositions;
	public Vector2[] currentPositions;
	public float[] distances;

	public float moveVelocity = 10f;
	public Mode currentMode = Mode.DECELERATE;

	void Awake ()
	{
		currentDirection = startDirection;
		// startPoints must have at least as many entries as elements, because they are matched by
		// index.
		startPositions = new Vector2[elements.Length];
		endPositions = new Vector2[elements.Length];
		currentPositions = new Vector2[elements.Length];
		distances = new float[elements.Length];
		for (int i = 0; i < elements.Length; i++) {
			startPositions [i] = startPoints [i].localPosition;
			endPositions [i] = elements [i].localPosition;
			distances [i] = Vector2.Distance (startPositions [i], endPositions [i]);
			// TOWARDS_END starts the elements at their start points, and TOWARDS_START starts them
			// at their end positions.
			elements [i].localPosition = startDirection == Direction.TOWARDS_END ? startPositions [i] : endPositions [i];
			currentPositions [i] = elements [i].localPosition;
		}
	}
	public void Update ()
	{
		if (isRunning) {
			// Only element 0 is tested, so the group counts as arrived when it does. Move still
			// runs once more in the frame that clears isRunning.
			if ((ApproxVector2 (currentPositions [0], startPositions [0]) && currentDirection == Direction.TOWARDS_START) || (ApproxVector2 (currentPositions [0], endPositions [0]) && currentDirection == Direction.TOWARDS_END)) {
				isRunning = false;
			}
			Move (currentDirection);
		}
	}

	public void Move (Direction direction)
	{
		float step = moveVelocity * Time.smoothDeltaTime;
		if (currentMode == Mode.CONSTANT) {
			for (int i = 0; i < elements.Length; i++) {
				// The step is scaled by each element's own distance, so all elements arrive
				// together. With velocity 10, a delta of 0.02 and a distance of 2, each frame
				// moves 0.4, which takes 5 frames.
				currentPositions [i] = Vector2.MoveTowards (currentPositions [i], direction == Direction.TOWARDS_END ? endPositions [i] : startPositions [i], distances [i] * step);
				elements [i].localPosition = currentPositions [i];
			}
		} else if (currentMode == Mode.DECELERATE) {
			for (int i = 0; i < elements.Length; i++) {
				// Lerp covers a fixed fraction of the remaining gap, so movement slows near the
				// end and relies on the 0.01 tolerance to stop. A step of 0.2 closes 20% of the
				// gap per frame.
				currentPositions [i] = Vector2.Lerp (currentPositions [i], direction == Direction.TOWARDS_END ? endPositions [i] : startPositions [i], step);
				elements [i].localPosition = currentPositions [i];
			}
		}
	}

	public void SetDirection (Direction dir)
	{
		currentDirection = dir;
	}

	public void StartAnimation ()
	{
		isRunning = true;
	}

	public void PauseAnimation ()
	{
		isRunning = false;
	}

	/// <summary>
	/// This only repositions the elements; it leaves isRunning unchanged.
	/// </summary>
	public void ResetAnimation ()
	{
		currentDirection = startDirection;
		for (int i = 0; i < elements.Length; i++) {
			elements [i].localPosition = startDirection == Direction.TOWARDS_END ? startPositions [i] : endPositions [i];
			currentPositions [i] = elements [i].localPosition;
		}
	}

	public bool ApproxVector2 (Vector2 a, Vector2 b)
	{
		return System.Math.Abs (a.x - b.x) < 0.01 && System.Math.Abs (a.y - b.y) < 0.01;
	}
}
