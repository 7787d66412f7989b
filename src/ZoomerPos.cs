using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs once in Start, so a later screen resize is not picked up; scaling multiplies the existing
/// localScale, so a second call would compound it.
/// </summary>
public class ZoomerPos : MonoBehaviour {

    private RectTransform rt;
    // Use this for initialization
    void Start () {
        //Get the reference to this object's RectTransform component
        rt = gameObject.GetComponent<RectTransform>();
        //Rescale rect transform according to actual ressolution
        rt.localScale = new Vector3(rt.localScale.x * Screen.width / 524, rt.localScale.y * Screen.height / 311, rt.localScale.z);
        //Offsets scaled to the actual ressolution
        float distX = 20 * rt.localScale.x;
        // With a 1048x622 screen, scale doubles, so distX is 40 and distY is 60.
        float distY = 30 * rt.localScale.y;
        //Set the position relative to the top-left corner of the screen
        transform.position = new Vector3((transform.position.x - 0.5f * Screen.width) + 0.62f * distX, (transform.position.y + 0.5f * Screen.height) - 1.79f * distY, transform.position.z);
    }

    // Update is called once per frame
    void Update () {
	
	}
}
