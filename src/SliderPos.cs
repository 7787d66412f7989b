/*
 * Scales its RectTransform by screen size over 524 by 311, then moves it toward the lower left.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderPos : MonoBehaviour
{
	RectTransform rt;

		void Start()
	{

		rt = this.gameObject.GetComponent<RectTransform>();
		rt.localScale = new Vector3(rt.localScale.x * Screen.width / 524, rt.localScale.y * Screen.height / 311, rt.localScale.z);
		float xoff = 20 * rt.localScale.x;   
		float yoff = 30 * rt.localScale.y;       

		// Moves half a screen left and down; at scale 1 the offsets add back 12.4 and 54.
		transform.position = new Vector3 (transform.position.x - (0.5f * Screen.width) + 0.62f * xoff,
										transform.position.y - (0.5f * Screen.height) + 1.8f * yoff,
										transform.position.z);

	}

	void Update()
	{
	
	}
}
