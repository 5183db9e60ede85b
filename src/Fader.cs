using UnityEngine;
using UnityEngine.UI;

public class Fader : MonoBehaviour {

	public static Fader SP;
	public float fadeSpeed = 0.7f;          // Speed that the screen fades to and from black.
	private bool sceneStarting = true;      // Whether or not the scene is still fading in.
	/// <summary>
	/// -1 means no scene change is pending. While it stays -1, Update fades in; once EndScene sets
	/// a level, Update fades to black and then loads that level.
	/// </summary>
	private int level = -1;
	void Awake (){
		SP = this;
		// Set the texture so that it is the the size of the screen and covers it.
		GetComponent<GUITexture>().pixelInset = new Rect(0f, 0f, Screen.width, Screen.height);
	}
	
	void Update (){
		if(sceneStarting){
			if(level == -1){
				StartScene();
			}else{
				FadeToBlack();
				// Loads at 65% alpha instead of waiting for full black, which the Lerp only
				// approaches.
				if(GetComponent<GUITexture>().color.a >= 0.65f){
					Application.LoadLevel(level);
				}
			}
		}
	}
	
	
	/// <summary>
	/// Lerp by fadeSpeed * deltaTime moves a fraction of the remaining gap each frame, so it never
	/// exactly reaches the target. That is why the 0.05 and 0.65 thresholds exist.
	/// </summary>
	void FadeToClear (){
		// Lerp the colour of the texture between itself and transparent.
		GetComponent<GUITexture>().color = Color.Lerp(GetComponent<GUITexture>().color, Color.clear, fadeSpeed * Time.deltaTime);
	}
	
	
	void FadeToBlack (){
		// Lerp the colour of the texture between itself and black.
		GetComponent<GUITexture>().color = Color.Lerp(GetComponent<GUITexture>().color, Color.black, fadeSpeed * Time.deltaTime);
	}
	
	
	void StartScene (){
		// Fade the texture to clear.
		FadeToClear();
		
		// If the texture is almost clear...
		if(GetComponent<GUITexture>().color.a <= 0.05f){
			// ... set the colour to clear and disable the GUITexture.
			GetComponent<GUITexture>().color = Color.clear;
			GetComponent<GUITexture>().enabled = false;
			
			// The scene is no longer starting.
			sceneStarting = false;
		}
	}
	
	public void EndScene (int lvl){
		// Make sure the texture is enabled.
		GetComponent<GUITexture>().enabled = true;
		
		// Unpause
		Time.timeScale = 1; 
		
		level = lvl;
		
		// Start fading towards black.
		sceneStarting = true;
		
	}
}
