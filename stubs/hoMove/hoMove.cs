// Stand-in for the hoMove path mover: moves the object along its waypoints at its speed.
using UnityEngine;

public class hoMove : MonoBehaviour {
	public Transform[] waypoints;
	public float speed;
	public bool onStart;
	public bool loop;

	private int current;
	private bool moving;

	void Start()
	{
		if(onStart)
			StartMove();
	}

	public void StartMove()
	{
		current = 0;
		moving = waypoints != null && waypoints.Length > 0;
	}

	public void Stop()
	{
		moving = false;
	}

	void Update()
	{
		if(!moving)
			return;
		Vector3 toPoint = waypoints[current].position - transform.position;
		float distance = toPoint.magnitude;
		float step = speed * Time.deltaTime;
		if(distance > step)
		{
			transform.position = transform.position + toPoint * (step / distance);
			return;
		}
		transform.position = waypoints[current].position;
		current++;
		if(current >= waypoints.Length)
		{
			current = 0;
			moving = loop;
		}
	}
}
