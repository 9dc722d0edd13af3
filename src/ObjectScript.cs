/*
 * Handles contact between the goat (objects tagged "Player") and scene props, and drives the
 * physics that follows. Start picks the rigidbody setup from the object's name: gravity off for
 * objects with hoMove, and a full freeze for trees, fences, walls and people. Hit is reached from
 * both collision and trigger contact. It reports to GoatController, releases frozen bodies, and
 * runs a reaction chosen by name: effect children, an explosion prefab, renaming or destruction.
 * FixedUpdate pushes the body while isExploding is set by SetupForFall or AddExplosionForce, and
 * canCheckForHit stops one contact from counting more than once.
 */
using System;
using System.Collections;
using UnityEngine;

//Used to check if particular objects are hit by the Goat
public class ObjectScript : MonoBehaviour
{
	/// <summary>
	/// Set in the inspector; it selects the fixed-force branch in FixedUpdate, the water rule in
	/// Hit, and whether SetupForFall does anything.
	/// </summary>
	public bool fallingObject; //Falling objects like Stones and Sticks
	/// <summary>
	/// Becomes true only when a falling object touches a TerrainTag object on layer 9. Until then a
	/// player hit on an animated falling object returns before it is reported.
	/// </summary>
	private bool hitWater;
	
	private Renderer renderer;
	
	/// <summary>
	/// Cleared on every player hit. ToggleHit sets it back after one second on some paths; on the
	/// others it stays false and later contacts are ignored.
	/// </summary>
	private bool canCheckForHit = true; //Only allow checking for collision once
	private bool isExploding;
	private bool bringDown;
	private Vector3 explosionPosition;
	private float force;
	
	private void Start()
	{
		if(animation  && transform.FindChild("Audience"))
		{
			renderer = transform.FindChild("Audience").renderer;
		}
		
		//Disable gravity for moving objects
		if(gameObject.GetComponent<hoMove>())
		{
			rigidbody.useGravity = false;
		}
		
		//Freeze physics of falling tree logs
		if(transform.name.Contains("tree") || transform.name.Contains("Tree")
		   || transform.name.Contains("fence") || transform.name.Contains("wall")
			|| transform.name.Contains("Fence") || transform.name.Contains("Fance")
			|| transform.name.Contains("Gas_Banner") || transform.name.Contains("Male")
			|| transform.name.Contains("Female") || transform.name.Contains("Signboard"))
		{
			if(rigidbody)
			{
				rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			}
		}
		
		// Both names also match "Fance"/"Fence" above, so this step must come after that one to
		// undo the freeze for these two fences.
		if(transform.name.Equals("Metal_Fance1") || transform.name.Equals("Metal_Fence2"))
		{
			if(rigidbody)
			{
				rigidbody.constraints = RigidbodyConstraints.None;
			}
		}
	}
	
	private void FixedUpdate()
	{
		// Non-falling objects use the force field, which AddExplosionForce sets to 3000, within a
		// radius of 10.
		if(isExploding && !fallingObject) //Add explosion force to child game object to avoid disabling mesh when parent game object is disabled
		{
			if(rigidbody)
			{
				rigidbody.AddExplosionForce(force, explosionPosition, 10);
			}
		}
		else if(fallingObject) //falling object
		{
			// Falling objects use a fixed 5000 within a radius of 5, whatever the force field
			// holds. The downward push of 1000 per physics step applies only once bringDown is set
			// and isExploding is off.
			if(isExploding)
			{
				rigidbody.AddExplosionForce(5000, explosionPosition, 5);
			}
			else if(bringDown)
			{
				rigidbody.AddForce(Vector3.down * 1000);
			}
		}
	}
	
	private void OnCollisionEnter(Collision other)
	{
		Hit(other.gameObject);
	}
	
	private void OnTriggerEnter(Collider other)
	{
		Hit(other.gameObject);
	}
	
