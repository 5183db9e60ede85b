/*
 * Turns this object's sprite opaque white as a hint if the player's position three seconds in is
 * unchanged eight seconds later.
 */
using UnityEngine;
using System.Collections;

public class FirstLevelHelper : MonoBehaviour {
	public GameObject player;
	private Vector3 posstart;
	void Start () 
	{
		StartCoroutine (hint ());
	}
	IEnumerator hint()
	{
		yield return new WaitForSeconds (3f);
		posstart=player.transform.position;
		yield return new WaitForSeconds (8f);
		if(posstart==player.transform.position)
		{
			GetComponent<SpriteRenderer>().color=new Color(1, 1, 1, 1);
		}
	}
}
