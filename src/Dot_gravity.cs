/*
 * Turns a dot into a gravity switch: when the player touches it, the player's velocity is zeroed
 * and the sign of their gravityScale flips. The player also gets a push of 100 toward the new
 * gravity direction. The pumpon flag blocks any retrigger until pump has pulsed the dot, faded its
 * alpha down, waited 3 seconds and faded it back.
 */
using UnityEngine;
using System.Collections;

public class Dot_gravity : MonoBehaviour {

	public GameObject player;
	bool pumpon;

	// Use this for initialization
	void Start () {

	if(player == null){
		player = GameObject.Find("player");
	}

	
	}
	
	void FixedUpdate () {
		
		if(pumpon == false){
			
			if(Physics2D.OverlapCircle(transform.position, 0.6f, 1 << LayerMask.NameToLayer("Player"))){
				pumpon = true;

				player.rigidbody2D.velocity = Vector3.zero;
				
				// Any positive scale becomes -1 and the player is pushed upward; zero or negative
				// scale becomes 1 and the player is pushed down.
				if(player.rigidbody2D.gravityScale > 0){
					player.rigidbody2D.gravityScale = -1;
					player.rigidbody2D.AddForce(new Vector2(0, 100), ForceMode2D.Force);
				}else{
					player.rigidbody2D.gravityScale = 1;
					player.rigidbody2D.AddForce(new Vector2(0, -100), ForceMode2D.Force);
				}
				
				StartCoroutine(pump());
			}
		}
	}
	
	IEnumerator pump () {
		
			for(int i = 1; i < 6; i++){
				transform.localScale += new Vector3(0.05f, 0.05f, 0);
				yield return new WaitForSeconds(0.02f);
			}
			
			for(int i = 1; i < 6; i++){
				transform.localScale -= new Vector3(0.05f, 0.05f, 0);
				yield return new WaitForSeconds(0.04f);
				// Five steps of 0.1 lower the alpha by 0.5. The loop after the 3 second wait adds
				// the same 0.5 back.
				GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, 0.1f);
			}
		
		yield return new WaitForSeconds(3f);
		
		
		for(int i = 1; i < 6; i++){
			yield return new WaitForSeconds(0.04f);
				GetComponent<SpriteRenderer>().color += new Color(0, 0, 0, 0.1f);
		}
		
			pumpon = false;
		
	}
}