	private void Hit(GameObject obj)
	{
		if(obj.CompareTag("Player") && canCheckForHit)
		{
			// Any object frozen in Start is freed by the first player contact, even one that
			// returns early below.
			if(rigidbody && rigidbody.constraints == RigidbodyConstraints.FreezeAll)
			{
				rigidbody.constraints = RigidbodyConstraints.None;
			}
			
			// Example: a stone with an Animator is touched before it reaches water. The gate
			// closes, nothing is reported, and one second later it can be hit again.
			if(fallingObject && rigidbody)
			{
				if(animation)
				{
					canCheckForHit = false;
					StartCoroutine(ToggleHit());
					
					if(!hitWater)
					{
						return;
					}
				}
				else if(gameObject.GetComponent<Animator>())
				{
					canCheckForHit = false;
					StartCoroutine(ToggleHit());
				
					if(!hitWater)
					{
						return;
					}
				}
			}
			
			// The gate is closed before reporting, so another contact during the same hit cannot
			// report twice.
			canCheckForHit = false;
			GoatController.SharedController().Hit(gameObject, false);
			
			// A moving object becomes an ordinary solid physics body, and its mover is removed so
			// later code no longer treats it as moving.
			if(gameObject.GetComponent<hoMove>())
			{
 				gameObject.GetComponent<hoMove>().Stop();
				rigidbody.useGravity = true;
				collider.isTrigger = false;
				Destroy(gameObject.GetComponent<hoMove>());
			}
			
			//Enable hydrants for water
			if(transform.name.Equals("Hydrant") || transform.name.Equals("Grill")
				|| transform.name.Equals("Pack") || transform.name.Equals("Gas_bottle"))
			{
				// After the "1" is appended the name no longer equals any listed name, so this
				// effect runs once per object. Child 0 is shown and then destroyed after 3.5
				// seconds by HideWater.
				transform.name += "1";
				
				if(gameObject.audio)
				{
					gameObject.audio.Play();
				}
				
				if(transform.GetChild(0))
				{
					transform.GetChild(0).gameObject.SetActive(true);
					StartCoroutine(HideWater(transform.GetChild(0).gameObject));
				}
			}
			else if(transform.name.Contains("Plane"))
			{
				// The prefab has to sit under a Resources folder as "explosion05". The plane
				// itself is removed one second later.
				GameObject explosion = Instantiate(Resources.Load("explosion05")) as GameObject;
				explosion.transform.position = transform.position;
				Destroy(gameObject, 1);
			}
			else if(transform.name.Equals("football"))
			{
				Destroy(gameObject);
			}
			//Enable burning barrel when hit
			else if(transform.name == "Barrel6")
			{
				// Renaming keeps the burning child from being triggered again.
				transform.name = "Barrel7";
				
				if(transform.GetChild(0))
				{
					transform.GetChild(0).gameObject.SetActive(true);
				}
			}
			
			// Animated objects are destroyed if their animation is playing or they fall, but
			// Ragdoll objects only stop animating. Objects with Animators are destroyed if they
			// have a controller or fall. Plain props reopen the gate after one second and can be
			// hit again.
			if(animation)
			{
				if(animation.isPlaying || fallingObject)
				{
					if(!name.Contains("Ragdoll"))
					{
						Destroy(gameObject);
					}
					else
					{
						animation.Stop();
					}
				}
			}
			else if(transform.name.Contains("Shrooms"))
			{
				Destroy(gameObject);
			}
			else if(gameObject.GetComponent<Animator>())
			{
				Animator anim = gameObject.GetComponent<Animator>();
				
				if(anim.runtimeAnimatorController != null || fallingObject)
				{
					Destroy(gameObject);
				}
			}
			else
			{
				StartCoroutine(ToggleHit());
			}
		}
		else if(obj.CompareTag("TerrainTag") && obj.layer == 9) //Falling object hits Water
		{
			if(fallingObject)
			{
				hitWater = true;
			}
		}
	}
	
	private IEnumerator HideWater(GameObject obj)
	{
		yield return new WaitForSeconds(3.5f);
		Destroy(obj);
	}

	private void AddRigidbody(Collision other)
	{
		if(!gameObject.GetComponent<Rigidbody>())
		{
			Rigidbody rd = gameObject.AddComponent<Rigidbody>();
			rd.useGravity = true;
		}
	}
	
	/// <summary>
	/// Unity's Destroy takes effect at the end of the frame, so the lines after it still run on
	/// this object.
	/// </summary>
	private void AddExplosionForce(Vector3 pos)
	{
		if(animation)
		{
			if(animation.isPlaying) //Destroy only animated objects like dancing girls
			{
				Destroy(gameObject);
				animation.Stop();
			}
		}
		else if(gameObject.GetComponent<Animator>())
		{
			if(gameObject.GetComponent<Animator>().runtimeAnimatorController != null)
			{
				collider.isTrigger = true;
				Destroy(gameObject);
			}
		}
		
		if(gameObject.GetComponent<hoMove>()) //Waiting Males/Females
		{
			Destroy(gameObject.GetComponent<hoMove>());
			rigidbody.useGravity = true;
		}
		
		//Unfreeze tree logs
		if(rigidbody && rigidbody.constraints != RigidbodyConstraints.None)
		{
			rigidbody.constraints = RigidbodyConstraints.None;
		}
		
		// The 3000 is used by FixedUpdate's non-falling branch for two seconds.
		force = 3000;
		isExploding = true;
		explosionPosition = pos;
		
		StartCoroutine(ToggleExplosion());
	}
	
	/// <summary>
	/// If AddExplosionForce runs at t=0 and again at t=1.5, the first coroutine clears the flag at
	/// t=2, cutting the second push short.
	/// </summary>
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
	
	/// <summary>
	/// Expects the existing collider to be a BoxCollider and thins its depth to 0.2. With
	/// isExploding set, FixedUpdate pushes the new body away from pos at 5000 within radius 5.
	/// </summary>
	public void SetupForFall(Vector3 pos)
	{
		if(fallingObject)
		{
			explosionPosition = pos;
			gameObject.AddComponent<Rigidbody>();
 			rigidbody.mass = 40;
			rigidbody.angularDrag = 1;
			rigidbody.drag = 1;
			
			BoxCollider collid = collider as BoxCollider;
			collid.size = new Vector3(collid.size.x, collid.size.y, 0.2f);
			
			isExploding = true;
		}
	}
	
	/// <summary>
	/// Once set, FixedUpdate pushes a falling object down whenever it is not exploding.
	/// </summary>
	private IEnumerator ToggleBringDown()
	{
		yield return new WaitForSeconds(1);
		bringDown = true;
	}
}
