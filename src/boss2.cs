/*
 * Runs a boss made of three child parts that spin with this object while mainboss drifts toward
 * random points. Periods loops: after 5 s waits all parts turn red on the Deadly layer and throw
 * red dots, then one random part turns green on the UI layer and can be touched for 6.5 s.
 * Touching that part starts death, which costs a life; at zero the boss shrinks and places a
 * portal named Portal1 away from the player, the target Playermovement moves toward.
 */
using UnityEngine;
using System.Collections;

public class boss2 : MonoBehaviour {

    public static boss2 Instance;

    /// <summary>
    /// Per part: 0 harmful, 1 can be hit, 2 being destroyed.
    /// </summary>
    int[] dead = new int[3];

    public GameObject Reddot;
    public GameObject portal;
    public GameObject player;
    public GameObject mainboss;

    public int lives = 3;

    /// <summary>
    /// Filled from the children in Start; FixedUpdate reads three entries, so exactly three
    /// children are needed.
    /// </summary>
    Transform[] bosses = new Transform[3];
	
	/// <summary>
	/// Each Periods run takes a new id and loops only while it is still the latest.
	/// </summary>
	int periodsid = 0;
	public Vector3 destination;

	void Start ()
    {
        Instance = this;
        for(int i=0; i<this.transform.childCount; i++)
        {
            bosses[i] = this.transform.GetChild(i);
        }
        Move();
		StartCoroutine("Periods");
	}
    void FixedUpdate()
    {
        for (int i = 0; i < 3; i++)
        {
            if (Physics2D.OverlapCircle(bosses[i].transform.position, 1.1f, 1 << LayerMask.NameToLayer("Player")))
            {
                Debug.Log("pff");
                if (dead[i] == 1)
                {
                    dead[i] = 2;
					// Periods is started by name, so the string overload stops it at once;
					// death starts a new one.
					StopCoroutine("Periods");
                    StartCoroutine(death(i));
                }
                else if (dead[i] == 0 && lives != 0)
                {
                    // Touching a harmful part while the boss is alive refills its lives to 3.
                    lives = 3;
                }
            }
        }
		if (lives!=0) {
			transform.Rotate(0f, 0f, 2f);
		}
		
		// A new target is chosen once mainboss comes within 0.5 units of the old one.
		if (0.5f>Vector2.Distance(destination,mainboss.transform.position))
        {
			Move();
        }
		
    }
	/// <summary>
	/// Gives one force of 25 toward a random point with x from -5 to 10 and y from 2.5 to 8.5;
	/// there is no steering after that, and FixedUpdate only checks whether it arrived.
	/// </summary>
	void Move()
    {
		mainboss.rigidbody2D.velocity = new Vector2(0,0);
		destination = new Vector3(UnityEngine.Random.Range(-5f,10f),UnityEngine.Random.Range(2.5f,8.5f),0);
		Vector3 direction=(destination-mainboss.transform.position).normalized;
		mainboss.rigidbody2D.AddForce(direction*25);
    }
	
	IEnumerator Periods()
	{
		periodsid++;
		int periodsidlocal = periodsid;
		while (periodsid == periodsidlocal)
		{
			// The int overload returns 2 to 4, and it is drawn again on every check of the loop.
			for (int i = 0; i < UnityEngine.Random.Range(2,5); i++)
			{
				yield return new WaitForSeconds(5f);
				for (int ii = 0; ii < 3; ii++)
				{
					dead[ii] = 0;
					bosses[ii].GetComponent<SpriteRenderer>().color = new Color(1f, 0f, 0f, 1f);
					bosses[ii].gameObject.layer = LayerMask.NameToLayer("Deadly");
				}
				// Two dots per attack, each from a random part with random mass and push.
				for (int ii = 0; ii < 2; ii++)
				{
					for (int iii = 0; iii < 1; iii++)
					{
						int iiirandom = UnityEngine.Random.Range(0, 3);
						GameObject dot = (GameObject)Instantiate(Reddot);
						dot.transform.position = bosses[iiirandom].transform.position;
						dot.rigidbody2D.mass = UnityEngine.Random.Range(0.03f,0.06f);
						dot.rigidbody2D.AddForce(new Vector2(UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(-100, 100)));
					}
					yield return new WaitForSeconds(UnityEngine.Random.Range(0.01f, 0.18f));
				}
			}
			yield return new WaitForSeconds(1f);
			int irandom = UnityEngine.Random.Range(0, 3);
			bosses[irandom].GetComponent<SpriteRenderer>().color = new Color(0f, 1f, 0f, 0.7f);
			bosses[irandom].gameObject.layer = LayerMask.NameToLayer("UI");
			dead[irandom] = 1;
			yield return new WaitForSeconds(6.5f);
		}
	}
    IEnumerator death(int id)
    {
        lives--;
        if (lives == 0)
        {
            for (int i = 10; i > 0; i--)
            {
                transform.localScale -= new Vector3(0.06f, 0.06f, 0.06f);
                yield return new WaitForSeconds(0.05f);
            }
            Vector3 pos = transform.position;
            // Makes up to 99 tries for a point more than 6 units from the player; if none is
            // found, the last sample is used.
            for (int i = 1; i < 100; i++)
            {
				pos = new Vector3(UnityEngine.Random.Range(-5f, 9.5f), UnityEngine.Random.Range(7f, 10.2f), 0);
                if (Vector3.Distance(pos, player.transform.position)>6)
                {
                    break;
                }
            }
            GameObject portallocal = (GameObject)Instantiate(portal);
            portallocal.name = "Portal1";
            portallocal.transform.position = pos;
            // The portal grows over 14 steps of 0.08 s before the boss object is destroyed.
            for (int i = 1; i < 15; i++)
            {
                portallocal.transform.localScale = new Vector3(i / 10f, i / 8f, i / 10f);
                yield return new WaitForSeconds(0.08f);
            }
            Destroy(this.gameObject);
        }
        else
        {
            // A lost life shrinks only the hit part, then moves mainboss to a point away from the
            // player and rebuilds the part at scale 2.
            for (int i = 10; i > 0; i--)
            {
                bosses[id].transform.localScale -= new Vector3(0.2f, 0.2f, 0.1f);
                yield return new WaitForSeconds(0.05f);
            }
            bosses[id].GetComponent<SpriteRenderer>().color = new Color(1f, 0f, 0f, 1f);
            Vector3 pos = transform.position;
            for (int i = 1; i < 100; i++)
            {
				pos = new Vector3(UnityEngine.Random.Range(-5f, 10f),UnityEngine.Random.Range(2.5f,10.5f),0);
				if (Vector3.Distance(pos, player.transform.position)>6)
                {
                    break;
                }
            }
			mainboss.transform.position = pos;
			Move();
            bosses[id].gameObject.layer = LayerMask.NameToLayer("Deadly");
            bosses[id].transform.localScale = new Vector3(2f, 2f, 1f);
            bosses[id].GetComponent<SpriteRenderer>().color = new Color(1f, 0f, 0f, 1f);
			// Restarting Periods gives a new id, and dead resets so the part can be hit again.
			StartCoroutine("Periods");
            dead[id] = 0; 
        }
    }
}
