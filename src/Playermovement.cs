/*
 * Moves the player in a 2D level. Each Update reads keyboard axes on desktop, or device tilt or a
 * touch position on mobile, slides the body sideways unless a Default-layer collider lies within
 * 0.5 units, and starts Jump when grounded. FixedUpdate spins the wisp by speedrotate; on overlap
 * with DeadlyLayer or a TransparentFX collider it clears alive and starts Death or Nextlvl, and
 * input stays off until Death sets alive again. Sensitivity, control mode, level and position are
 * kept in PlayerPrefs and restored on load, and Gamegui.SP fields supply the UI this code reads
 * and writes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Playermovement : MonoBehaviour {
	
	/// <summary>
	/// Static, so the value is shared by every instance; StartGame sets playing and GameOver sets
	/// gameover.
	/// </summary>
	public static GameState gameState = GameState.playing;
	public static Playermovement Instance;
	
	/// <summary>
	/// Taken from the scene position in Awake before any saved position is applied, so Death always
	/// respawns at the level's placed start.
	/// </summary>
	private Vector2 Startpos = new Vector2 (0f, 0f);
	public float movementSpeed = 15f;
	/// <summary>
	/// A mask of -1 has every bit set, so by default any layer counts as deadly.
	/// </summary>
	public LayerMask DeadlyLayer = -1;
	
	private bool alive = true;
	private bool isGrounded;
	
	/// <summary>
	/// Slider value divided by 10; it multiplies tilt, divides the touch offset and sizes the touch
	/// marker.
	/// </summary>
	public float sensH = 6.8f;
	/// <summary>
	/// Smoothing time for tilt: each frame moves curAc by Time.deltaTime/smooth of the gap, about
	/// 0.11 at 60 fps.
	/// </summary>
	private float smooth = 0.15f;
	
	/// <summary>
	/// Neutral tilt subtracted from raw acceleration; it stays zero until ResetAxes stores a
	/// reading.
	/// </summary>
	Vector3 zeroAc;
	Vector3 curAc;
	float GetAxisH;
	
	/// <summary>
	/// True means tilt steering, false means touch steering; saved as "control" 0 or 1.
	/// </summary>
	private bool accelcontrol = true;
	
	/// <summary>
	/// Keeps the last x of the first touch, so with no finger down the speed from that x continues.
	/// </summary>
	float touchcontrolx;
	float touchcontrolcenter;
	
	public Sprite controltouch;
    public Sprite controlrotate;
	
	public GameObject wisp;
	
	/// <summary>
	/// Signed sideways speed; speedrotate equals it unless movement is blocked, then 0, which stops
	/// the wisp spinning.
	/// </summary>
	public float speed;
	public float speedrotate;
	
	private Text text;
	private Image controlimage;
	
	void ResetAxes() {
		zeroAc = Input.acceleration;
		curAc = Vector3.zero;
	}
    /// <summary>
    /// Startpos is read before StartGame moves the body there, and the saved x and y are applied
    /// last so a resumed game overrides the start point. repeatsave then runs every 2 seconds after
    /// a 2 second delay.
    /// </summary>
    void Awake() {
	    Instance = this;
	    Startpos = new Vector2(transform.position.x, transform.position.y);
	    StartGame();
		InvokeRepeating("repeatsave",2,2);
		
		// A saved level that differs from the open scene makes the game load the saved one.
		if (PlayerPrefs.HasKey("lvl") && PlayerPrefs.GetInt("lvl") != Application.loadedLevel)
        {
			Application.LoadLevel(PlayerPrefs.GetInt("lvl"));
        }
		// Restores the position written by repeatsave.
		if (PlayerPrefs.HasKey("x"))
        {
        	transform.position = new Vector2(PlayerPrefs.GetFloat("x"),PlayerPrefs.GetFloat("y"));
        }
    }
	void Start () {
		text = Gamegui.SP.senslider.GetComponent<Text>();
		controlimage = Gamegui.SP.control.GetComponent<Image>();
		if (PlayerPrefs.HasKey("sens"))
        {
			sensH = PlayerPrefs.GetFloat("sens");
			Gamegui.SP.Sens.GetComponent<Slider>().value = PlayerPrefs.GetFloat("sens")*10;
		}
		// GetInt gives 0 for a missing key, so tilt control is the default.
		if (PlayerPrefs.GetInt("control") == 1)
        {
			accelcontrol = false;
			controlimage.sprite = controltouch;
			Senstouchupdate();
			Gamegui.SP.touchcontrolmark.SetActive(true);
        }
		wisp.GetComponent<Animator>().speed = 1;
	}
	void repeatsave()
    {
	    PlayerPrefs.SetFloat("x", transform.position.x);
	    PlayerPrefs.SetFloat("y", transform.position.y);
    }
    void StartGame()
    {
	    Time.timeScale = 1f;
	    transform.position = Startpos;
	    gameState = GameState.playing;
    }

    void GameOver()
    {
      Time.timeScale = 0f;
      gameState = GameState.gameover;
    }
	
	/// <summary>
	/// Takes the raw slider value: 68 gives sensH 6.8 and the label "Sensivity: 68". The stored
	/// value is sensH, which Start multiplies by 10 to set the slider back.
	/// </summary>
	public void Sensivity (float sens) {
		sensH = sens / 10;
		text.text="Sensivity: "+sens;
		PlayerPrefs.SetFloat("sens", sensH);
		if (!accelcontrol)
        {
        	Senstouchupdate();
		}
	}
	/// <summary>
	/// Places the touch marker's left edge at width/20*(20-sensH): with width 1000 and sensH 6.8
	/// that is 660, so the marker spans the right 340 pixels.
	/// </summary>
	void Senstouchupdate()
    {
		Gamegui.SP.touchcontrolmark.GetComponent<RectTransform>().offsetMin = new Vector2(Screen.width/20f*(20-sensH),0);
		// Neutral touch point sits midway in the marker. Example: width 1000, sensH 6.8 gives
		// 50*16.6 = 830.
		touchcontrolcenter = Screen.width/20f*(20-sensH/2);
	}
	/// <summary>
	/// Toggles between tilt and touch control, saves the choice, and swaps the icon; touch mode
	/// also resizes and shows the marker.
	/// </summary>
	public void Controller() {
		Gamegui.SP.Self.audio.PlayOneShot(Gamegui.SP.soundbutton,0.7f);
		if (accelcontrol)
        {
			PlayerPrefs.SetInt("control",1);
			accelcontrol = false;
			controlimage.sprite = controltouch;
			Senstouchupdate();
			Gamegui.SP.touchcontrolmark.SetActive(true);
        }
		else {
			PlayerPrefs.SetInt("control",0);
			accelcontrol = true;
			controlimage.sprite = controlrotate;
			Gamegui.SP.touchcontrolmark.SetActive(false);
		}
	}
	 void Update () {
		// Checks for ground within 0.5 units on the Default layer, the same layer the wall
		// raycasts test.
		isGrounded = Physics2D.OverlapCircle(transform.position,  0.5f,  1 << LayerMask.NameToLayer("Default"));
		if(alive && Gamegui.SP.menu.activeSelf==false)
		{
            // Desktop always uses keyboard axes, whatever accelcontrol holds.
            if(SystemInfo.deviceType==DeviceType.Desktop)
			{
				 if(Input.GetButtonDown("Jump") && isGrounded==true){
					StartCoroutine(Jump());
				}
				if (Input.GetButton ("Horizontal"))
			   	{ 
				    // Clears horizontal velocity while a key is held, so leftover push such as a
				    // wall jump does not add to the translation.
				    rigidbody2D.velocity = new Vector2 (0, rigidbody2D.velocity.y);
			   	}
			    speed = (Input.GetAxis("Horizontal")*movementSpeed);
				speedrotate = speed;
			    // When a wall is within 0.5 units in the direction of travel the body does not
			    // move; speed keeps its value, so the speed bar still shows the input.
			    if(speed>0 && !Physics2D.Raycast (transform.position, Vector2.right,0.5f, 1 << LayerMask.NameToLayer("Default")))
			   	{ 
				    transform.Translate (speed * Time.deltaTime,0,0);
			    }
				else if(speed<0 && !Physics2D.Raycast (transform.position, -Vector2.right,0.5f, 1 << LayerMask.NameToLayer("Default")))
                {
				    transform.Translate (speed * Time.deltaTime,0,0);
			   	}
                else
			    {
                   speedrotate = 0;
			    }
			}
			else if (accelcontrol) {
				// Eases curAc toward tilt minus the neutral reading instead of jumping to it,
				// which damps sensor jitter.
				curAc = Vector3.Lerp(curAc, Input.acceleration - zeroAc, Time.deltaTime / smooth);
				// Example: curAc.x 0.1 times 6.8 gives 0.68, so speed is 10.2 at movementSpeed 15;
				// at 0.2 the product 1.36 clamps to 1, giving 15.
				GetAxisH = Mathf.Clamp(curAc.x*sensH, -1f, 1f);
				speed = GetAxisH * movementSpeed;
				speedrotate = speed;
				// Speeds between -0.75 and 0.75 count as still, a dead zone of 0.05 axis at
				// movementSpeed 15.
				if (speed>0.75f && !Physics2D.Raycast (transform.position, Vector2.right,0.5f, 1 << LayerMask.NameToLayer("Default")))
			   	{ 
					rigidbody2D.velocity = new Vector2 (0, rigidbody2D.velocity.y);
					transform.Translate (speed * Time.deltaTime,0,0);
			    }
				else if(speed<-0.75f && !Physics2D.Raycast (transform.position, -Vector2.right,0.5f, 1 << LayerMask.NameToLayer("Default")))
                {
					rigidbody2D.velocity = new Vector2 (0, rigidbody2D.velocity.y);
					transform.Translate (speed * Time.deltaTime,0,0);
			   	}
                else
			    {
                   speedrotate = 0;
			    }
				// Jumps on a new touch unless it lands on a UI element that is selected.
				if (Input.touchCount>0 && isGrounded==true && Input.touches[0].phase == TouchPhase.Began)
                {
                    if (!IsPointerOverGameObject(Input.GetTouch(0).fingerId)) {
						StartCoroutine(Jump());
					}
				}
			}
			else {
				if (Input.touchCount > 0) {
					touchcontrolx = Input.GetTouch(0).position.x;
				}
				// Example with width 1000, sensH 6.8 and center 830: a touch at 1000 gives
				// 170*20/6.8 = 500, which is within the clamp, so 500/1000*15/0.48 = 15.6.
				speed = Mathf.Clamp((touchcontrolx-touchcontrolcenter)*20/(sensH),-Screen.width/2,Screen.width/2)/Screen.width*movementSpeed/0.48f;
				speedrotate = speed;
				if (speed>0.75f && !Physics2D.Raycast (transform.position, Vector2.right,0.5f, 1 << LayerMask.NameToLayer("Default")))
			   	{ 
					rigidbody2D.velocity = new Vector2 (0, rigidbody2D.velocity.y);
					transform.Translate (speed * Time.deltaTime,0,0);
			    }
				else if(speed<-0.75f && !Physics2D.Raycast (transform.position, -Vector2.right,0.5f, 1 << LayerMask.NameToLayer("Default")))
                {
					rigidbody2D.velocity = new Vector2 (0, rigidbody2D.velocity.y);
					transform.Translate (speed * Time.deltaTime,0,0);
			   	}
                else
			    {
                   speedrotate = 0;
			    }
				// In touch mode a jump fires when the finger lifts, not when it lands.
				if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended && isGrounded==true) {
					StartCoroutine(Jump());
				}
			}
			// The bar grows 12 pixels per speed unit, to the right for positive speed and to the
			// left otherwise; speed 15 gives 180.
			if (speed>0) {
				Gamegui.SP.speedbar.GetComponent<RectTransform>().offsetMax =new Vector2(12*speed,25);
				Gamegui.SP.speedbar.GetComponent<RectTransform>().offsetMin = new Vector2(0,-15);
			} else {
					Gamegui.SP.speedbar.GetComponent<RectTransform>().offsetMin =new Vector2(12*speed,-15);
				Gamegui.SP.speedbar.GetComponent<RectTransform>().offsetMax = new Vector2(0,25);
			}
		}
	}

	/// <summary>
	/// Pushes along the current gravity: with gravityScale 1 the force is upward, otherwise
	/// downward. A wall within 0.52 units gives a stronger push away from it (260 sideways, 610
	/// vertical) instead of the plain 330. The ball then stretches for five 0.02 s steps while its
	/// collider radius falls to 0.8^5, about 0.33 of its size, and the same steps reverse both.
	/// </summary>
	IEnumerator Jump(){
    Gamegui.SP.Self.audio.PlayOneShot(Gamegui.SP.jumpsound,1f);
	isGrounded = false;
    // Zeroing velocity first makes every jump start from rest, so the impulse gives the same
    // height each time.
    rigidbody2D.velocity = new Vector2(0,0);
	if (rigidbody2D.gravityScale==1) {
		if (Physics2D.Raycast (transform.position, Vector2.right,0.52f, 1 << LayerMask.NameToLayer("Default")))
		{	
			rigidbody2D.AddForce(new Vector2(-260,610));
		}
		else if (Physics2D.Raycast (transform.position, -Vector2.right,0.52f, 1 << LayerMask.NameToLayer("Default")))
		{
			rigidbody2D.AddForce(new Vector2(260,610));
		}
		else
		{
			rigidbody2D.AddForce(new Vector2(0,330));
		}
	} else {
	    if (Physics2D.Raycast (transform.position, Vector2.right,0.52f, 1 << LayerMask.NameToLayer("Default")))
		{	
			rigidbody2D.AddForce(new Vector2(-260,-610));
		}
		else if (Physics2D.Raycast (transform.position, -Vector2.right,0.52f, 1 << LayerMask.NameToLayer("Default")))
		{
			rigidbody2D.AddForce(new Vector2(260,-610));
		}
		else
		{
			rigidbody2D.AddForce(new Vector2(0,-330));
		}
	}
	CircleCollider2D Jcollider = GetComponent<CircleCollider2D>();
    for (int i = 0; i < 5; i++)
    {
        transform.localScale += new Vector3(0, 0.07f, 0);
        Jcollider.radius = Jcollider.radius * 0.8f;
        yield return new WaitForSeconds(0.02f);
    }
	for (int i = 0; i < 5; i++)
    {
        transform.localScale += new Vector3(0, -0.07f, 0);
        Jcollider.radius = Jcollider.radius / 0.8f;
        yield return new WaitForSeconds(0.02f);
    }
	}
	/// <summary>
	/// Freezes the body as kinematic, vibrates if sound is on, and fades the wisp to red over 15
	/// steps of 0.03 s; lerp reaches 1.005 and Color.Lerp clamps it. Gravity is then restored to 1
	/// even if it was inverted. On levels 6, 12 and 17 the boss's lives return to 3. The ball goes
	/// back to Startpos, alive is set, and after 0.2 s the colour and trail return.
	/// </summary>
	IEnumerator Death()
    {
		gameObject.GetComponentInChildren<TrailRenderer>().time = 0;
		float lerp = 0f;
		float grav = 1f;
		rigidbody2D.Sleep();
		rigidbody2D.gravityScale = 0;
		rigidbody2D.isKinematic = true;
		rigidbody2D.velocity = Vector3.zero;
		speed = 0;
        if (Gamegui.SP.soundon)
            Handheld.Vibrate();
        for (int i = 0; i < 15;i++)
        {
          yield return new WaitForSeconds(0.03f);
		  lerp+=0.067f;
		  wisp.renderer.material.color = Color.Lerp(Color.white, Color.red, lerp); 
        }
		rigidbody2D.WakeUp();
		rigidbody2D.gravityScale = grav;
		rigidbody2D.isKinematic = false;
		if (Gamegui.SP.lvl==6) {
			Boss.SP.lives = 3;
		} else if (Gamegui.SP.lvl==12) {
			boss2.Instance.lives = 3;
		} else if (Gamegui.SP.lvl == 17) {
			boss3.Instance.lives = 3;
		}
		transform.position = Startpos;
		alive = true;
		yield return new WaitForSeconds(0.2f);
		wisp.renderer.material.color = Color.white; 
		gameObject.GetComponentInChildren<TrailRenderer>().time = 0.45f;
	}
    /// <summary>
    /// The alive check stops the deadly and goal tests from starting their coroutines twice, and
    /// the second test sees alive already cleared by the first.
    /// </summary>
    void FixedUpdate()
    {
	wisp.transform.Rotate(0,0,speedrotate*-1.7f);
	if(Physics2D.OverlapCircle(transform.position, 0.25f, DeadlyLayer.value) && alive)
    {
        alive = false;
        StartCoroutine(Death());
    }
	if(Physics2D.OverlapCircle(transform.position, 0.6f, 1 << LayerMask.NameToLayer("TransparentFX")) && alive){
		alive = false;
		StartCoroutine(Nextlvl());
	}
	}
	/// <summary>
	/// Slides the ball onto Portal1 in 20 equal steps while the portal colour is scaled by 0.8 five
	/// times and 1.25 five times, a net factor of 1 per cycle. Level 17 records progress and opens
	/// the menu; any other level saves the next index, sets "lifeplus", records the highest level
	/// and asks Fader.SP to end the scene. alive is not set again here.
	/// </summary>
	IEnumerator Nextlvl () {
		Gamegui.SP.Self.audio.PlayOneShot(Gamegui.SP.winsound,0.6f);
        if (Gamegui.SP.soundon) Handheld.Vibrate();
        rigidbody2D.Sleep();
		rigidbody2D.gravityScale = 0;
		rigidbody2D.isKinematic = true;
		float lerp = 0f;
		// Needs an object named Portal1 in the scene; boss2 gives its spawned portal this name.
		GameObject portal = GameObject.Find("Portal1");
		Vector3 dist = (portal.transform.position - transform.position)/20;
		for (int i = 0; i < 20; i++)
        {
          yield return new WaitForSeconds(0.03f);
          lerp+=0.04f;
		  wisp.renderer.material.color = Color.Lerp(Color.white, Color.blue, lerp);
		  transform.Rotate(Vector3.left * 3.5f);
		  transform.position += dist;
          if (i%10<5) portal.GetComponent<SpriteRenderer>().color *= 0.8f;
          else portal.GetComponent<SpriteRenderer>().color *= 1.25f;
          
        }
		if (Application.loadedLevel == 17) {
			yield return new WaitForSeconds(0.03f);
			if (Application.loadedLevel+1 > Gamegui.SP.Highestlvl)
			{
				PlayerPrefs.SetInt("Highestlevel", Application.loadedLevel+1);
			}
			StartCoroutine(Gamegui.SP.Loadmenu());
			Gamegui.SP.completedall.SetActive(true);
		}
		else
		{
	    PlayerPrefs.SetInt("lvl", Application.loadedLevel+1);
		PlayerPrefs.SetInt("lifeplus", 1);
	   	if (Application.loadedLevel+1 > Gamegui.SP.Highestlvl)
        {
			PlayerPrefs.SetInt("Highestlevel", Application.loadedLevel+1);
        }
		Fader.SP.EndScene(Application.loadedLevel+1);
		for (int i = 0; i <7; i++)
        {
          yield return new WaitForSeconds(0.03f);
		  lerp+=0.067f;
		  wisp.renderer.material.color = Color.Lerp(Color.white, Color.blue, lerp); 
		  transform.Rotate(Vector3.left * 3.5f);
        }
		}
    }
	
    /// <summary>
    /// True only when the finger is over a UI element and the event system has a selected object.
    /// </summary>
    private bool IsPointerOverGameObject(int fingerId)
    {
    EventSystem eventSystem = EventSystem.current;
    return  (eventSystem.IsPointerOverGameObject(fingerId) && eventSystem.currentSelectedGameObject != null);
    }
}
