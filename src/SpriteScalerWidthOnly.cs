/*
 * Scales x once by the screen aspect relative to 16:9.
 */
using UnityEngine;

public class SpriteScalerWidthOnly : MonoBehaviour
{

	void Start ()
	{
		transform.localScale = new Vector3(transform.localScale.x * 16 / 9 * Screen.width/Screen.height, transform.localScale.y, 1f);
	}
}
