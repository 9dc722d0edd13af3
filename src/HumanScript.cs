/*
 * Reports a person to GoatController as hit on the first collision or trigger contact with an
 * object tagged Player, then stops its animation; the flag makes every later contact do nothing.
 */
using System.Collections;
using UnityEngine;

//People in the maps, hit once by the Goat
public class HumanScript : MonoBehaviour
{
	private bool canCheckForHit = true;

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
			canCheckForHit = false;
			GoatController.SharedController().Hit(gameObject, false);

			if(animation)
			{
				animation.Stop();
			}
		}
	}

	private void AddExplosionForce(Vector3 pos)
	{
		if(rigidbody)
		{
			rigidbody.constraints = RigidbodyConstraints.None;
			rigidbody.AddExplosionForce(3000, pos, 10);
		}
	}
}
