/*
 * Drives a train car that waits startTime seconds, then slides back and forth at 30 units per
 * second. End markers call Stop(1) to flip its direction. Touching the Player calls
 * GoatController.Hit and Stop(-1), which turns the car into a free physics body and, five seconds
 * later, spawns a fresh trainGroup and destroys this car. GameController.createNewTrain is shared
 * by all cars, so only one replacement group spawns when several cars finish their timers
 * together.
 */
using UnityEngine;
using System.Collections;

public class VehicleScript : MonoBehaviour {
	
	/// <summary>
	/// Delay in seconds before the car first moves.
	/// </summary>
	public int startTime;
	private bool shouldStop = true;
	private bool isBeingHit = false;
	private bool canCheckForHit = true;
	/// <summary>
	/// Odd values move the car right and even values move it left; each marker hit adds 1.
	/// </summary>
	private int destination;
	private Vector3 startPos;
	private Vector3 startRotation;
	private bool canCheckForEnd;
	private bool createNewOne;
	
	// Use this for initialization
	void Start ()
	{
		createNewOne = false;
		canCheckForEnd = true;
		destination = 1;
		startPos = transform.position;
		startRotation = transform.eulerAngles;
		
		StartCoroutine(MoveTrain(startTime));
	}
	
	
	void FixedUpdate ()
	{
		if (shouldStop == false)
		{
			// For example, destination 1 moves along local right, and after one marker it is 2 and
			// moves left; velocity is set on every physics step.
			if (destination % 2 != 0)
			{
				rigidbody.velocity = transform.TransformDirection(Vector3.right) * 30;
			}
			else
			{
				rigidbody.velocity = transform.TransformDirection(Vector3.left) * 30;
			}
		}
	}
	
	IEnumerator MoveTrain (float delay)
	{
		yield return new WaitForSeconds(delay);
		
		// A car hit during its start delay never starts moving.
		if (isBeingHit == false)
		{
			// Trigger collider, no gravity, frozen rotation and frozen world x/y position leave
			// FixedUpdate's velocity as the only thing moving the car.
			collider.isTrigger = true;
			rigidbody.useGravity = false;
			
			// Disable physics on train car when moving it
			rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY;
			shouldStop = false;
			
			if (gameObject.GetComponent<AudioSource>())
			{
				gameObject.GetComponent<AudioSource>().Play();
			}
			
			// Markers are ignored for one second so that the marker the car starts beside does not
			// flip it at once.
			canCheckForEnd = false;
			StartCoroutine(ToggleCheckForEnd());
		}
	}
	
	public void Stop (int dest)
	{
		// Prevents check if train didn't cross yet
		if (canCheckForEnd == false && dest == 1)
			return;
		
		// Destination 1 is for the destination markers
		if (dest == 1)
		{
			// Marker path: bump the direction, pause marker checks for a second, and return before
			// the physics release below.
			destination++;
			isBeingHit = false;
			shouldStop = true;
			canCheckForEnd = false;
			shouldStop = false;
			rigidbody.velocity = Vector3.zero;
			
			StartCoroutine(ToggleCheckForEnd());
			return;
		}
		// Destination 2 and -1 is for stopping the train and resetting it (getting hit)
		else if (dest == 2 || dest == -1)
		{
			// Hit path: queues Reset and marks the car as hit so a pending MoveTrain will not
			// start it.
			StopCoroutine("MoveTrain");
			StopCoroutine("Reset");
			StartCoroutine(Reset());
			isBeingHit = true;
			shouldStop = true;
		}
		
		// Releases the car as an ordinary rigid body with gravity and no constraints.
		rigidbody.velocity = Vector3.zero;
		collider.isTrigger = false;
		rigidbody.useGravity = true;
		rigidbody.constraints = RigidbodyConstraints.None;
	}
	
	IEnumerator ToggleCheckForEnd ()
	{
		yield return new WaitForSeconds(1);
		canCheckForEnd = true;
	}
	
	void OnCollisionEnter (Collision other)
	{
		if (other.gameObject.CompareTag("Player") && canCheckForHit == true)
		{
			// canCheckForHit stays false for one second (ToggleHit), so a single contact registers
			// only one hit.
			canCheckForHit = false;
			GoatController.SharedController().Hit(gameObject, false);
			Stop(-1);
			
			if (animation)				// Note: for old players prior to animator
			{
				collider.isTrigger = true;
				animation.Stop();
			}
			else if (gameObject.GetComponent<Animator>())
			{
				collider.isTrigger = true;
				Destroy(gameObject.GetComponent<Animator>());
			}
			
			StartCoroutine(ToggleHit());
		}
	}
	
	void OnTriggerEnter (Collider other)
	{
		// Same handling as OnCollisionEnter, for the trigger contacts that occur while the moving
		// car's collider is a trigger.
		if (other.gameObject.CompareTag("Player") && canCheckForHit == true)
		{
			canCheckForHit = false;
			GoatController.SharedController().Hit(gameObject, false);
			Stop(-1);
			
			if (animation)					// Note: for old players prior to animator
			{
				collider.isTrigger = true;
				animation.Stop();
			}
			else if (gameObject.GetComponent<Animator>())
			{
				collider.isTrigger = true;
				Destroy(gameObject.GetComponent<Animator>());
			}
			
			StartCoroutine(ToggleHit());
		}
	}
	
	IEnumerator Reset ()
	{
		yield return new WaitForSeconds(5);
		
		// Only a car whose timer ends while the flag is false spawns a new trainGroup;
		// ToggleNewTrain clears the flag 0.1 seconds later and destroys this car.
		if (GameController.SharedController().createNewTrain == false)
		{
			GameController.SharedController().createNewTrain = true;
			Instantiate(GameController.SharedController().trainGroup);
			StartCoroutine(ToggleNewTrain());
		}
	}
	
	IEnumerator ToggleNewTrain ()
	{
		yield return new WaitForSeconds(0.1f);
		GameController.SharedController().createNewTrain = false;
		Destroy(gameObject);
	}
	
	IEnumerator ToggleHit ()
	{
		yield return new WaitForSeconds(1);
		canCheckForHit = true;
	}
}
