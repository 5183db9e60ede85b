/*
 * Works like a round-robin spawner, except each spawned object gets its own random force inside
 * the rectangle from Directionmin to Directionmax. Directions is kept parallel to spawned, so the
 * force at index j pushes the object at index j every physics step. killtime seconds after an
 * object's delay, both its entries are removed and it is destroyed.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Spawner18 : MonoBehaviour {

    public List<GameObject> spawneobjects;
    public List<Vector2> Directions;
    public List<float> delay;
    public Vector2 Directionmin = new Vector2(-1f, 1f);
    public Vector2 Directionmax = new Vector2(1f, 1f);
    public float killtime = 10;
    public float mass = 0.1f;

    List<GameObject> spawned = new List<GameObject>();


    void Start()
    {
        StartCoroutine(spawn());
    }

    IEnumerator spawn()
    {
        for (int i = 0; i >= 0; i++)
        {
            spawned.Add((GameObject)Instantiate(spawneobjects[i % spawneobjects.Count]));
            // Picks x and y separately; the defaults give x from -1 to 1 and y of exactly 1.
            Directions.Add(new Vector2(UnityEngine.Random.Range(Directionmin.x, Directionmax.x), UnityEngine.Random.Range(Directionmin.y, Directionmax.y)));
            spawned[spawned.Count - 1].transform.localPosition = transform.position;
            spawned[spawned.Count - 1].rigidbody2D.mass = mass;
            yield return new WaitForSeconds(delay[i % delay.Count]);
            StartCoroutine(killer(spawned[spawned.Count - 1], Directions[Directions.Count-1]));
        }
    }

    void FixedUpdate()
    {
        for(int j=0; j<spawned.Count; j++)
        {
            spawned[j].rigidbody2D.AddForce(Directions[j]);
        }
    }
	
	IEnumerator killer(GameObject obje, Vector2 dir)
    {
        yield return new WaitForSeconds(killtime);
        spawned.Remove(obje);
        // Remove deletes the first Vector2 equal to dir, found by value.
        Directions.Remove(dir);
        DestroyImmediate(obje);
    }
}
