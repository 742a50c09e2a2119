/*
 * Builds a hinge chain at Start: each of Count links hinges to the previous body, starting from
 * lockPre, and WoodPre hinges to the last one.
 */
using UnityEngine;

public class Rope : MonoBehaviour {

    public int Count;
    public GameObject lockPre;
    public GameObject linkPre;
    public GameObject WoodPre;
	
	void Start () {
        CreatLink();
	}

    void CreatLink()
    {
        for (int i = 0; i < Count; i++)
        {
            GameObject link = Instantiate(linkPre, transform);
            link.GetComponent<HingeJoint2D>().connectedBody = lockPre.GetComponent<Rigidbody2D>();
            // The field now holds the chain tail; with Count 0, WoodPre hinges straight to the
            // original lockPre.
            lockPre = link;
        }
        WoodPre.GetComponent<HingeJoint2D>().connectedBody = lockPre.GetComponent<Rigidbody2D>();
    }
}
