/*
 * Runs a boss that cycles between attack waves and a short vulnerable window. Periods fires bursts
 * of Reddot copies from the boss's position, then turns it green on the "UI" layer for 7 seconds
 * before restoring red on "Deadly". FixedUpdate checks for player contact and starts death only
 * during that window. The dead field holds the state: 0 means dangerous, 1 means vulnerable and 2
 * means being hit. death either respawns the boss elsewhere or, on the last life, spawns a portal
 * away from the player.
 */
using UnityEngine;
using System.Collections;

public class Boss : MonoBehaviour {

	public static Boss SP;
	
	public GameObject Reddot;
	int periodsid;
	public int lives = 3;
	public GameObject portal;
	
	int dead;
	
	public GameObject player;
	
	void Start () {
		SP = this;
		StartCoroutine("Periods");
	}
	
	void FixedUpdate () {
		// Touching the boss while dead is 0 puts lives back to 3. Setting dead to 2 first means
		// later overlaps in the same hit are ignored.
		if(Physics2D.OverlapCircle(transform.position, 1.6f, 1 << LayerMask.NameToLayer("Player"))){
			if(dead == 1){
				dead = 2;
				StopCoroutine("Periods");
				StartCoroutine(death());
			}else if(dead == 0){
				lives = 3;
			}
		}
	}
	
	IEnumerator Periods () {
		// This is a run token: each new Periods call bumps the counter, so any older copy still
		// running fails its while check and exits.
		periodsid ++;
		int periodsidlocal = periodsid;
		
		while(periodsid == periodsidlocal){
			// Random.Range with ints leaves out the top value, so each cycle fires 2 or 3 bursts
			// of 8, 9 and then 10 dots.
			for(int i = 0; i < Random.Range(2, 4); i++){
				 yield return new WaitForSeconds(3);
				for(int ii = 0; ii < 8 + i; ii++){
					GameObject dot = (GameObject) Instantiate(Reddot);
					dot.transform.position = transform.position;
					dot.rigidbody2D.mass = Random.Range(0.03f, 0.06f);
					dot.rigidbody2D.AddForce(new Vector2(Random.Range(-100, 100), Random.Range(-100, 100)), ForceMode2D.Force);
					
					yield return new WaitForSeconds(Random.Range(0.01f, 0.18f));
				} 
				yield return new WaitForSeconds(2);
			}
		
			GetComponent<SpriteRenderer>().color = new Color(0, 1, 0, 0.7f);
			gameObject.layer = LayerMask.NameToLayer("UI");
			dead = 1;
			yield return new WaitForSeconds(7);
			dead = 0;
			GetComponent<SpriteRenderer>().color = new Color(1, 0, 0, 1);
			gameObject.layer = LayerMask.NameToLayer("Deadly");

		}
		
	}
	
	IEnumerator death () {
		lives -= 1;
		if(lives == 0){
			// Ten shrink steps of 0.3 take 3 units off the scale, the same 3 that the respawn
			// branch sets back.
			for(int i = 10; i > 0; i--){
				transform.localScale -= new Vector3(0.3f, 0.3f, 0.3f);
				yield return new WaitForSeconds(0.05f);
			}
			
			Vector3 pos = transform.position;
			
			// It tries up to 99 random points for one more than 6 units from the player. If none
			// is found, the last sample is used anyway.
			for(int i = 1; i < 100; i++){
				pos = new Vector3(Random.Range(-5.0f, 9.5f), Random.Range(7f, 10.2f), 0);
				if(Vector3.Distance(pos, player.transform.position) > 6){
					break;
				}
			}
			
			GameObject portallocal =  (GameObject) Instantiate(portal);
			portallocal.name = "Portal1";
			portallocal.transform.position = pos;
			
			// The last step is i = 14, which leaves the portal at scale (1.4, 1.75, 1.4).
			for(int i = 1; i < 15; i++){
				portallocal.transform.localScale = new Vector3(i/10f, i/8f, i/10f);
				yield return new WaitForSeconds(0.08f);
			}
			
			Destroy(gameObject);
		}else{
			for(int i = 10; i > 0; i--){
				transform.localScale -= new Vector3(0.3f, 0.3f, 0.3f);
				yield return new WaitForSeconds(0.05f);
			}
			
			GetComponent<SpriteRenderer>().color = new Color(1, 0, 0, 1);
				Vector3 pos = transform.position;
			
				for(int i = 1; i < 100; i++){
					pos = new Vector3(Random.Range(-4.0f, 10.5f), Random.Range(5f, 11.2f), 0);
					if(Vector3.Distance(pos, player.transform.position) > 6){
						break;
					}
				}
				
			transform.position = pos;
			transform.localScale = new Vector3(3, 3, 1);
			
			gameObject.layer = LayerMask.NameToLayer("Deadly");
			GetComponent<SpriteRenderer>().color = new Color(1, 0, 0, 1);
			
			StartCoroutine("Periods");
			
			dead = 0;
	
		
		}
	}
}
