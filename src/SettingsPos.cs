/*
 * Scales its RectTransform by screen size over 524 by 311, logs the screen resolution and size,
 * then moves itself toward the screen's lower left.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsPos : MonoBehaviour
{
	RectTransform rt;

		void Start()
	{

		rt = this.gameObject.GetComponent<RectTransform>();
		Debug.Log(Screen.currentResolution);
		Debug.Log(Screen.width);
		Debug.Log(Screen.height);
		rt.localScale = new Vector3(rt.localScale.x * Screen.width / 524, rt.localScale.y * Screen.height / 311, rt.localScale.z);
		float xoff = 128 * rt.localScale.x;   
		float yoff = 128 * rt.localScale.y;       

		// Moves left by half the screen width and down by 15% of its height; at scale 1 the
		// offsets add back 89.6 and 76.8.
		transform.position = new Vector3 (transform.position.x - (0.5f * Screen.width) + 0.7f * xoff,
			transform.position.y - (0.15f * Screen.height) + 0.6f * yoff,
			transform.position.z);


	}

	void Update()
	{

	}
}
