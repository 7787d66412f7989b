/*
 * Stretches its RectTransform once at start by screen size over a 524 by 311 reference.
 */
using UnityEngine;

public class MirinoPos : MonoBehaviour
{
	RectTransform rt;

		void Start()
	{
		rt = this.gameObject.GetComponent<RectTransform>();
		rt.localScale = new Vector3(rt.localScale.x * Screen.width / 524, rt.localScale.y * Screen.height / 311, rt.localScale.z);

	}

	void Update()
	{

	}
}
