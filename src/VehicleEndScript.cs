/*
 * Ends a path-driven vehicle: on entering this trigger its hoMove is stopped and removed, its
 * collider made solid and gravity turned on so it drops, and one second later the object is
 * destroyed.
 */
using UnityEngine;
using System.Collections;

public class VehicleEndScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.GetComponent<hoMove>())
		{
			other.gameObject.GetComponent<hoMove>().Stop();
			Destroy(other.gameObject.GetComponent<hoMove>());
			other.gameObject.collider.isTrigger = false;
			other.gameObject.rigidbody.useGravity = true;
			StartCoroutine(RemoveTruck(other.gameObject));
		}
	}
	
	IEnumerator RemoveTruck (GameObject obj)
	{
		yield return new WaitForSeconds(1);
		Destroy(obj);
	}
}
