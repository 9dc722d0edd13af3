/*
 * Walks the spider along its local -z axis at 4 units per second until the player touches it. It
 * then stops, plays "attack" and reports the hit to GoatController. After three seconds it walks
 * and plays "walk" again, and each new contact repeats this.
 */
using System.Collections;
using UnityEngine;

//Used to check if particular objects are hit by the Goat
public class SpiderScript : MonoBehaviour
{
	private bool isHit;

	private void Start()
	{
		isHit = false;
	}

	private void Update()
	{
		if(!isHit)
		{
			// Scaled by deltaTime, so the speed does not depend on frame rate.
			transform.Translate(-Vector3.forward * Time.deltaTime * 4);
		}
	}
	
	private void OnCollisionEnter(Collision other)
	{
		if(other.gameObject.tag == "Player")
		{
			isHit = true;
			animation.Stop();
			animation.Play("attack");
			
			StartCoroutine(ToggleHit());
			GoatController.SharedController().Hit(gameObject, false);
		}
	}
	
	private IEnumerator ToggleHit()
	{
		yield return new WaitForSeconds(3);
		isHit = false;
		animation.Play("walk");
	}
}
