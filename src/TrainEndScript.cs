/*
 * Marks a track end: an object tagged checkTag that touches it, by trigger or by collision, gets
 * VehicleScript.Stop(1), which reverses its direction.
 */
using UnityEngine;

public class TrainEndScript : MonoBehaviour {
	
	public string checkTag;
	
	// Use this for initialization
	void Start () {
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.CompareTag(checkTag))
			other.gameObject.GetComponent<VehicleScript>().Stop(1);
	}
	
	void OnCollisionEnter (Collision other)
	{
		if (other.gameObject.CompareTag(checkTag))
			other.gameObject.GetComponent<VehicleScript>().Stop(1);
	}
}
