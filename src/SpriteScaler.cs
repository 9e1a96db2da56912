/*
 * Stretches the sprite so it exactly fills the main orthographic camera's view, once at Start.
 */
using UnityEngine;

public class SpriteScaler : MonoBehaviour
{

	void Start ()
	{
		var sr = GetComponent<SpriteRenderer> ();
		if (sr == null) {
			return;
		}

		float cameraHeight = Camera.main.orthographicSize * 2;
		// The width is the view height times the screen's aspect ratio.
		float cameraWidth = cameraHeight / Screen.height * Screen.width;
		transform.localScale = new Vector3(cameraWidth / sr.sprite.bounds.size.x, cameraHeight / sr.sprite.bounds.size.y, 1f);
	}
}
