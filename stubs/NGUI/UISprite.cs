// Stand-in for the NGUI UISprite widget: holds the name of the atlas sprite it would draw.
using UnityEngine;

public class UISprite : MonoBehaviour {
	public string spriteName;
}
