using UnityEngine;

//Main camera: follows the player, after an opening turn round it at the start of a round
public class CameraScript : MonoBehaviour
{
	public Transform target;
	public float distance = 10;
	public float height = 5;
	public float turnTime = 3;

	[HideInInspector]
	public bool startingRotation;

	private float angle;

	void Start ()
	{
		startingRotation = true;
		angle = 0;
	}

	void LateUpdate ()
	{
		if (startingRotation) 
		{
			angle += 360 * Time.deltaTime / turnTime;
			if (angle >= 360) 
			{
				angle = 0;
				startingRotation = false;
			}
		}

		transform.position = target.position + Quaternion.Euler (0, target.eulerAngles.y + angle, 0) * new Vector3 (0, height, -distance);
		transform.eulerAngles = new Vector3 (20, target.eulerAngles.y + angle, 0);
	}
}
