// Stand-in for the NGUI UILabel widget: holds the text it would draw.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = "";
}
