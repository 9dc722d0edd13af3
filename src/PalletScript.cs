/*
 * Either starts and stops the helicopter on player contact (static pallet) or acts as a lift
 * (movingPallet). For a lift, Elevate raises it 0.1 each frame until StopElevate. When the player
 * steps off, it sinks 0.6 each frame until it rests at y=0.
 */
using UnityEngine;

public class PalletScript : MonoBehaviour
{
	public bool movingPallet;

	public Huey heli;
	
	private bool shouldMove;
	private bool moveUp;
	private float standTime;
	
	// Use this for initialization
	private void Start()
	{
		standTime = 0;
		shouldMove = false;
		moveUp = false;
	}
	
	// Update is called once per frame
	private void Update()
	{
		if(!movingPallet)
		{
			return;
		}
		
		if(shouldMove)
		{
			if(moveUp)
			{
				// The step is per frame, not scaled by time, so the speed depends on the frame
				// rate.
				transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
			}
		}
		else
		{
			if(transform.position.y > 0)
			{
				// Example: at y=0.5 one step gives -0.1, which the clamp below sets to 0.
				transform.position = new Vector3(transform.position.x, transform.position.y - 0.6f, transform.position.z);
				
				if(transform.position.y < 0)
				{
					transform.position = new Vector3(transform.position.x, 0, transform.position.z);
				}
			}
		}
	}
	
	private void OnCollisionEnter(Collision other)
	{
		if(other.gameObject.tag == "Player")
		{
			if(!movingPallet)
			{
				heli.Activate();
			}
		}
	}
	
	private void OnCollisionExit(Collision other)
	{
		if(other.gameObject.tag == "Player")
		{
			if(movingPallet)
			{
				shouldMove = false;
				moveUp = false;
				standTime = 0;
				shouldMove = false;
			}
			else
			{
				heli.Deactivate();
			}
		}
	}
	
	public void Elevate()
	{
		// Only OnCollisionExit clears shouldMove, so Elevate is ignored until the player has left
		// the pallet.
		if(!shouldMove)
		{
			shouldMove = true;
			moveUp = true;
		}
	}
	
	public void StopElevate()
	{
		moveUp = false;
	}
}
