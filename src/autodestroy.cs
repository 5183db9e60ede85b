/*
 * Destroys its own GameObject time seconds after Start.
 */
using UnityEngine;
using System.Collections;

public class autodestroy : MonoBehaviour {
	
	public float time = 7;
	
	void Start () {
		StartCoroutine(kill());
	}
	  IEnumerator kill () {
		yield return new WaitForSeconds(time);
		DestroyImmediate(gameObject);
  }
}
