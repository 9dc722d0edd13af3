// Stand-in for the NGUI UIButtonScale press effect: only marks the button, no behaviour.
using UnityEngine;

public class UIButtonScale : MonoBehaviour {
}
