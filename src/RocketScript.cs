/*
 * Launches the rocket once on Activate: shows the particle, makes the body dynamic and able to
 * move only vertically, and plays its audio. It is then pushed up by 1400 every physics step and
 * destroyed above y=100.
 */
using UnityEngine;

public class RocketScript : MonoBehaviour
{
	public GameObject particle;
	
	private bool isActivated;
	
	private void Start()
	{
		isActivated = false;
	}
	
	private void FixedUpdate()
	{
		if(isActivated)
		{
			rigidbody.AddForce(Vector3.up * 1400);
		}
	}
	
	private void Update()
	{
		if(isActivated)
		{
			if(transform.position.y > 100)
			{
				Destroy(gameObject);
			}
		}
	}
	
	public void Activate()
	{
		if(!isActivated)
		{
			isActivated = true;
			particle.SetActive(true);
			rigidbody.isKinematic = false;
			rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
			
			if(gameObject.GetComponent<AudioSource>())
			{
				gameObject.GetComponent<AudioSource>().Play();
			}
		}
	}
}
