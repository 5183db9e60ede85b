/*
 * On Awake, copies the inspector value into Physics2D's global per-step translation speed cap.
 */
using UnityEngine;

public class levelsetting : MonoBehaviour {
	public float maxTranslationSpeed = 0.2f;
	void Awake () {
		Physics2D.maxTranslationSpeed = maxTranslationSpeed;
	}
}
