/*
 * Makes a plank tilt toward the side something rests on, up to 30 degrees, and ease back level
 * once nothing touches it. The collision callbacks set the side, the speed and the contact count,
 * and Update applies them.
 */
using UnityEngine;
public class PropsWood : MonoBehaviour {
    private bool startRotate;
    private bool right;
    private float smooth;
    /// <summary>
    /// Number of colliders touching now; rotation runs while it is above zero.
    /// </summary>
    private int touchCount;
    void Update () {
	    	if(startRotate)
            {
                    if(!right)
                    {
                        // Degrees per frame are 500 × deltaTime × smooth, e.g. 500 × 0.02 × 0.4 =
                        // 4; smooth stays 0 until the first OnCollisionStay2D, so Enter alone does
                        // not turn it.
                        transform.Rotate(0, 0, 100 * Time.deltaTime * smooth * 5, Space.Self); 
                    }
                    else
                    {
                        transform.Rotate(0, 0, -100 * Time.deltaTime * smooth * 5, Space.Self);
                    }

                    // Euler z reads 0–360, so a +30 tilt is clamped from the (30,90) window and a
                    // −30 tilt shows as 330, clamped from the (180,330) window.
                    if(!right&&transform.localEulerAngles.z>30&&transform.localEulerAngles.z<90)
                    {
                        transform.localEulerAngles = new Vector3(0, 0, 30);
                    }
                    else if(right&&transform.localEulerAngles.z<330&&transform.localEulerAngles.z>180)
                    {
                        transform.localEulerAngles = new Vector3(0, 0, 330);
                    }

            }
            else
            {
                    // Angles above 180 ease toward 360 rather than 0 so the lerp takes the short
                    // way, e.g. 350 goes to 360 instead of sweeping down through 180.
                    if(transform.localEulerAngles.z>180)
                    {
                        transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, new Vector3(0,0,360), Time.deltaTime*3);
                    }
                    else
                    {
                        transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, new Vector3(0,0,0), Time.deltaTime*3);
                    }
            }

	}


    void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.contacts[0].point.x<transform.position.x)
        {
            right = false;
        }
        else
        {
            right = true;
        }
        touchCount++;
        startRotate = true;
    }
    
    void OnCollisionStay2D(Collision2D collision)
    {
        if(collision.contacts[0].point.x<transform.position.x)
        {
            print("Left");
            right = false;
        }
        else
        {
            print("Right");
            right = true;
        }
        // Horizontal distance of the contact from the pivot, so contacts farther out tilt faster.
        smooth = Mathf.Abs(collision.contacts[0].point.x-transform.position.x);
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        touchCount--;
        startRotate = touchCount > 0;
    }
}
