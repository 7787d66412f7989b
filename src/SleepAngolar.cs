/*
 * Watches one ball's rigidbody and tells GControl through SendMessage when it stops, starts moving
 * or drops into a pocket, and plays the hit, cushion, pocket and break sounds. The ball number it
 * sends is parsed from the first two characters of its material name.
 */
using UnityEngine;
using UnityEngine.UI;

public class SleepAngolar : MonoBehaviour
{
	public GameObject GControl;
	/// <summary>
	/// Together with ferma, makes each move or stop message go out once per change of state.
	/// </summary>
	bool mossa;
	bool ferma = true;
	Rigidbody mybody;
	AudioSource mysound;

	public AudioClip bucaSnd;
	public AudioClip cushSnd;
	public AudioClip spaccataSnd;
	
	// Use this for initialization
	void Start()
	{
		mysound = this.gameObject.GetComponent<AudioSource>();
		mybody = gameObject.GetComponent<Rigidbody>();

	}

	void Update()
	{

		// Below a squared speed of 0.024, while still above y -59.2, the ball counts as at rest.
		if ((mybody.velocity.sqrMagnitude < 0.024f) && (transform.position.y > -59.2f)) //velocity
		{

			mybody.Sleep();
			mybody.ResetInertiaTensor();
			if (!ferma)
				GControl.SendMessage("PallaFerma", int.Parse(this.gameObject.GetComponent<MeshRenderer>().material.name.Substring(0, 2)));
			ferma = true;
			mossa = false;
		}
		else
		{
			if (!mossa)
				GControl.SendMessage("PallaMossa", int.Parse(this.gameObject.GetComponent<MeshRenderer>().material.name.Substring(0, 2)));
			mossa = true;
			ferma = false;
		}

		// Below y -64 the ball has gone into a pocket; it is lifted to y 0 with gravity off.
		if (transform.position.y < -64)
		{
			mybody.Sleep();
			transform.position = new Vector3(transform.position.x, 0, transform.position.z);
			mybody.useGravity = false;
			mysound.volume = 0.25f;
			mysound.PlayOneShot(bucaSnd);
			GControl.SendMessage("PallaInBuca", int.Parse(this.gameObject.GetComponent<MeshRenderer>().material.name.Substring(0, 2)));
		}


	}
	// Sent by Tiro to the cue ball on the break, with a volume that grows with the power.
	void suonaSpaccata(float volume)
	{
		mysound.volume = volume;
		mysound.PlayOneShot(spaccataSnd);
	}

	void OnCollisionEnter(Collision c)
	{
		float force = c.impulse.sqrMagnitude;
		
		if (c.gameObject.name.Contains("Ball") && force > 50)
		{
			// A squared impulse of 1000 gives a volume of about 0.069.
			mysound.volume = Mathf.Log(force) / 100;
			mysound.Play();
		}
		if ((c.gameObject.name.Contains("Spond") || c.gameObject.name.Contains("shion")))
		{
			GControl.SendMessage("Sponda", true);
			// Cushion touches with a squared impulse of 5 or less play the clip silently.
			if (force > 5)
				mysound.volume = 0.15f;
			else
				mysound.volume = 0f;
			mysound.PlayOneShot(cushSnd);

		}

		if (c.gameObject.name.Contains("Pocket"))
		{
			GControl.SendMessage("Sponda", true);

			// Pushes the ball downward, toward the y -64 check in Update.
			mybody.AddForce(new Vector3(0, -100, 0));

		}

	}
}
