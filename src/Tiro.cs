/*
 * Handles aiming and shooting by touch around the object boccino, and redraws its guides every
 * frame: the aim line raggio, the marker circle where a ball of radius 0.8 would first touch
 * something, the deflection line AimLine and the spin preview TrajectoryLine. NewAbilitaStecca
 * starts each turn. It sets the break and drag flags and raises prime, so the next Update moves
 * this transform and camera1 beside boccino and shows stecca. Touches then turn the aim, drag
 * boccino, or, on viewcam, move the spin marker impatto. Shoot only raises a flag. Update then
 * pushes CueBody every frame until boccino's Rigidbody wakes, sends "Shot" to GControl and hides
 * stecca until the next NewAbilitaStecca.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Update reads its flags in a fixed order: the menuBar pause, camera-dependent setup, the spin
/// preview, a pending shot (which returns early), a pending prime, and finally the first touch.
/// </summary>
public class Tiro : MonoBehaviour {

    /// <summary>
    /// Receives the "Shot" message, carrying the break flag, once boccino starts moving.
    /// </summary>
    public GameObject GControl;
	public GameObject menuBar;
	
	/// <summary>
	/// Raised by NewAbilitaStecca and consumed once by the next Update, which resets the position,
	/// the aim and the guides.
	/// </summary>
	private bool prime;

	/// <summary>
	/// Its value scales both the shot force and the length of the deflection line.
	/// </summary>
	public Slider dosa;
	/// <summary>
	/// Set by Shoot. It is cleared only once boccino's Rigidbody is awake, so force is applied on
	/// every frame until then and touch input is skipped meanwhile.
	/// </summary>
	private bool shoot;
	
	/// <summary>
	/// On a break this adds 3715 to the force, keeps CueBody's collision mode and sends
	/// suonaSpaccata. It is cleared after each shot and set again by NewAbilitaStecca(1).
	/// </summary>
	private bool spaccata = true;
	/// <summary>
	/// When true, a touch that begins on a ball turns on dragging (canmove). When false, the same
	/// touch turns on turning (canturn).
	/// </summary>
	private bool replaced = true;
	
	/// <summary>
	/// Last touch delta of at least 0.3 pixels. The sign of its cross product with the direction to
	/// boccino picks the turn direction.
	/// </summary>
	private Vector2 deltapos;
	private float angle;
	/// <summary>
	/// Angle in degrees between the circle-to-boccino vector and the normal at the sphere-cast
	/// contact. Above 50 the deflection line has zero length.
	/// </summary>
	private float alpha;
	/// <summary>
	/// Distance from boccino to circle at the last guide update. Under 10, the shot force is scaled
	/// by 0.9.
	/// </summary>
	private float distance;
	
	/// <summary>
	/// Set by a touch that begins in the left or bottom tenth of the screen, so that this touch
	/// neither turns nor moves anything. Cleared when that touch ends.
	/// </summary>
	private bool nomove;
	
	/// <summary>
	/// Chosen when a touch begins. canmove and canturn are never both true.
	/// </summary>
	private bool canmove;
	private bool canturn;
	
	Vector2 mousedelta;
	Vector2 mouseprec;

	private int first;

	/// <summary>
	/// 1 normally, -1 while SideCamera is enabled, which reverses every turn.
	/// </summary>
	private int gira = 1;
	
	/// <summary>
	/// Screen scale factor from Start. It sets the 100*k pixel spin radius, the 44*k tilt ray
	/// length and the k height used for tilting.
	/// </summary>
	float k;

	/// <summary>
	/// Spin marker, shown only with viewcam. Its offset from screen centre becomes deltaZ and
	/// deltaY when a touch ends.
	/// </summary>
	public Image impatto;
	/// <summary>
	/// deltaY and deltaZ lie in [-0.8, 0.8]. They are set from impatto at touch end and reset to 0
	/// during a shot.
	/// </summary>
	float deltaY;
	float deltaZ;
	
	/// <summary>
	/// Placed at the centre of the swept sphere at its first contact with the aim.
	/// </summary>
	public GameObject circle;
	public GameObject raggio;
	/// <summary>
	/// Shown outside viewcam only while some spin is set. It draws the straight path of the
	/// spin-rotated aim from boccino.
	/// </summary>
	public GameObject TrajectoryLine;
	public GameObject AimLine;
	public GameObject SecondaryLine;
	
	public GameObject boccino;
	public GameObject stecca;
	
	public GameObject camera1;
	public GameObject camera2;
	public GameObject camera3;
	/// <summary>
	/// While enabled, drags move impatto instead of aiming, and the spin preview is hidden.
	/// </summary>
	public Camera viewcam;
	public Camera SideCamera;
	public Camera FollowCamera;
	
	/// <summary>
	/// Receives the shot force, but the shot ends when boccino's Rigidbody wakes, not this one.
	/// </summary>
	public Rigidbody CueBody;

	/// <summary>
	/// Hides the spin marker and faces this transform and camera1 toward boccino. Placing them
	/// beside the ball waits for the first prime.
	/// </summary>
	void Start () 
	{
		nomove = false;
		canmove = false;
		canturn = false;
		impatto.enabled = false;

		transform.LookAt (boccino.transform.position);


		camera1.transform.LookAt (boccino.transform.position);

		// Root mean square of the width and height ratios to 524 by 311. A 1048 by 622 screen
		// gives ratios 2 and 2, so k = 2. A 1048 by 311 screen gives sqrt(0.5*4 + 0.5*1), about
		// 1.58.
		k = Mathf.Sqrt (0.5f * Mathf.Pow (Screen.width/524f, 2) + 0.5f * Mathf.Pow (Screen.height/311f, 2));
	}
		



	void Update () {

		// While menuBar is shown nothing runs, not even a pending shot.
		if (menuBar.activeSelf) {
			return;
		}
		
		if (SideCamera.enabled == false) {
			gira = 1;
		} else {
			gira = -1;
		}
		
		
		// impatto's visibility follows viewcam each frame, before touch input runs.
		if (viewcam.enabled == false) {
			impatto.enabled = false;
		} else {
			impatto.enabled = true;
		}

		
		// Spin preview: the aim is turned by the spin angle only for this raycast and then turned
		// back, so the transform ends where it started.
		if (viewcam.enabled == false) {
			if (deltaZ != 0 || deltaY != 0) {

				// deltaZ is at most 0.8 in magnitude (the spin spot is kept within 100*k pixels),
				// so the Asin argument stays in [-1, 1].
				float angz = Mathf.Asin(deltaZ/0.8f);		
				
				// deltaZ 0.4 gives Asin(0.5) = 30 degrees. Turning about the downward axis here
				// and by the same angle about the upward axis below cancels out.
				transform.RotateAround(boccino.transform.position, new Vector3(0,-1,0), Mathf.Rad2Deg*angz);
				
				// XZ midpoint of this transform and boccino, at boccino's height. The direction
				// from it to boccino is the horizontal aim.
				Vector3 midpoint = new Vector3(0.5f*(transform.position.x - boccino.transform.position.x) + boccino.transform.position.x, boccino.transform.position.y, 0.5f*(transform.position.z - boccino.transform.position.z) + boccino.transform.position.z);
				
				Vector3 nr = (boccino.transform.position - midpoint).normalized;
				
				TrajectoryLine.GetComponent<LineRenderer>().enabled = true;
				TrajectoryLine.GetComponent<Renderer>().enabled = true;
				
				Ray rr2 = new Ray(boccino.transform.position, nr);
				RaycastHit hitinfo2;
				
				// On a miss the line is collapsed to the world origin rather than hidden.
				if (Physics.Raycast(rr2, out hitinfo2, Mathf.Infinity)) {

					TrajectoryLine.GetComponent<LineRenderer>().SetPosition(0, boccino.transform.position);
					TrajectoryLine.GetComponent<LineRenderer>().SetPosition(1, hitinfo2.point);

				} else {
					
					TrajectoryLine.GetComponent<LineRenderer>().SetPosition(0, new Vector3(0,0,0));
					TrajectoryLine.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0,0,0));
				}

				transform.RotateAround(boccino.transform.position, new Vector3(0,1,0), Mathf.Rad2Deg*angz);
			
			} else {
				
				TrajectoryLine.GetComponent<LineRenderer>().enabled = false;
				TrajectoryLine.GetComponent<Renderer>().enabled = false;
			}
			
		} else {
			
			TrajectoryLine.GetComponent<LineRenderer>().enabled = false;
			TrajectoryLine.GetComponent<Renderer>().enabled = false;
		}
		
		
		// Runs every frame while shoot is set and returns before touch input, so the push repeats
		// until boccino's Rigidbody wakes.
		if (shoot) {
			
			circle.GetComponent<Renderer>().enabled = false;
			AimLine.GetComponent<Renderer>().enabled = false;
				
			// The force is scaled by the cosine of this angle, so 30 degrees of side spin keeps
			// about 87 percent.
			float ang = Mathf.Asin(deltaZ/0.8f);
			
			transform.RotateAround(boccino.transform.position, new Vector3(0,-1,0), Mathf.Rad2Deg*ang);
			
			Vector3 punto;

			// With spin, the push follows the rotated aim from this transform to boccino. Without
			// spin, it points from boccino toward circle.
			if (deltaZ != 0 || deltaY != 0) {
			
				punto = boccino.transform.position - transform.position;
			
			} else {
				
				punto = circle.transform.position - boccino.transform.position;
				
			}
			
			punto = punto.normalized;

			// The force acts at the XZ midpoint raised by deltaY, so vertical spin shifts the
			// point of application.
			float posx = 0.5f*(transform.position.x - boccino.transform.position.x) + boccino.transform.position.x;
			float posy = deltaY + boccino.transform.position.y;
			float posz = 0.5f*(transform.position.z - boccino.transform.position.z) + boccino.transform.position.z;
			
			// Non-break shots switch CueBody to continuous collision detection. A break keeps its
			// current mode.
			if(!spaccata)	{						
				CueBody.collisionDetectionMode = CollisionDetectionMode.Continuous;
			}

			// Magnitude is (1000 + 2400*slider + 3715 on a break) * cos(spin angle) * (0.8 -
			// |deltaY|), times 0.9 when circle was under 10 away. For slider 0.5, no spin, no
			// break and distance 12: 2200 * 1 * 0.8 = 1760. The same on a break gives 5915 * 0.8 =
			// 4732.
			CueBody.AddForceAtPosition ( ( distance < 10 ? 0.9f : 1) * punto * (1000 + dosa.value * 2400 + (spaccata ? 3715 : 0)) * Mathf.Cos(ang) * (0.8f - Mathf.Abs(deltaY)), new Vector3(posx, posy, posz));

			if(spaccata) {
				// Sends ln(3000*slider + 3000)/50: about 0.160 at slider 0 and 0.174 at slider 1.
				boccino.SendMessage("suonaSpaccata",(Mathf.Log(dosa.value * 3000 + 3000)/50f));
			}
		
			impatto.transform.position = new Vector3(Screen.width/2, Screen.height/2, impatto.transform.position.z);
			
			transform.RotateAround(boccino.transform.position, new Vector3(0,1,0), Mathf.Rad2Deg*ang);
			
			// Spin is cleared after the first pushing frame, so later frames of the same shot push
			// without spin.
			deltaZ = deltaY = 0;
			
			// The shot completes only once boccino is awake. GControl learns whether it was a
			// break, and stecca stays hidden until prime shows it again.
			if (boccino.GetComponent<Rigidbody>().IsSleeping() == false) {				
				
				GControl.SendMessage("Shot", spaccata);
				
				shoot = false;
				
				spaccata = false;
				
				replaced = false;
	
				stecca.GetComponent<Renderer>().enabled = false;
				
				raggio.GetComponent<LineRenderer> ().SetPosition (0, new Vector3 (0, 0, 0));
				raggio.GetComponent<LineRenderer> ().SetPosition (1, new Vector3 (0, 0, 0));

			}
		
			return;
		}
		
		// One-time setup after NewAbilitaStecca: this transform and camera1 are placed 1.6 units
		// along +X from boccino, then aimed, stecca is shown and the guides are redrawn.
		if (prime) {
			
			prime = false;

			transform.position = boccino.transform.position - new Vector3(-1.6f, 0, 0);
			
			camera1.transform.position = boccino.transform.position - new Vector3(-1.6f, 0, 0);
			
			// This ray points away from boccino. If it hits within 44*k, the transform is tilted
			// to look at boccino from a point k above that hit; otherwise it looks straight at
			// boccino.
			Ray ray = new Ray (camera1.transform.position, camera1.transform.position - boccino.transform.position);
			RaycastHit hit;
			
			if (Physics.Raycast (ray, out hit, 44 * k)) {
				
				// For example, k = 1 and a hit 4 away give atan2(1, 4), about 14 degrees.
				angle = Mathf.Rad2Deg * Mathf.Atan2 (k, hit.distance);
				Vector3 direction = boccino.transform.position - new Vector3 (hit.point.x, boccino.transform.position.y + k, hit.point.z);
				transform.rotation = Quaternion.LookRotation (direction);
				
			} else {
				angle = 0;
				transform.LookAt (boccino.transform.position);
			}
			
			camera1.transform.LookAt (boccino.transform.position);

			stecca.GetComponent<Renderer>().enabled = true;

			// Aim ray: from boccino, directly away from camera1.
			Ray r2 = new Ray(boccino.transform.position, boccino.transform.position - camera1.transform.position);
			RaycastHit hitinfo2;
			
			if (Physics.Raycast (r2, out hitinfo2, Mathf.Infinity)) {
				
				raggio.GetComponent<LineRenderer>().SetPosition(0, boccino.transform.position);
				raggio.GetComponent<LineRenderer>().SetPosition(1, hitinfo2.point);
				
			} else {
				
				raggio.GetComponent<LineRenderer>().SetPosition(0, new Vector3(0,0,0));
				raggio.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0,0,0));
			}
			
			
			RaycastHit hitinfo3;
				// A sphere of radius 0.8 is swept along the aim. Only colliders whose name
				// contains "all" get a circle at the contact and a deflection line.
				if (Physics.SphereCast(r2, 0.8f, out hitinfo3, Mathf.Infinity)) {
					
					if (hitinfo3.collider.gameObject.name.Contains("all")) {
						
						// circle starts one radius off the contact point, along the normal.
						circle.transform.position = hitinfo3.point + hitinfo3.normal * 0.8f;
						
						alpha = Vector3.Angle(boccino.transform.position - circle.transform.position, hitinfo3.normal);
						
						// Above 22.5 degrees the offset changes. Up to 45 it is 0.0029*alpha +
						// 0.7714 (30 gives 0.8584), up to 50 it is 0.92, beyond 50 it is 0.7.
						// alpha is then measured again from the moved circle.
						if (alpha > 22.5) {
							
							if (alpha <= 45) {
								circle.transform.position = hitinfo3.point + hitinfo3.normal * (0.0029f*alpha + 0.7714f);
							}
							
							if (alpha > 45 && alpha <= 50) {
								circle.transform.position = hitinfo3.point + hitinfo3.normal * 0.92f;
							}
							
							if (alpha > 50) {
								circle.transform.position = hitinfo3.point + hitinfo3.normal * 0.7f;
							}
							
							alpha = Vector3.Angle(boccino.transform.position - circle.transform.position, hitinfo3.normal);
							
						}
						
						distance = Vector3.Distance(boccino.transform.position, circle.transform.position);
						
						AimLine.GetComponent<LineRenderer>().SetPosition(0, hitinfo3.point);
						
						if (alpha > 50) {
							
							AimLine.GetComponent<LineRenderer>().SetPosition(1, hitinfo3.point);
							
						} else {

							float maxdist = 100;
							
							// End point lies opposite the normal at 7.5 * cos²(alpha) * slider. At
							// alpha 0 and slider 1 that is 7.5 units; at 45 degrees it is 3.75.
							Vector3 buco = hitinfo3.point - hitinfo3.normal * 7.5f * Mathf.Pow(Mathf.Cos(alpha * Mathf.Deg2Rad), 2) * dosa.value;

							// A ray from the struck object's position, pointing away from the
							// contact, finds what lies beyond. If the line would be longer than
							// that hit's distance plus 0.8, it ends at that hit instead.
							Ray r4 = new Ray(hitinfo3.collider.gameObject.transform.position, hitinfo3.collider.gameObject.transform.position - hitinfo3.point);
							RaycastHit hitinfo4;

							if (Physics.Raycast (r4, out hitinfo4, Mathf.Infinity)) {
								maxdist = hitinfo4.distance + 0.8f;
							}

							AimLine.GetComponent<LineRenderer>().SetPosition(1, Vector3.Distance(hitinfo3.point, buco) > maxdist ? hitinfo4.point : buco);
						
						}
						
						circle.GetComponent<Renderer>().enabled = true;						
						AimLine.GetComponent<Renderer>().enabled = true;
				
						
					} else {
						
						// For other objects, circle sits 0.8 back along the aim from the plain
						// raycast hit, and no deflection line is drawn.
						Vector3 direzp = (hitinfo2.point - boccino.transform.position).normalized;
						
						circle.transform.position = hitinfo2.point - direzp * 0.8f;
						
						circle.GetComponent<Renderer>().enabled = true;						
						AimLine.GetComponent<Renderer>().enabled = false;

					}
					
				} else {
					// If the sweep hits nothing, both guides are hidden.
					circle.GetComponent<Renderer>().enabled = false;
					
					AimLine.GetComponent<Renderer>().enabled = false;
				}
			
			
		}
		
		
		if (Input.touchCount > 0) {
				
			Touch myTouch = Input.GetTouch(0);
			
		
		switch (myTouch.phase) {
			
			case TouchPhase.Began:				
				
				// Screen.width/10 uses integer division, so on a 1080-wide screen any touch with x
				// under 108 sets nomove.
				if (myTouch.position.x < Screen.width/10 || myTouch.position.y < Screen.height/10) {
					nomove = true;
				}
				
				// A ball can be picked only outside viewcam; in viewcam both modes are cleared.
				if (viewcam.isActiveAndEnabled == false) {
					
				
				
				Ray rr = new Ray();
				
				// The ray goes through whichever view camera is enabled, so the tap matches what
				// is on screen.
				if (SideCamera.isActiveAndEnabled) {
					rr = SideCamera.ScreenPointToRay (myTouch.position);
				} else if (FollowCamera.isActiveAndEnabled) {
					rr = FollowCamera.ScreenPointToRay (myTouch.position);
				} else {
					rr = Camera.main.ScreenPointToRay (myTouch.position);
				}
				
				
				// boccino's collider is widened to radius 2 for this raycast only, so a tap near
				// it still counts, and is set to 0.5 afterwards.
				boccino.GetComponent<SphereCollider>().radius = 2;
										
				RaycastHit hit;
				
				if (Physics.Raycast (rr, out hit, Mathf.Infinity)) {
					
					// Tapping anything whose name ends with "all" picks drag (replaced) or turn
					// (not replaced). Anything else clears both.
					if (hit.collider.gameObject.name.EndsWith("all")) {
						
						canmove = (replaced == true);
						canturn = (replaced == false);
						
					} else {
						
						canmove = false;
						canturn = false;
					}
					
				} else {
					
					canmove = false;
					canturn = false;
				}
				
				boccino.GetComponent<SphereCollider>().radius = 0.5f;
				
				} else {
					canmove = false;
					canturn = false;
				}
				
				break;
			
			// While the finger is held still in turn mode, the aim keeps turning at 75 degrees per
			// second in the direction of the last drag.
			case TouchPhase.Stationary:
							
				if (nomove) {
					break;
				}

				if (viewcam.isActiveAndEnabled == false && stecca.GetComponent<Renderer>().enabled && canturn) {
					
					Ray ray = new Ray (camera1.transform.position, camera1.transform.position - boccino.transform.position);
					RaycastHit hit;
					
					if (Physics.Raycast (ray, out hit, 44 * k)) {
						
						angle = Mathf.Rad2Deg * Mathf.Atan2 (k, hit.distance);
						// Here the tilt direction is taken toward this transform's own position
						// rather than boccino's.
						Vector3 direction = transform.position - new Vector3 (hit.point.x, boccino.transform.position.y + k, hit.point.z);
						transform.rotation = Quaternion.LookRotation (direction);
						
					} else {
						angle = 0;
						transform.LookAt (boccino.transform.position);
					}
					
					
					// Both Vector2 values become Vector3 with z = 0, so result.z =
					// posc.x*deltapos.y - posc.y*deltapos.x. Mathf.Sign returns 1 for 0, so with
					// no drag yet the turn goes one fixed way.
					Vector2 posc = new Vector2(boccino.transform.position.x - transform.position.x, boccino.transform.position.z - transform.position.z);
					
					Vector3 result = Vector3.Cross(posc, deltapos);
					
					// This transform and camera1 turn together around boccino's vertical axis, so
					// the view follows the aim.
					transform.RotateAround(boccino.transform.position, new Vector3(0, gira * Mathf.Sign(result.z), 0), 75 * Time.deltaTime);
					
					camera1.transform.RotateAround(boccino.transform.position, new Vector3(0, gira * Mathf.Sign(result.z), 0), 75 * Time.deltaTime);
					
					// The same guide update as after prime, using the new heading.
					Ray r2 = new Ray(boccino.transform.position, boccino.transform.position - camera1.transform.position);
					RaycastHit hitinfo2;
					
					if (Physics.Raycast (r2, out hitinfo2, Mathf.Infinity)) {
						
						raggio.GetComponent<LineRenderer>().SetPosition(0, boccino.transform.position);
						raggio.GetComponent<LineRenderer>().SetPosition(1, hitinfo2.point);
						
					} else {
						
						raggio.GetComponent<LineRenderer>().SetPosition(0, new Vector3(0,0,0));
						raggio.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0,0,0));
					}
					
					
					RaycastHit hitinfo3;
					if (Physics.SphereCast(r2, 0.8f, out hitinfo3, Mathf.Infinity)) {
						
						if (hitinfo3.collider.gameObject.name.Contains("all")) {
														
							
							circle.transform.position = hitinfo3.point + hitinfo3.normal * 0.8f;
							
							alpha = Vector3.Angle(boccino.transform.position - circle.transform.position, hitinfo3.normal);
							
							if (alpha > 22.5) {
								
								if (alpha <= 45) {
									circle.transform.position = hitinfo3.point + hitinfo3.normal * (0.0029f*alpha + 0.7714f);
								}
								
								if (alpha > 45 && alpha <= 50) {
									circle.transform.position = hitinfo3.point + hitinfo3.normal * 0.92f;
								}
								
								if (alpha > 50) {
									circle.transform.position = hitinfo3.point + hitinfo3.normal * 0.7f;
								}
								
								alpha = Vector3.Angle(boccino.transform.position - circle.transform.position, hitinfo3.normal);
								
							}
							
							distance = Vector3.Distance(boccino.transform.position, circle.transform.position);
							
							AimLine.GetComponent<LineRenderer>().SetPosition(0, hitinfo3.point);
							
							if (alpha > 50) {
								
								AimLine.GetComponent<LineRenderer>().SetPosition(1, hitinfo3.point);
								
							} else {
								
								float maxdist = 100;
								
								Vector3 buco = hitinfo3.point - hitinfo3.normal * 7.5f * Mathf.Pow(Mathf.Cos(alpha * Mathf.Deg2Rad), 2) * dosa.value;

								Ray r4 = new Ray(hitinfo3.collider.gameObject.transform.position, hitinfo3.collider.gameObject.transform.position - hitinfo3.point);
								RaycastHit hitinfo4;
								
								if (Physics.Raycast (r4, out hitinfo4, Mathf.Infinity)) {
									maxdist = hitinfo4.distance + 0.8f;
								}

								AimLine.GetComponent<LineRenderer>().SetPosition(1, Vector3.Distance(hitinfo3.point, buco) > maxdist ? hitinfo4.point :buco);
								
							}
							
							circle.GetComponent<Renderer>().enabled = true;
							AimLine.GetComponent<Renderer>().enabled = true;
						  
						} else {
							
							Vector3 direzp = (hitinfo2.point - boccino.transform.position).normalized;
							
							circle.transform.position = hitinfo2.point - direzp * 0.8f;
							
							circle.GetComponent<Renderer>().enabled = true;						
							AimLine.GetComponent<Renderer>().enabled = false;
						}
						
					} else {
						
						circle.GetComponent<Renderer>().enabled = false;
						
						AimLine.GetComponent<Renderer>().enabled = false;
					}
				}
				
				break;
				
			case TouchPhase.Moved:
				
				if (nomove) {
					break;
				}
				
				// Deltas under 0.3 pixels are ignored and don't overwrite the last drag direction.
				if (myTouch.deltaPosition.magnitude < 0.3f) {
					break;
				}
				
				deltapos = myTouch.deltaPosition;
				
				// A drag on the ball while turning only sets the direction of the next hold.
				if (canturn) {
					break;
				}
				
				if (viewcam.isActiveAndEnabled == false && stecca.GetComponent<Renderer>().enabled) {
					
					// Reached only when the touch did not begin on a ball, since canturn breaks
					// above. The aim turns by magnitude*10*deltaTime degrees, so a 20-pixel delta
					// at 60 frames per second turns about 3.3 degrees.
					if (!canmove) {
						
						Ray ray = new Ray (camera1.transform.position, camera1.transform.position - boccino.transform.position);
						RaycastHit hit;
						
						if (Physics.Raycast (ray, out hit, 44 * k)) {
							
							angle = Mathf.Rad2Deg * Mathf.Atan2 (k, hit.distance);
							Vector3 direction = transform.position - new Vector3 (hit.point.x, boccino.transform.position.y + k, hit.point.z);
							transform.rotation = Quaternion.LookRotation (direction);
							
						} else {
							angle = 0;
							transform.LookAt (boccino.transform.position);
						}
						
						Vector2 posc = new Vector2(boccino.transform.position.x - transform.position.x, boccino.transform.position.z - transform.position.z);
						
						Vector3 result = Vector3.Cross(posc, deltapos);
						
						transform.RotateAround(boccino.transform.position, new Vector3(0, gira * Mathf.Sign(result.z), 0), myTouch.deltaPosition.magnitude * 10 * Time.deltaTime);
						
						camera1.transform.RotateAround(boccino.transform.position, new Vector3(0, gira * Mathf.Sign(result.z), 0), myTouch.deltaPosition.magnitude * 10 * Time.deltaTime);
						
					} else {
						
						// Drag mode: the screen delta becomes table X and Z for the active camera,
						// each mixing both screen axes with weight 0.7. On the main camera, a (10,
						// 0) drag gives movex 7 and movez 7, which become 1.75 each after dividing
						// by 4.
						float movex = 0;
						float movez = 0;
						
						if (FollowCamera.isActiveAndEnabled) {
							movex = deltapos.x;
							movez = deltapos.y;
						} else if (SideCamera.isActiveAndEnabled) {
							movex = -0.7f * deltapos.x + 0.7f * deltapos.y;
							movez = -0.7f * deltapos.x - 0.7f * deltapos.y;
						} else {
							movex = 0.7f * deltapos.x - 0.7f * deltapos.y;
							movez = 0.7f * deltapos.x + 0.7f * deltapos.y;
						}
						
						float newx = boccino.transform.position.x + movex/4;
						
						// boccino stays within x in [-1, 10.5] and z in [-5, 19].
						if (newx > 10.5f) {
							newx = 10.5f;
						}
						if (newx < -1) {
							newx = -1;
						}
						
						float newz = boccino.transform.position.z + movez/4;
						
						if (newz > 19) {
							newz = 19;
						}
						if (newz < -5) {
							newz = -5;
						}
						
						// camera1 and this transform move by the clamped shift, not the raw drag,
						// which keeps their offset from boccino.
						float shiftx = newx - boccino.transform.position.x;
						float shiftz = newz - boccino.transform.position.z;
						
						boccino.transform.position = new Vector3(newx, boccino.transform.position.y, newz);
						camera1.transform.position = new Vector3(camera1.transform.position.x + shiftx, camera1.transform.position.y, camera1.transform.position.z + shiftz);
						transform.position = new Vector3(transform.position.x + shiftx, transform.position.y, transform.position.z + shiftz);
					}
					
					Ray r2 = new Ray(boccino.transform.position, boccino.transform.position - camera1.transform.position);
					RaycastHit hitinfo2;
					
					if (Physics.Raycast (r2, out hitinfo2, Mathf.Infinity)) {
						
						raggio.GetComponent<LineRenderer>().SetPosition(0, boccino.transform.position);
						raggio.GetComponent<LineRenderer>().SetPosition(1, hitinfo2.point);
						
					} else {
						
						raggio.GetComponent<LineRenderer>().SetPosition(0, new Vector3(0,0,0));
						raggio.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0,0,0));
					}
					
					RaycastHit hitinfo3;
					if (Physics.SphereCast(r2, 0.8f, out hitinfo3, Mathf.Infinity)) {
						
						if (hitinfo3.collider.gameObject.name.Contains("all")) {
							
							circle.transform.position = hitinfo3.point + hitinfo3.normal * 0.8f;
							
							alpha = Vector3.Angle(boccino.transform.position - circle.transform.position, hitinfo3.normal);
							
							if (alpha > 22.5) {
								
								if (alpha <= 45) {
									circle.transform.position = hitinfo3.point + hitinfo3.normal * (0.0029f*alpha + 0.7714f);
								}
								
								if (alpha > 45 && alpha <= 50) {
									circle.transform.position = hitinfo3.point + hitinfo3.normal * 0.92f;
								}
								
								if (alpha > 50) {
									circle.transform.position = hitinfo3.point + hitinfo3.normal * 0.7f;
								}
								
								alpha = Vector3.Angle(boccino.transform.position - circle.transform.position, hitinfo3.normal);
								
							}
							
							distance = Vector3.Distance(boccino.transform.position, circle.transform.position);
							
							AimLine.GetComponent<LineRenderer>().SetPosition(0, hitinfo3.point);
							
							if (alpha > 50) {
								
								AimLine.GetComponent<LineRenderer>().SetPosition(1, hitinfo3.point);
								
							} else {
								
								float maxdist = 100;
								
								Vector3 buco = hitinfo3.point - hitinfo3.normal * 7.5f * Mathf.Pow(Mathf.Cos(alpha * Mathf.Deg2Rad), 2) * dosa.value;
								
								Ray r4 = new Ray(hitinfo3.collider.gameObject.transform.position, hitinfo3.collider.gameObject.transform.position - hitinfo3.point);
								RaycastHit hitinfo4;
								
								if (Physics.Raycast (r4, out hitinfo4, Mathf.Infinity)) {
									maxdist = hitinfo4.distance + 0.8f;
								}
								
								AimLine.GetComponent<LineRenderer>().SetPosition(1, Vector3.Distance(hitinfo3.point, buco) > maxdist ? hitinfo4.point : buco);
								
							}
							
							circle.GetComponent<Renderer>().enabled = true;
							AimLine.GetComponent<Renderer>().enabled = true;
							
						} else {
							
							Vector3 direzp = (hitinfo2.point - boccino.transform.position).normalized;
							
							circle.transform.position = hitinfo2.point - direzp * 0.8f;
							
							circle.GetComponent<Renderer>().enabled = true;
							AimLine.GetComponent<Renderer>().enabled = false;
						}
						
					} else {
						
						circle.GetComponent<Renderer>().enabled = false;
						
						AimLine.GetComponent<Renderer>().enabled = false;
					}
				}
				
				// In viewcam, drags move impatto. It is hidden while more than 100*k pixels from
				// screen centre but keeps following the finger.
				if (viewcam.isActiveAndEnabled) {

					if (Vector2.Distance(new Vector2(impatto.transform.position.x + deltapos.x, impatto.transform.position.y + deltapos.y), new Vector2(Screen.width/2, Screen.height/2)) > 100*k) {
						impatto.enabled = false;
					} else {
						impatto.enabled = true;
					}
				
					impatto.transform.position = new Vector3 (impatto.transform.position.x + deltapos.x, impatto.transform.position.y + deltapos.y, impatto.transform.position.z);
					
				}
				
				break;
				
			case TouchPhase.Ended:
				
				if (nomove) {
					
					nomove = false;
				}
				
				// Guides are redrawn whenever stecca is shown, whatever camera is active.
				if (stecca.GetComponent<Renderer>().enabled) {
					
					Ray r2 = new Ray(boccino.transform.position, boccino.transform.position - camera1.transform.position);
					RaycastHit hitinfo2;
					
					if (Physics.Raycast (r2, out hitinfo2, Mathf.Infinity)) {
						
						raggio.GetComponent<LineRenderer>().SetPosition(0, boccino.transform.position);
						raggio.GetComponent<LineRenderer>().SetPosition(1, hitinfo2.point);
						
					} else {
						
						raggio.GetComponent<LineRenderer>().SetPosition(0, new Vector3(0,0,0));
						raggio.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0,0,0));
					}
					
					RaycastHit hitinfo3;
					if (Physics.SphereCast(r2, 0.8f, out hitinfo3, Mathf.Infinity)) {
						
						if (hitinfo3.collider.gameObject.name.Contains("all")) {
							
							
							circle.transform.position = hitinfo3.point + hitinfo3.normal * 0.8f;
							
							alpha = Vector3.Angle(boccino.transform.position - circle.transform.position, hitinfo3.normal);
							
							if (alpha > 22.5) {
								
								if (alpha <= 45) {
									circle.transform.position = hitinfo3.point + hitinfo3.normal * (0.0029f*alpha + 0.7714f);
								}
								
								if (alpha > 45 && alpha <= 50) {
									circle.transform.position = hitinfo3.point + hitinfo3.normal * 0.92f;
								}
								
								if (alpha > 50) {
									circle.transform.position = hitinfo3.point + hitinfo3.normal * 0.7f;
								}
								
								alpha = Vector3.Angle(boccino.transform.position - circle.transform.position, hitinfo3.normal);
								
							}
							
							distance = Vector3.Distance(boccino.transform.position, circle.transform.position);
							
							AimLine.GetComponent<LineRenderer>().SetPosition(0, hitinfo3.point);
							
							if (alpha > 50) {
								
								AimLine.GetComponent<LineRenderer>().SetPosition(1, hitinfo3.point);
								
							} else {
								
								float maxdist = 100;
								
								Vector3 buco = hitinfo3.point - hitinfo3.normal * 7.5f * Mathf.Pow(Mathf.Cos(alpha * Mathf.Deg2Rad), 2) * dosa.value;
								
								Ray r4 = new Ray(hitinfo3.collider.gameObject.transform.position, hitinfo3.collider.gameObject.transform.position - hitinfo3.point);
								RaycastHit hitinfo4;
								
								if (Physics.Raycast (r4, out hitinfo4, Mathf.Infinity)) {
									maxdist = hitinfo4.distance + 0.8f;
								}
								
								AimLine.GetComponent<LineRenderer>().SetPosition(1, Vector3.Distance(hitinfo3.point, buco) > maxdist ? hitinfo4.point :buco);
								
							}
							
							circle.GetComponent<Renderer>().enabled = true;
							AimLine.GetComponent<Renderer>().enabled = true;
							
						} else {
							
							Vector3 direzp = (hitinfo2.point - boccino.transform.position).normalized;
							
							circle.transform.position = hitinfo2.point - direzp * 0.8f;
							
							circle.GetComponent<Renderer>().enabled = true;						
							AimLine.GetComponent<Renderer>().enabled = false;
						}
						
					} else {
						
						circle.GetComponent<Renderer>().enabled = false;
						
						AimLine.GetComponent<Renderer>().enabled = false;
					}
					
				}
				
				if (viewcam.isActiveAndEnabled) {
					
					// On release an out-of-range marker snaps back to centre, which keeps the spin
					// offsets below within [-0.8, 0.8].
					if (Vector2.Distance(new Vector2(impatto.transform.position.x, impatto.transform.position.y), new Vector2(Screen.width/2, Screen.height/2)) > 100*k) {
						impatto.transform.position = new Vector3(Screen.width/2, Screen.height/2, impatto.transform.position.z);
					}
					
					// A marker 50*k pixels right of centre gives deltaZ = 50k * 0.8 / (100k) =
					// 0.4.
					deltaZ = (impatto.transform.position.x - Screen.width/2)*0.8f/(100*k);
					
					deltaY = (impatto.transform.position.y - Screen.height/2)*0.8f/(100*k);
					
				}
					
				break;
		}
		}
	
	}
	
	/// <summary>
	/// Only arms a shot; Update applies it. Ignored while a shot is pending or while stecca is
	/// hidden, as it is after a completed shot until the next NewAbilitaStecca.
	/// </summary>
	public void Shoot() {
		
		if (!shoot && stecca.GetComponent<Renderer>().enabled) {
			
			shoot = true;
			
		}
		
	}
		
	/// <summary>
	/// tiro 1 is a break with boccino draggable, any other positive value makes boccino draggable,
	/// and 0 or less leaves only turning. prime makes the next Update reposition and redraw
	/// everything.
	/// </summary>
	public void NewAbilitaStecca(int tiro) {
		
		if (tiro == 1) {
			spaccata = true;
		} else {
			spaccata = false;
		}
		
		if (tiro > 0) {
			replaced = true;
		} else {
			replaced = false;
		}
		
		prime = true;
	}

	/// <summary>
	/// The game bar's view buttons: 0 Dx (the main camera, which stays on), 1 Sx, 2 Top, 3 close-up.
	/// </summary>
	public void Visuale(int n) {
		
		// At most one of the three is enabled; any other n disables all three. Enabling SideCamera
		// flips gira, and enabling viewcam sends drags to the spin marker.
		SideCamera.enabled = (n == 1);
		FollowCamera.enabled = (n == 2);
		viewcam.enabled = (n == 3);
	}

	/// <summary>
	/// The blue zoom slider: its value is the field of view of the view cameras.
	/// </summary>
	public void Zoom(float v) {
		
		// viewcam's field of view is left unchanged.
		Camera.main.fieldOfView = SideCamera.fieldOfView = FollowCamera.fieldOfView = v;
	}
	
}
