/*
 * Runs a boss fight in which a parent object with five child parts spins at a speed that ramps up
 * and down, while mainboss is pushed toward random destinations. The Periods coroutine turns all
 * parts red and deadly, sprays red dots, then marks one part green. Touching that green part
 * starts death, which costs a life and relocates the boss. At zero lives the boss shrinks, spawns
 * a portal away from the player and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class boss3 : MonoBehaviour
{
	public static boss3 Instance;
	public GameObject Reddot;
	public GameObject portal;
	public GameObject player;
	public GameObject mainboss;
	/// <summary>
	/// Each Periods run captures this id, so an older loop ends once a newer run has raised it.
	/// </summary>
	private int periodsid=0;
	public Vector3 destination;
	/// <summary>
	/// Start fills these from the children and FixedUpdate reads all five, so exactly five children
	/// are expected.
	/// </summary>
	private Transform[] bosses=new Transform[5];
	/// <summary>
	/// Per part: 0 is deadly, 1 is vulnerable (green), 2 is dying.
	/// </summary>
	private int[] dead= new int[5];
	private float rotatespeed=0;
	private float rotatespeedchange=0.01f;
	private bool rotatespeeddir=true;
	public int lives=3;
	// Use this for initialization
	void Start ()
	{
		Instance=this;
		for(int i=0;i<transform.childCount;i++)
		{
			bosses[i]=transform.GetChild(i);
		}
		Move();
		// Started by name so that StopCoroutine("Periods") can halt it.
		StartCoroutine("Periods");
	}
	void FixedUpdate()
	{
		for(int i=0;i<5;i++)
		{
			if(Physics2D.OverlapCircle(bosses[i].transform.position,1.1f,1 << LayerMask.NameToLayer("Player")))
			{
				if(dead[i]==1)
				{
					dead[i]=2;
					StopCoroutine("Periods");
					StartCoroutine(death(i));
				}
				else if(dead[i]==0 && lives!=0)
				{
					// Touching a deadly part while the boss is alive restores its lives to three.
					lives=3;
				}

			}
		}
		if(lives!=0)
		{
			if(rotatespeeddir)
			{
				rotatespeed+=rotatespeedchange;
				// Spin speed climbs to 3.5 degrees per physics step, then falls to 0, with a new
				// random step size at each turn.
				if(rotatespeed>3.5f)
				{
					rotatespeedchange=Random.Range(0.005f,0.05f);
					rotatespeeddir=false;
				}
			}
			else
			{
				rotatespeed-=rotatespeedchange;
				if(rotatespeed<0)
				{
					rotatespeedchange=Random.Range(0.005f,0.05f);
					rotatespeeddir=true;
				}
			}
			transform.Rotate(0,0,rotatespeed);
		}
		if(0.5f>Vector2.Distance(destination,mainboss.transform.position))
		{
			Move();
		}
	}

	void Move()
	{
		// Zeroing velocity first makes each leg start from rest.
		mainboss.rigidbody2D.velocity=new Vector2(0,0);
		destination=new Vector3(Random.Range(-3.5f,9f),Random.Range(5.5f,23f));
		Vector3 heading=destination-mainboss.transform.position;
		Vector3 direction=heading.normalized;
		mainboss.rigidbody2D.AddForce(direction*25);
	}
	IEnumerator Periods()
	{
		periodsid++;
		int periodsidlocal=periodsid;
		while(periodsid==periodsidlocal)
		{
			// The upper bound is re-rolled on every check and excludes 5, so 2 to 4 volleys are
			// fired.
			for(int i=0;i<Random.Range(2,5);i++)
			{
				yield return new WaitForSeconds(5f);
				for(int ii=0;ii<5;ii++)
				{
					dead[ii]=0;
					bosses[ii].GetComponent<SpriteRenderer>().color=new Color(1, 0, 0, 1);
					bosses[ii].gameObject.layer=LayerMask.NameToLayer("Deadly");
				}
				for(int ii=0;ii<2;ii++)
				{
					for(int iii=0;iii<3;iii++)
					{
						int iiirandom=Random.Range(0,5);
						GameObject dot=Instantiate(Reddot)as GameObject;
						dot.transform.position=bosses[iiirandom].transform.position;
						dot.rigidbody2D.mass=Random.Range(0.1f,0.4f);
						dot.rigidbody2D.AddForce(new Vector2(Random.Range(-16f,16f),Random.Range(-3f,-20)));
					}
					yield return new WaitForSeconds(Random.Range(0.01f,0.18f));
				}
			}
			yield return new WaitForSeconds(1f);
			int irandom=Random.Range(0,5);
			bosses[irandom].GetComponent<SpriteRenderer>().color=new Color(0f,1f,0f,0.7F);
			bosses[irandom].gameObject.layer=LayerMask.NameToLayer("UI");
			// Only a part marked 1 reacts to the player in FixedUpdate.
			dead[irandom]=1;
			yield return new WaitForSeconds(6.5f);
		}
	}
	IEnumerator death(int id)
	{
		lives--;
		if(lives==0)
		{
			for(int i=10;i>0;i--)
			{
				transform.localScale-=new Vector3(0.06f,0.06f,0.06f);
				yield return new WaitForSeconds(0.05f);
			}
			Vector3 pos=transform.position;
			// Up to 99 tries for a spot over 6 units from the player; if all fail, the last try is
			// used.
			for(int ii=1;ii<100;ii++)
			{
				pos=new Vector3(Random.Range(-5f,10.5f),Random.Range(6.5f,25));
				if(Vector3.Distance(pos,player.transform.position)>6)
				{break;}
			}
			GameObject portallocal=Instantiate(portal)as GameObject;
			portallocal.name="Portal1";
			portallocal.transform.position=pos;
			for(int i=1;i<15;i++)
			{
				// At i=14 the portal reaches 1.4 by 1.75 by 1.4.
				portallocal.transform.localScale=new Vector3(i/10f,i/8f,i/10f);
				yield return new WaitForSeconds(0.08f);
			}
			Destroy(gameObject);
		}
		else
		{
			for(int i=10;i>0;i--)
			{
				bosses[id].transform.localScale-=new Vector3(0.2f,0.2f,0.1f);
				yield return new WaitForSeconds(0.05f);
			}
			bosses[id].GetComponent<SpriteRenderer>().color=new Color(1, 0, 0, 1);
			Vector3 pos=transform.position;
			for(int i=1;i<100;i++)
			{
				pos=new Vector3(Random.Range(-3.5f,9f),Random.Range(5.5f,23f));
				if(Vector3.Distance(pos,player.transform.position)>6)
				{break;}
			}
			mainboss.transform.position=pos;
			Move();
			bosses[id].gameObject.layer=LayerMask.NameToLayer("Deadly");
			bosses[id].transform.localScale=new Vector3(2f,2f,1);
			bosses[id].GetComponent<SpriteRenderer>().color=new Color(1, 0, 0, 1);
			// The new Periods run raises periodsid, so no earlier loop keeps running alongside it.
			StartCoroutine("Periods");
			dead[id]=0;
		}

	}

}
