/*
 * Turns a dot into a booster: contact loads currentamount from poweramount. After that, each
 * physics step pushes the player with (powery, powerx) until the count runs out. The push ends
 * early if the player's body is kinematic. When disappeartime is above zero, pump hides the dot
 * and sets poweramount to 0 so it cannot fire again, then restores both after the delay. Otherwise
 * pump only plays a grow-and-shrink pulse.
 */
using UnityEngine;
using System.Collections;

public class Dot_jumpforce : MonoBehaviour {

	public GameObject player;
	
	public int powery;
	public int powerx = 300;
	public int poweramount = 20;
	int currentamount ;
	float scalex ;
	public float disappeartime ;
	// Use this for initialization
	void Start () {

	if(player == null){
		player = GameObject.Find("player");
	}
	
		// This limit stops pulses from stacking. Contact restarts pump every physics step, so
		// later calls only pulse while the scale is at most 1.1 times the starting size.
		scalex = transform.localScale.x * 1.1f;

	
	}
	
	void FixedUpdate () {
	
			if(Physics2D.OverlapCircle(transform.position, 0.6f, 1 << LayerMask.NameToLayer("Player"))){
				if(poweramount > 0){
					// Each step of contact resets the count, so the push keeps going for
					// poweramount steps after the player leaves.
					currentamount = poweramount;
					StartCoroutine(pump());
				}
			}
			if(currentamount > 0){
				if(player.rigidbody2D.isKinematic){
					currentamount = 0;
				}else{
					player.rigidbody2D.AddForce(new Vector2(powery, powerx), ForceMode2D.Force);
					currentamount --;
				}
			}

	}
	
	IEnumerator pump () {
		
		if(disappeartime > 0){
			
			int plocal = poweramount;
			Vector3 scale = transform.localScale;
			poweramount = 0;
			
				transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
				yield return new WaitForSeconds(0.04f);
				
				// This runs 11 times at a factor of 0.9, which leaves about 0.31 of 1.3 before the
				// scale is forced to zero.
				for(int i = 10; i >= 0; i --){
					yield return new WaitForSeconds(0.02f);
					transform.localScale = transform.localScale *0.9f;
				}
				
				transform.localScale = Vector3.zero;
				
				yield return new WaitForSeconds(disappeartime);
				poweramount = plocal;
				for(int i = 1; i <= 10; i ++){
					yield return new WaitForSeconds(0.03f);
					// Ten steps bring the dot back up from a tenth of its saved scale to its full
					// saved scale.
					transform.localScale = scale * i /10;
				}
				
		}else{
			if(transform.localScale.x <= scalex){
				for(int i = 1; i < 9; i++){
					transform.localScale += new Vector3(0.08f, 0.08f, 0);
					yield return new WaitForSeconds(0.012f);
				}
				
				for(int i = 1; i < 9; i++){
					transform.localScale -= new Vector3(0.08f, 0.08f, 0);
					yield return new WaitForSeconds(0.05f);
				}
			}
		}
	}
}
