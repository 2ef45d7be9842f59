/*
 * Pans the object with the arrow keys at camera_velocity units per second, keeping its position in
 * fields read once in Start and writing them back while a key is held.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour {

	private float posX;
	private float posZ;
	private float posY;
	private int camera_velocity=10;
	// Use this for initialization
	void Start () {

		posX = transform.position.x;
		posY = transform.position.y;
		posZ = transform.position.z;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Left and Right move x and z in opposite directions, a diagonal pan; at 10 units per
		// second, 0.5 s of Left changes x by -5 and z by +5.
		if (Input.GetKey (KeyCode.LeftArrow)) {
			posX-=camera_velocity*Time.deltaTime;
			posZ+=camera_velocity*Time.deltaTime;
			transform.position = new Vector3 (posX,posY,posZ);
		}
		if (Input.GetKey (KeyCode.RightArrow)) {
			posX+=camera_velocity*Time.deltaTime;
			posZ-=camera_velocity*Time.deltaTime;
			transform.position = new Vector3 (posX,posY,posZ);
		}
		if (Input.GetKey (KeyCode.UpArrow)) {
			posY+=camera_velocity*Time.deltaTime;
			transform.position = new Vector3 (posX,posY,posZ);
		}
		if (Input.GetKey (KeyCode.DownArrow)) {
			posY-=camera_velocity*Time.deltaTime;
			transform.position = new Vector3 (posX,posY,posZ);
		}
	}
}
