/*
 * Runs the game's menu and settings. Awake reads the saved level, highest level, lives and sound
 * choice from PlayerPrefs, tints the scene light and unlocks the level buttons. Update maps the
 * Escape key to a three-way choice: quit, close the menu or show the quit dialog. The Menu key
 * toggles the menu. Loadmenu scales and spins the menu in or out, and pauses time while the menu
 * is open. The other public methods are button handlers that play a click sound, save settings,
 * hand level loading to Fader or forward control settings to Playermovement.Instance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Gamegui : MonoBehaviour {

public static Gamegui SP;

public int Lives = 10;
public GameObject ui ;
public GameObject menu;
public GameObject senslider;
public GameObject control;
public GameObject Soundcontrol;
public AudioClip soundbuttonlevel;
public AudioClip soundbutton;
public int lvl = 1;
bool menuloaded = true;
public bool soundon = true;

public GameObject Sens;

public int Highestlvl = 1;

public GameObject Self;


public AudioClip jumpsound;
public AudioClip winsound;
public GameObject QuitUI;

public GameObject completedall;

public GameObject touchcontrolmark;
public GameObject speedbar;


	void Awake() {

		SP = this;
		menu.SetActive(false);
		
		
		lvl = PlayerPrefs.GetInt("lvl");
		if(lvl < 1){
			lvl = 1;
		}
		
		Highestlvl = PlayerPrefs.GetInt("Highestlevel");
		if(Highestlvl < 1){
		Highestlvl = 1;
		}else{
			for(int i = 0; i < transform.childCount; i++){
				
				if(transform.GetChild(i).name == "Menu"){
					Transform t = transform.GetChild(i);
					if(Application.loadedLevel == 0){
						GameObject.Find("Directional light").GetComponent<Light>().color = new Color(0.5f, 0.5f, 0.5f);
					}else{
						// The light takes 60% of the colour of the Menu child at index lvl.
						Color col = t.GetChild(lvl).GetComponent<Image>().color;
						GameObject.Find("Directional light").GetComponent<Light>().color = new Color(col.r * 0.6f, col.g * 0.6f, col.b * 0.6f);
					}
					for(int a = 0; a < t.transform.childCount; a ++ ){
						// Buttons named "Lvl" plus a number are enabled up to one level beyond the
						// highest reached. For example, Highestlvl 4 unlocks Lvl1 through Lvl5.
						if(t.transform.GetChild(a).name.Length > 3 && t.transform.GetChild(a).name.Remove(3) == "Lvl" && int.Parse(t.transform.GetChild(a).name.Remove(0, 3)) <= Highestlvl + 1){
							t.transform.GetChild(a).GetComponent<Button>().interactable = true;
						}
					}
				}
			}
		}
		
		if(17 < Highestlvl){
			completedall.SetActive(true);
		}


	menu.transform.localScale = new Vector3(0, 0, 1);
	menu.transform.localRotation = Quaternion.Euler(0, 0, 180);

		Lives = PlayerPrefs.GetInt("Lives");
		if(Lives < 1){
			Lives = 10;
			PlayerPrefs.SetInt("Lives", 10);

		}
		
		// A saved value of 1 means sound was muted, which matches what Loadsound writes.
		if(PlayerPrefs.GetInt("sound") == 1){
			Soundcontrol.GetComponent<Toggle>().isOn = true;
		}

		menu.transform.localRotation = Quaternion.Euler(0, 0, 180);


		Self = gameObject;
	}

	void Update () {
	
	if(Input.GetKeyDown(KeyCode.Escape) ){

	if(QuitUI.activeSelf){
		audio.PlayOneShot(soundbutton,0.7f);
				Application.Quit();
			}else if(menu.activeSelf){
				StartCoroutine(Loadmenu());
			}else{
				audio.PlayOneShot(soundbutton,0.7f);
				// Moving the dialog to the last sibling makes it draw on top of the other UI.
				QuitUI.transform.SetAsLastSibling();
				QuitUI.SetActive(true);
			}
	
		}else if(Input.GetKeyDown(KeyCode.Menu) ){
			StartCoroutine(Loadmenu());
		}
	}

	public void Quitbutton () {
		audio.PlayOneShot(soundbutton,0.7f);
		 Application.Quit();
		
	}
	
	public void QuitUIbutton () {
		audio.PlayOneShot(soundbutton,0.7f);
		if(QuitUI.activeSelf){
			QuitUI.SetActive(false);
		}else{
			QuitUI.transform.SetAsLastSibling();
			QuitUI.SetActive(true);
		}
	}
	public void Quitcancelbutton () {
		audio.PlayOneShot(soundbutton,0.7f);
	QuitUI.SetActive(false);
	}
	
	public void Loadlevel (int level) {
	
	
		menu.SetActive(false);
		audio.PlayOneShot(soundbuttonlevel, 1);

	
	// The button's level number is one higher than the scene index. Button 3 saves and loads scene
	// 2.
	PlayerPrefs.SetInt("lvl", level - 1);
	
	Fader.SP.EndScene(level - 1);

	
	}
	
	public void Loadmenudummy () {
	
		StartCoroutine(Loadmenu());
	
	}
	
	public	IEnumerator Loadmenu () {
	
		// menuloaded stays false while an animation runs, so extra calls during that time do
		// nothing.
		if(menuloaded){
			audio.PlayOneShot(soundbutton,0.7f);
	
			menuloaded = false;
	
			if(menu.activeSelf){
				
				// Time has to be unpaused before the closing animation, because WaitForSeconds
				// counts scaled time and would never finish with timeScale at 0.
				Time.timeScale = 1;
				
				// Seventeen steps of 0.05 scale and 360/34 degrees grow the menu from 0 to 0.85
				// and turn it 180 degrees, from its stored 180 back to upright.
				for(int i = 0; i < 17; i++){
					menu.transform.localScale -= new Vector3(0.05f, 0.05f, 0);
					menu.transform.Rotate(0, 0, -360/34f);
					yield return new WaitForSeconds(0.012f);
				}
				menu.transform.localScale = new Vector3(0, 0, 1);
				
				menu.transform.localRotation = Quaternion.Euler(0, 0, 180);
					
				
				menu.SetActive(false);
			}else{
				 

				menu.SetActive(true);

				for(int i = 0; i < 17; i++){
					menu.transform.localScale += new Vector3(0.05f, 0.05f, 0);
					menu.transform.Rotate(0, 0, 360/34f);
					yield return new WaitForSeconds(0.012f);
				}
					
					Time.timeScale = 0;
			}
			menuloaded = true;
		}
	}
	
	public void Loadsound () {
		if(soundon){
			soundon = false;
			PlayerPrefs.SetInt("sound", 1);
			AudioListener.volume = 0;
		}else{
			soundon = true;
			PlayerPrefs.SetInt("sound", 0);
			AudioListener.volume = 1;
			audio.PlayOneShot(soundbutton,0.7f);
		}
	}
	
	public void Sensstart(){

		// Self is set at the end of Awake, so the click only plays once Awake has run.
		if(Self != null){
			audio.PlayOneShot(soundbuttonlevel, 0.05f);
		}
		
				Playermovement.Instance.Sensivity(Sens.GetComponent<Slider>().value);
	}
	
	
public void Rotateset () {
	if(Self != null){
			audio.PlayOneShot(soundbuttonlevel, 0.05f);
		}
		Playermovement.Instance.Controller();
	
	}
}
