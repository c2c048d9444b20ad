/*
 * Sets the object's y scale to 1.5 on Start and Reset. In Update it raises the scale by 0.012 per
 * frame while goDown is false and the value is below 0.3.
 */
using UnityEngine;

public class UpDown : MonoBehaviour
{ 
    private float yposition;
    private bool goDown;
	// Use this for initialization
	void Start ()
    {
        yposition = 1.5f;
        goDown = false;
        Vector3 scale = new Vector3(transform.localScale.x, yposition, transform.localScale.z);
        transform.localScale = scale;
	}

    public void Reset()
    {
        yposition = 1.5f;
        goDown = false;
        Vector3 scale = new Vector3(transform.localScale.x, yposition, transform.localScale.z);
        transform.localScale = scale;


    }

	// Update is called once per frame
	void Update ()
    {
        if(goDown)
        {
        }
        else
        {
            // The step is per frame, not scaled by time: from 0.2, nine frames reach 0.308, and
            // growth stops.
            if(yposition < 0.3f)
            {
                yposition += 0.012f;

                Vector3 scale = new Vector3(transform.localScale.x, yposition, transform.localScale.z);
                transform.localScale = scale;

            }
        }
	}
}
