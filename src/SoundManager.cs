/*
 * Central audio player reached through the static SharedController instance, which is set by the
 * first Awake. Awake plays background music, alternating between the first two tracks on each
 * load, at volume 0.2. It raises the volume to 0.4 after the random starting clip, which begins
 * two seconds after Start, has finished. Impact sounds mostly go through hitSource and other
 * effects through effects2Source. Each Play method swaps that source's clip, so a new sound cuts
 * off the one before it on the same source.
 */
using System;
using System.Collections;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public AudioSource backgroundSource;
	public AudioSource musicSource; //Goat movement music
	public AudioSource effectsSource;
	public AudioSource hitSource;
	public AudioSource countDownSource;
	public AudioSource effects2Source;

	//Goat movement sounds
	public AudioClip[] goatSounds;
	
	//Object sounds
	public AudioClip goatJumpClip;
	public AudioClip metalCollisionClip;
	public AudioClip treeSound;
	public AudioClip cheerSound;
	public AudioClip fallingLeavesClip;
	public AudioClip horseClip;
	
	public AudioClip[] startingClips;
	public AudioClip missionCompleteSound;
	public AudioClip[] explosionSounds;
	
	public AudioClip fenceClip; //Used while transforming
	
	public AudioClip waterClip;
	
	public AudioClip boltClip;
	
	public AudioClip otherCollisionClip;
	public AudioClip barrelClip;
	public AudioClip benchClip;
	public AudioClip busStopClip;
	public AudioClip carClip;
	public AudioClip metalFenceClip;
	public AudioClip palletClip;
	public AudioClip roadBarrierClip;
	public AudioClip signboardClip;
	public AudioClip tireClip;
	public AudioClip trashClip;
	public AudioClip grillClip;
	public AudioClip pumpkinCarrotClip;
	public AudioClip containerClip;
	
	public AudioClip packClip;
	public AudioClip lightsOutClip;
	
	public AudioClip monsterClip;
	
	public AudioClip mailboxClip;
	
	public AudioClip powerboxClip;
	public AudioClip footballClip;
	
	public AudioClip evacClip;
	
	public AudioClip ladderClip;
	public AudioClip gasBottleClip;
	public AudioClip t72Clip;
	
	
	//Animal sounds
	public AudioClip[] audienceSounds;
	public AudioClip[] femaleSounds;
	public AudioClip[] animalSounds;
	
	public AudioClip[] backgroundMusics;
	
	private static SoundManager sharedInstance;
	
	private void Awake()
	{
		if(sharedInstance == null)
		{
			sharedInstance = this;
		}
		
		hitSource.volume = 0.5f;
		
		// GetInt returns 0 when the key is missing. Example: a first run plays track 0 and stores
		// 1, the next run plays track 1 and stores 0.
		int musicIndex = PlayerPrefs.GetInt("MusicKey");
		backgroundSource.volume = 0.2f;
		backgroundSource.clip = backgroundMusics[musicIndex];
		backgroundSource.Play();
		
		musicIndex++;
		
		if(musicIndex == 2)
		{
			musicIndex = 0;
		}
		
		PlayerPrefs.SetInt("MusicKey", musicIndex);
		PlayerPrefs.Save();
	}
	
	private void Start()
	{
		StartCoroutine(PlayStartingClip());
	}
	
	private IEnumerator PlayStartingClip()
	{
		yield return new WaitForSeconds(2);
		// Random.Range with ints excludes the upper bound, so the index stays inside the array,
		// but the array needs at least one clip. The same holds for the other random picks below.
		effectsSource.clip = startingClips[UnityEngine.Random.Range(0, startingClips.Length)];
		effectsSource.Play();
		
		StartCoroutine(IncreaseVolume());
	}
	
	private IEnumerator IncreaseVolume()
	{
		// Waits for the full length of the starting clip before lifting the music volume.
		yield return new WaitForSeconds(effectsSource.clip.length);
		backgroundSource.volume = 0.4f;
	}
	
	#region Goat Transform sounds
	public void PlayGoatMove()
	{
	}
	
	public void PlayWaterSound()
	{
		effects2Source.clip = waterClip;
		effects2Source.Play();
	}
	
	public void PlayFenceSound()
	{
		hitSource.clip = fenceClip;
		hitSource.Play();
	}
	
	/// <summary>
	/// No clip is set, so this plays whatever clip effects2Source last held. The same holds for the
	/// other Play methods that only call Play.
	/// </summary>
	public void PlayBreathFireSound()
	{
		effects2Source.Play();
	}
	
	public void PlayBox1Sound()
	{
		hitSource.Play();
	}
	
	public void PlayStrawSound()
	{
		hitSource.Play();
	}
	
	public void PlayPackSound()
	{
		hitSource.clip = packClip;
		hitSource.Play();
	}

	public void PlayArrowRainSound()
	{
		effects2Source.Play();
	}
	
	public void PlayFallingLeavesClip()
	{
		effects2Source.clip = fallingLeavesClip;
		effects2Source.Play();
	}
	
	public void PlayShroomSound()
	{
		effects2Source.Play();
	}
	
	public void PlayPumpkinCarrotSound()
	{
		hitSource.clip = pumpkinCarrotClip;
		hitSource.Play();
	}
	
	public void PlayMetalSound()
	{
		hitSource.clip = metalCollisionClip;
		hitSource.Play();
	}
	
	public void PlayWoodSound()
	{
		hitSource.clip = otherCollisionClip;
		hitSource.Play();
	}
	
	public void PlayTreeSound()
	{
		hitSource.clip = treeSound;
		hitSource.Play();
	}
	
	public void PlayCheerSound()
	{
		hitSource.clip = cheerSound;
		hitSource.Play();
	}
	
	public void PlayExplosionSound()
	{
		effects2Source.clip = explosionSounds[UnityEngine.Random.Range(0, explosionSounds.Length)];
		effects2Source.Play();
	}
	
	public void PlayAudienceSound()
	{
		hitSource.clip = audienceSounds[UnityEngine.Random.Range(0, audienceSounds.Length)];
		hitSource.Play();
	}
	
	public void PlayCountDownSound()
	{
		countDownSource.Play();
	}
	
	public void PlayContainerSound()
	{
		hitSource.clip = containerClip;
		hitSource.Play();
	}
	
	public void StopGoatMove()
	{
	}

	public void PlayBoltClip()
	{
	}
	
	public void PlayTimeIncrementSound()
	{
	}
	
	public void PlayGrillSound()
	{
		hitSource.clip = grillClip;
		hitSource.Play();
	}
	#endregion
	
	#region Object sounds
	
	private void PlayRandomSound()
	{
		// From the default of 0 the key becomes 1 and is capped at 1, so goatSounds[1] plays on
		// every call; goatSounds needs at least two clips.
		int key = PlayerPrefs.GetInt("RandomSoundKey");
		
		key++;
		
		if(key > 1)
		{
			key = 1;
		}
		
		PlayerPrefs.SetInt("RandomSoundKey", key);
		PlayerPrefs.Save();
		
		AudioClip clip = goatSounds[key];
		
		effectsSource.clip = clip;
		effectsSource.Play();
	}
	
	public void PlayCowSound()
	{
	}

	public void PlayHorseSound()
	{
		hitSource.clip = horseClip;
		hitSource.Play();
	}
	
	public void PlayNeighSound()
	{
	}
	
	public void PlayBucketSound()
	{
	}
	
	public void PlayBrazierSound()
	{
	}
	
	public void PlayBarrel1Sound()
	{
	}
	
	public void PlayBarrel2Sound()
	{
	}
	
	public void PlayTableSound()
	{
	}
	
	public void PlayCrateSound()
	{
	}
	
	public void PlayCoinSound()
	{
	}
	
	public void PlayCartSound()
	{
	}
	
	public void PlayFlowerSound()
	{
	}
	
	public void PlayWallSound()
	{
	}
	
	public void PlayMissionCompleteSound()
	{
		effects2Source.clip = missionCompleteSound;
		effects2Source.Play();
	}
	#endregion
	
	#region Animal Sounds
	public void PlayFemaleSound()
	{
		hitSource.clip = femaleSounds[UnityEngine.Random.Range(0, femaleSounds.Length)];
		hitSource.Play();
	}
	
	public void PlayAnimalSound()
	{
		hitSource.clip = animalSounds[UnityEngine.Random.Range(0, animalSounds.Length)];
		hitSource.Play();
	}
	
	public void PlayCarHitClip()
	{
		hitSource.clip = carClip;
		hitSource.Play();
	}
	
	public void PlaySharkSound()
	{
	}
	
	public void PlayAnimals20Sound()
	{
	}
	
	public void PlayAnimals60Sound()
	{
	}
	
	public void PlayGameOverSound()
	{
	}
	
	public void PlayHeartSound()
	{
	}
	
	public void PlayPoopSound()
	{
	}
	
	#endregion
	#region Tutorial sounds
	
	public void PlayBoltSound()
	{
		effects2Source.clip = boltClip;
		effects2Source.Play();
	}
	
	#endregion
	
	
	#region Tooth sounds
	
	public void PlayBarrelClip()
	{
		hitSource.clip = barrelClip;
		hitSource.Play();
	}
	
	public void PlayBenchClip()
	{
		hitSource.clip = benchClip;
		hitSource.Play();
	}
	
	public void PlayBusStopClip()
	{
		hitSource.clip = busStopClip;
		hitSource.Play();
	}
	
	public void PlayMetalFence()
	{
		hitSource.clip = metalFenceClip;
		hitSource.Play();
	}
	
	public void PlayPalletClip()
	{
		hitSource.clip = palletClip;
		hitSource.Play();
	}
	
	public void PlayRoadBarrierClip()
	{
		hitSource.clip = roadBarrierClip;
		hitSource.Play();
	}
	
	public void PlaySignboardClip()
	{
		hitSource.clip = signboardClip;
		hitSource.Play();
	}
	
	public void PlayTireClip()
	{
		hitSource.clip = tireClip;
		hitSource.Play();
	}
	
	public void PlayTrashClip()
	{
		hitSource.clip = trashClip;
		hitSource.Play();
	}
	
	public void PlayGoatJumpSound()
	{
		effects2Source.clip = goatJumpClip;
		effects2Source.Play();
	}
	
	#endregion
	
	public void PlayMonsterSound()
	{
		hitSource.clip = monsterClip;
		hitSource.Play();
	}
	
	public void PlayMailboxSound()
	{
		hitSource.clip = mailboxClip;
		hitSource.Play();
	}

	public void PlayPowerBoxSound()
	{
		hitSource.clip = powerboxClip;
		hitSource.Play();
	}
	
	public void PlayEvacSound()
	{
		hitSource.clip = evacClip;
		hitSource.Play();
	}
	
	public void PlayFootballSound()
	{
		effects2Source.clip = footballClip;
		effects2Source.Play();
	}

	public void PlayLadderSound()
	{
		hitSource.clip = ladderClip;
		hitSource.Play();
	}
	
	public void PlayGasBottleSound()
	{
		hitSource.clip = gasBottleClip;
		hitSource.Play();
	}
	
	public void PlayT72Sound()
	{
		hitSource.clip = t72Clip;
		hitSource.Play();
	}
	
	/// <summary>
	/// Returns null until a SoundManager has run Awake.
	/// </summary>
	public static SoundManager SharedController()
	{
		return sharedInstance;
	}
}
