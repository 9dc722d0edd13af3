// Stand-in for the EasyTouch MovingJoystick message argument: the stick's axis and value.
using UnityEngine;

public class MovingJoystick {
	public Vector2 joystickAxis;
	public Vector2 joystickValue;
}
