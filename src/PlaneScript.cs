/*
 * Starts the plane's hoMove path one second after load. A player trigger contact reports the hit,
 * turns the plane into a falling solid body, and pushes it away from the goat for two seconds.
 * Five seconds after the hit, Reset puts the plane back at its starting position with zero
 * rotation and velocity, restores trigger and no-gravity mode, reopens hit detection and starts
 * the path again. canCheckForHit stays closed for those five seconds, so only one hit counts in
 * each cycle.
 */
using System.Collections;
using UnityEngine;

//Used to check if particular objects are hit by the Goat
public class PlaneScript : MonoBehaviour
{
	private bool isBeingHit;
	
	private bool canCheckForHit = true; //Only allow checking for collision once
	private bool isExploding;
	private Vector3 explosionPosition;
	private Vector3 startingPosition;
	private float force;
	
	private void Start() 
	{
		// Saved once here so that Reset can return the plane to its first position.
		startingPosition = transform.position;
		
		StartCoroutine(StartPlane(1f));
	}
	
	private void FixedUpdate()
	{
		if(isExploding) //Add explosion force to child game object to avoid disabling mesh when parent game object is disabled
		{
			if(rigidbody)
			{
				rigidbody.AddExplosionForce(force, explosionPosition, 10);
			}
		}
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.CompareTag("Player") && canCheckForHit)
		{
			canCheckForHit = false;
			GoatController.SharedController().Hit(gameObject, false);
			isBeingHit = true;
			
			if(gameObject.GetComponent<hoMove>())
			{
 				gameObject.GetComponent<hoMove>().Stop();
				rigidbody.useGravity = true;
				collider.isTrigger = false;
			}
			
			// Centred on the player's position, so the plane is pushed away from the goat with
			// force 150 within radius 10.
			AddExplosionForce(other.transform.position);
			
			StartCoroutine(Reset());
		}
	}
	
	private IEnumerator StartPlane(float delay)
	{
		yield return new WaitForSeconds(delay);
		// If the plane is hit during the first second, the path is not started here; Reset starts
		// it later.
		if(!isBeingHit)
		{
			gameObject.GetComponent<hoMove>().StartMove();
		}
	}
	
	public void PlaySound() //Called from animation
	{
		if(gameObject.GetComponent<AudioSource>())
		{
			gameObject.GetComponent<AudioSource>().Play();
		}
	}
	
	private void AddExplosionForce(Vector3 pos)
	{
		force = 150;
		isExploding = true;
		explosionPosition = pos;
		
		StartCoroutine(ToggleExplosion());
	}
	
	private IEnumerator Reset()
	{
		yield return new WaitForSeconds(5f);
		// Zeroing velocity stops the plane from carrying its fall momentum back to its starting
		// position.
		rigidbody.velocity = Vector3.zero;
		transform.position = startingPosition;
		
		isBeingHit = false;
		canCheckForHit = true;
		isExploding = false;
		rigidbody.useGravity = false;
		collider.isTrigger = true;
		transform.eulerAngles = new Vector3(0, 0, 0);
		
		if(!isBeingHit)
		{
			gameObject.GetComponent<hoMove>().StartMove();
		}
	}
	
	private IEnumerator ToggleExplosion()
	{
		yield return new WaitForSeconds(2);
		isExploding = false;
	}
	
	private IEnumerator ToggleHit()
	{
		yield return new WaitForSeconds(1);
		canCheckForHit = true;
	}
}
