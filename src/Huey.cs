using UnityEngine;

//Helicopter by a still pallet, started while the player stands on it
public class Huey : MonoBehaviour
{
	public void Activate ()
	{
		if (animation) 
		{
			animation.Play ();
		}
		if (audio) 
		{
			audio.Play ();
		}
	}

	public void Deactivate ()
	{
		if (animation) 
		{
			animation.Stop ();
		}
		if (audio) 
		{
			audio.Stop ();
		}
	}
}
