/*
 * Gives one extra life that is never offered again. When the player touches it, Lives goes up and
 * is saved, and the "lifeplus" flag is set so that Awake destroys the pickup on any later load.
 * onlineL stops a second pickup during the shrink.
 */
using UnityEngine;
using System.Collections;

public class Lifeplus : MonoBehaviour {

	bool onlineL = true;
	
	void Awake() {
	
		if(PlayerPrefs.GetInt("lifeplus") == 1){
			Destroy(gameObject);
		}
	}
	void FixedUpdate () {
	
		if(onlineL){
			if(Physics2D.OverlapCircle(transform.position, 0.6f, 1 << LayerMask.NameToLayer("Player"))){
				Gamegui.SP.Lives ++;
				PlayerPrefs.SetInt("Lives", Gamegui.SP.Lives);
				onlineL = false;
				PlayerPrefs.SetInt("lifeplus", 1);
				
				StartCoroutine(death());
				}
		}
	}
	
	IEnumerator death () {
		
		
		for(int i = 0; i < 10; i ++){
			// Ten steps of -0.1 take one unit off the scale before the pickup is destroyed.
			transform.localScale += new Vector3(-0.1f, -0.1f, 0);
			yield return new WaitForSeconds(0.04f);
		}
		Debug.Log(Gamegui.SP.Lives);
		
		Destroy(gameObject);
		
	
	
	
	}
}
