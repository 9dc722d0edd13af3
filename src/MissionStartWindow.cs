using UnityEngine;

public class MissionStartWindow : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel messageLabel;

	// A tap on the window closes it; the mission's clock and the controls start once the loading label is gone.
	void OnClick ()
	{
		gameObject.SetActive (false);
		GameController.SharedController ().loadingLabel.gameObject.SetActive (false);
	}
}
