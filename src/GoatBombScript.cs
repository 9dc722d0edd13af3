/*
 * Once Set is called, waits fuseTime seconds, then has GameController play the explosion on this
 * object and call its TogglePlaceBomb.
 */
using System.Collections;
using UnityEngine;

//The football bomb the Goat throws
public class GoatBombScript : MonoBehaviour
{
	public float fuseTime = 3;

	public void Set ()
	{
		StartCoroutine (BurnFuse ());
	}

	IEnumerator BurnFuse ()
	{
		yield return new WaitForSeconds (fuseTime);
		GameController.SharedController ().PlayExplosion (gameObject);
		GameController.SharedController ().TogglePlaceBomb ();
	}
}
