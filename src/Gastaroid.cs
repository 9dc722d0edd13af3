using UnityEngine;

public class Gastaroid : MonoBehaviour {

	private bool shouldMove;

	// Use this for initialization
	void Start () 
	{
		shouldMove = false;
	}
	
	// Update is called once per frame
	void FixedUpdate ()
	{
		if (shouldMove) {
			rigidbody.velocity = transform.forward * 10;		
		}
	}

	public void Activate()
	{
		if (!shouldMove) {
			animation.Play ("run");
			shouldMove = true;
		}
	}
}
