/*
 * Fills the profile screen: totals and level come from Controller, world ranks from KTGameCenter,
 * and each block is skipped when its shared instance is missing. Four button handlers each play
 * one of the sounds on the goat's audio and a matching animation. After the clip's length the goat
 * returns to the "warm-up" animation.
 */
using System.Collections;
using UnityEngine;

public class ProfileScript : MonoBehaviour
{
	public UILabel totalKillsLabel;
	public UILabel totalKillsWorldRankLabel;
	
	public UILabel totalScoreLabel;
	public UILabel totalScoreWorldRankLabel;
	
	public UILabel highScoreLabel;
	public UILabel highScoreWorldRankLabel;
	
	public UILabel goatLevelLabel;
	
	public Animation goatAnim;
	
	public AudioClip[] sounds;
	
	// Use this for initialization
	private void Start()
	{
		UpdateRanks();
	}
	
	public void UpdateRanks()
	{
		if(Controller.SharedController())
		{
			totalKillsLabel.text = "Total Kills: " + Controller.SharedController().GetTotalKills();
			totalScoreLabel.text = "Total Score: " + Controller.SharedController().GetTotalScore();
			highScoreLabel.text = "High Score: " + Controller.SharedController().GetHighScore();
			goatLevelLabel.text = "Your Player is Level: " + Controller.SharedController().GetLevel();
		}
		
		if(KTGameCenter.SharedCenter())
		{
			// Rank values are shown as they are, with no formatting.
			totalKillsWorldRankLabel.text = "World Rank: " + KTGameCenter.SharedCenter().killingsRank;
			totalScoreWorldRankLabel.text = "World Rank: " + KTGameCenter.SharedCenter().totalScoreRank;
			highScoreWorldRankLabel.text = "World Rank: " + KTGameCenter.SharedCenter().highScoreRank;
		}
	}

	public void Anim1Pressed()
	{
		goatAnim.audio.Stop();
		// The four handlers use indices 0 to 3, so sounds needs at least four clips.
		goatAnim.audio.clip = sounds[0];
		goatAnim.audio.Play();
		
		PlayAnim("shove");
	}
	
	public void Anim2Pressed()
	{
		goatAnim.audio.Stop();
		goatAnim.audio.clip = sounds[1];
		goatAnim.audio.Play();
		
		PlayAnim("clapping");
	}
	
	public void Anim3Pressed()
	{
		goatAnim.audio.Stop();
		goatAnim.audio.clip = sounds[2];
		goatAnim.audio.Play();
		
		PlayAnim("throw");
	}
	
	public void Anim4Pressed()
	{	
		goatAnim.audio.Stop();
		goatAnim.audio.clip = sounds[3];
		goatAnim.audio.Play();
		
		PlayAnim("victory2");
	}
	
	private void PlayAnim(string animName)
	{
		// String-based StopCoroutine only stops coroutines started by name, which is why
		// ReturnToIdle is started with a string. Example: pressing shove and then clapping half a
		// second later cancels the first return, and warm-up plays once clapping's clip length has
		// passed.
		StopCoroutine("ReturnToIdle");
		goatAnim.Stop();
		goatAnim.Play(animName);
		
		StartCoroutine("ReturnToIdle", goatAnim.GetClip(animName).length);
	}
	
	private IEnumerator ReturnToIdle(float delay)
	{
		yield return new WaitForSeconds(delay);
		goatAnim.Play("warm-up");
	}
}
