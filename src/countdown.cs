/*
 * Counts down from "wait 18" to "wait 1" in this object's Text, one second per step, then destroys
 * the object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class countdown : MonoBehaviour 
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Countdown());
    }
    IEnumerator Countdown()
    { 
       for (int i = 0; i < 18; i++)
        {
            GetComponent<Text>().text = "wait " +(18- i);
            yield return new WaitForSeconds(1);    
        }
        // Runs after the final one-second wait, about 18 seconds after Start.
        Destroy(gameObject);
    }
}
