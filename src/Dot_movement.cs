/*
 * Moves a rigidbody back and forth between its start position and that position plus
 * Destinationpos. Move zeroes the velocity and applies Destinationpos, or its negation, as a
 * force. FixedUpdate calls Move again when the body comes within 0.4 units of the point it is
 * heading for.
 */
using UnityEngine;


public class Dot_movement : MonoBehaviour {

bool returning ;

public Vector2 Destinationpos = new Vector2(0, 0);

Vector2 Startpos = new Vector2(0, 0);
Vector2 StartposReal = new Vector2 (0,0);
Vector2 DestinationposReal = new Vector2(0, 0);
	

	void Awake () {
	
		Startpos = new Vector2(Destinationpos.x * -1, Destinationpos.y * -1);
		StartposReal = new Vector2 (transform.position.x, transform.position.y);
		DestinationposReal = new Vector2(transform.position.x + Destinationpos.x, transform.position.y + Destinationpos.y);
		// The first Move sees returning as false, so it sets it to true and pushes toward the
		// destination. While returning is true, FixedUpdate watches DestinationposReal.
		Move();
	
	}
	
	void FixedUpdate () {
	
	
	
		if(returning){
			
			if(0.4f > Vector2.Distance(DestinationposReal, transform.position)){
				Move();	
			}
		}else{
			
			if(0.4f > Vector2.Distance(StartposReal, transform.position)){
				Move();	
			}
		}

	}

	void Move () {
	
		// Clearing the velocity makes each leg start from rest, so each push of the same force
		// gives a similar motion.
		rigidbody2D.velocity = new Vector2(0, 0);
		if(returning){
			returning = false;
		rigidbody2D.AddForce(Startpos, ForceMode2D.Force);
		}else{
			returning = true;
		rigidbody2D.AddForce(Destinationpos, ForceMode2D.Force);
		}

	}

}
