// Stand-in for the NGUI UIToggle check box: a click flips its value.
using UnityEngine;

public class UIToggle : MonoBehaviour {
	public bool value;

	public void OnClick()
	{
		value = !value;
	}
}
