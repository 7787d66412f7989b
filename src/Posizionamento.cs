/*
 * Attached behaviour whose Start and Update are empty, so it does nothing.
 */
using UnityEngine;

public class Posizionamento : MonoBehaviour
{

		void Start()
	{

	}

	void Update()
	{
	
	}
}
