using UnityEngine;

public class ClickMoveFeedback : MonoBehaviour
{ 
	public float speedScale = 0;
	// Use this for initialization
	void Start () {
		// A value of zero or below falls back to 0.1 per second.
		if (speedScale <= 0) {
			speedScale = 0.1f;
		}
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 temp = transform.localScale;
		// z follows the shrinking x, so the marker shrinks evenly and is destroyed when it reaches
		// zero.
		temp.z = temp.x -= speedScale * Time.deltaTime;
		transform.localScale = temp;
		if (temp.z <= 0) {
			Destroy(this.gameObject);		
		}
	}
}
