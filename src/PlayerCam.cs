/*
 * Keeps the camera on the player's x and y while keeping its own z. The player is found once by
 * its "Player" tag.
 */
using UnityEngine;

public class PlayerCam : MonoBehaviour {

	Transform Playertrans;
	void Awake(){
		Playertrans = GameObject.FindGameObjectWithTag("Player").transform;
	}
	/// <summary>
	/// LateUpdate runs after the player has moved this frame.
	/// </summary>
	void LateUpdate () {
		transform.position = new Vector3(Playertrans.position.x, Playertrans.position.y, transform.position.z);
	}
}
