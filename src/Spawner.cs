/*
 * Spawns prefabs in turn at this object's position, each after its own delay. Every physics step
 * each live object is pushed by Direction, and killtime seconds after its delay ends it is removed
 * from the list and destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Spawner : MonoBehaviour {

    public List<GameObject> spawneobjects;
    public List<float> delay;
    public Vector2 Direction = new Vector2(2f, 0f);
    public float killtime = 10;
    public float mass = 0.1f;

    List<GameObject> spawned = new List<GameObject>();


    void Start()
    {
        StartCoroutine(spawn());
    }

    IEnumerator spawn()
    {
        // Prefabs and delays cycle separately: with 3 prefabs and 2 delays, i = 4 spawns prefab 1
        // and waits delay 0.
        for (int i = 0; i >= 0; i++)
        {
            spawned.Add((GameObject)Instantiate(spawneobjects[i % spawneobjects.Count]));
            spawned[spawned.Count - 1].transform.localPosition = transform.position;
            spawned[spawned.Count - 1].rigidbody2D.mass = mass;
            yield return new WaitForSeconds(delay[i % delay.Count]);
            // The timer starts after the delay, so an object lives for its delay plus killtime.
            StartCoroutine(killer(spawned[spawned.Count - 1]));
        }
    }

    void FixedUpdate()
    {
        foreach(GameObject obje in spawned)
        {
            obje.rigidbody2D.AddForce(Direction);
        }
    }
	
	IEnumerator killer(GameObject obje)
    {
        yield return new WaitForSeconds(killtime);
        spawned.Remove(obje);
        DestroyImmediate(obje);
    }
}
