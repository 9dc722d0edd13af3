/*
 * Drives a player-controlled goat character in a Unity scene. Public methods such as Run, Walk,
 * Jump, Tackle, Throw, Attack and Explode set a GoatState value and start an animation, and
 * FixedUpdate reads that state on every physics step to set the rigidbody's velocity or add
 * forces. Coroutines then move the state on after timed delays, for example jumping-up to
 * jumping-down, exploding to exploding-down, and throw back toward idle. Update keeps the goat
 * inside per-scene bounds unless a pallet is lifting it. Hit turns a struck object's name into a
 * score, sound, effect and tag, reports them to the game controller, and then counts progress
 * toward the current mission.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GoatController : MonoBehaviour
{
	/// <summary>
	/// Current mode of the goat. FixedUpdate, the public actions and the timed coroutines all
	/// branch on it, so adding a value means checking every guard list below.
	/// </summary>
	public enum GoatState
	{
		kGoatStateIdle,
		kGoatStateWalking,
		kGoatStateRunning,
		kGoatStateDeath,
		
		kGoatStateTurnLeft,
		kGoatStateTurnRight,
		
		kGoatStateAttack,
		kGoatStateAngry,
		
		kGoatStateJumpingUp,
		kGoatStateJumpingDown,
		kGoatStateExploding,
		kGoatStateExplodingDown,
		kGoatStateHowl,
		kGoatStateDying,
		kGoatStateThrow
	}
	
	/// <summary>
	/// Steering input stored only by Run and Walk. The x part is a turn rate in degrees per second,
	/// applied by FixedUpdate. The y part scales forward speed as forward * y * 1.5, and Speed
	/// returns it.
	/// </summary>
	private Vector2 movingVec = Vector2.zero;
	
	public GameObject			model;
	public GameObject			shadow;
	public UILabel				coinLabel;
	
	public GameObject[] bloodEffects;
	public GameObject[] cityEffects;
	
	public GameObject fireworks;
	public GameObject rainEffect;
	public GameObject fireRainEffect;
	public GameObject snowStormEffect;
	public GameObject footBall;
	
	/// <summary>
	/// Set by the first instance to run Awake. Later instances never replace it, so
	/// SharedController keeps returning the first goat.
	/// </summary>
	static GoatController sharedInstance;
	
	/// <summary>
	/// Clip names from the model's Animation component, in enumeration order. PlayAnimation looks
	/// them up by index, so every index used here (0, 1, 2, 5, 8 to 12) must exist in that list.
	/// </summary>
	List<string> animations;
	GoatState state;
	
	/// <summary>
	/// Half the collider's height. IsGrounded uses it as the length of its downward ray.
	/// </summary>
	float	distToGround;
	float prevYPos;
	
	int cointCount = 0;
	/// <summary>
	/// Mission progress shown on coinLabel. It is clamped to the mission count and adds either 1 or
	/// the hit's score, depending on the mission text.
	/// </summary>
	int achCount = 0;
	
	/// <summary>
	/// Raised by some person and knight branches in Hit. Reaching 20 and then 60 each plays a
	/// one-time sound.
	/// </summary>
	int totalKillings = 0;
	int containersCount = 0;
	
	int tackleCount = 0;
	
	[HideInInspector]
	public bool hasDied = false;
	
	/// <summary>
	/// World bounds that Update clamps the x and z position to. Start sets defaults and overrides
	/// them for two scenes.
	/// </summary>
	float xUpLimit;
	float xDownLimit;
	float zDownLimit;
	float zUpLimit;
	float yMin;
	float yCheck;
	
	[HideInInspector]
	public bool isElevating = false;
	
	int rayCastCount;
	bool lastRaycastValue;
	
	bool isAttackingAnim = false;
	
	float maxLimit = 298;
	
	/// <summary>
	/// Set by IsOnPallet whenever its ray hits a pallet-tagged object. While it is true and no lift
	/// is happening, Update caps height at 5.5 and skips the bounds clamp.
	/// </summary>
	bool onPallet = false;
	
	/// <summary>
	/// Ensures the fireworks object is switched on at most once for this instance.
	/// </summary>
	bool isFireworksPlayed = false;
	
	bool isBreathingFire = false;
	
	public AudioClip eatingClip;
	
	/// <summary>
	/// Number of streetlight hits. The twentieth exactly starts the light switch and fire-rain
	/// event, which therefore happens only once.
	/// </summary>
	int lightPosts = 0;
	
	CapsuleCollider capsuleCollider;
	AudioSource eatingSource;
	
	void Awake()
	{
		// Only the first instance registers itself. A second goat still runs normally but cannot
		// be reached through SharedController.
		if(sharedInstance == null)
		{
			sharedInstance = this;
		}
		
		cointCount = 0;
		isFireworksPlayed = false;
	}
	
	// Use this for initialization
	void Start () 
	{
		// Added at runtime and fed eatingClip. ShowBloodEffect plays it on each blood-producing
		// hit.
		eatingSource = gameObject.AddComponent<AudioSource>();
		eatingSource.clip = eatingClip; eatingSource.playOnAwake = false;
		eatingSource.rolloffMode = AudioRolloffMode.Linear;
		
		prevYPos = transform.position.y;
		
		animations = new List<string>();
		state = GoatState.kGoatStateIdle;
		
		// Read before the level-based scale is applied further down, so the ray length reflects
		// the object's size at this moment, not after scaling.
		distToGround = collider.bounds.extents.y;
		
		capsuleCollider = gameObject.GetComponent<CapsuleCollider>();
		
		// Default bounds. The two named scenes below use smaller values for x and z.
		xUpLimit = 498;
		xDownLimit = 1;
		zUpLimit = 498;
		zDownLimit = 2.5f;
		yMin = 0.59f; yCheck = 0.55f;

        footBall.SetActive(false);
		
		if(Application.loadedLevelName == "GamePlayScene2")
		{
			xUpLimit = 297;
			xDownLimit = 1;
			zUpLimit = 302;
			zDownLimit = 3f;
			yMin = 0.59f; yCheck = 0.55f;
		}
		else if(Application.loadedLevelName == "GamePlayScene6")
		{
			xUpLimit = 296;
			xDownLimit = 1;
			zUpLimit = 299;
			zDownLimit = 3f;
			yMin = 0.59f; yCheck = 0.55f;
		}
		
		isAttackingAnim = false;
		
		GetAllAnimations();
		
		// Without a Controller the coin label stays as authored and the scale is left unchanged.
		if(Controller.SharedController())
		{
			if(!Controller.SharedController().isMissions)
			{
				coinLabel.gameObject.SetActive(false);
			}
			else
			{
				// A mission run starts the label at zero, for example "0/15" when the mission
				// count is 15.
				coinLabel.text = "0/" + Controller.SharedController().GetMissionCount();
			}
			
			int level = Controller.SharedController().GetLevel();
			float size = 1;
			
			// Scale grows with the level in steps. Level 5 gives 0.44, level 13 gives 0.62, and
			// any level above 100 gives 0.99.
			if(level <= 3)
			{
				size = 0.3f;
			}
			else if(level <= 6)
			{
				size = 0.44f;
			}
			else if(level <= 12)
			{
				size = 0.55f;
			}
			else if(level <= 20)
			{
				size = 0.62f;
			}
			else if(level <= 50)
			{
				size = 0.75f;
			}
			else if(level <= 100)
			{
				size = 0.83f;
			}
			else
			{
				size = 0.99f;
			}
			
			transform.localScale = new Vector3(size,size,size);
		}
		
		lightPosts = 0;
		containersCount = 0;
		tackleCount = 0;
		onPallet = false;
		
		// Lets the model's default clip play once before switching to the idle loop.
		StartCoroutine(PlayIdleAnimation());
	}
	
	/// <summary>
	/// Waits for the default clip's length, then plays idle clip 1, unless a throw or tackle has
	/// started in the meantime.
	/// </summary>
	IEnumerator PlayIdleAnimation()
	{
		yield return new WaitForSeconds(model.animation.clip.length);
		
		if(state != GoatState.kGoatStateThrow)
		{
			ShowSmokePuff(false);
			PlayAnimation(1);
		}
	}
	
	void OnCollisionEnter(Collision other) 
	{
		// Landing on terrain ends a jump by returning to idle. It ends an explosion fall by
		// setting the death state and starting GetBackExplodeNormal after 2 seconds.
		if(other.gameObject.CompareTag("TerrainTag")) 
		{
			if(state == GoatState.kGoatStateJumpingDown)
			{
				state = GoatState.kGoatStateIdle;
			}
			else if(state == GoatState.kGoatStateExplodingDown)
			{
				state = GoatState.kGoatStateDeath;
				StartCoroutine(GetBackExplodeNormal(2));
			}
		}
		else if(other.gameObject.name == "Gas_Tank")
		{
			// Renaming stops later contacts with the same tank from entering this branch again. It
			// also makes Hit score the tank through its "Gas_Tank2" case.
			other.gameObject.name = "Gas_Tank2";
			SoundManager.SharedController().PlayExplosionSound();
			GameObject explosionEffect = Instantiate(GameController.SharedController().explosionEffect) as GameObject;
			
			// Parented to the goat so the blast follows it. The copy is destroyed after 6 seconds.
			explosionEffect.transform.parent = transform;
			explosionEffect.transform.position = transform.position;
			
			explosionEffect.SetActive(true);
			
			if(Controller.SharedController())
			{
			}
			
			Destroy(explosionEffect, 6);
			
			// Damage is applied one second after the contact, not at once.
			StartCoroutine(StartExplosion());
		}
	}
	
	/// <summary>
	/// Waits 1 second, then applies damage within a radius of 20 around the goat collider's current
	/// center.
	/// </summary>
	IEnumerator StartExplosion()
	{
		yield return new WaitForSeconds(1);
		
		ExplosionDamage(collider.bounds.center, 20);
	}
	
	/// <summary>
	/// Finds every collider in the sphere and skips the goat itself and terrain. Only objects
	/// carrying ObjectScript or HumanScript are affected: each receives AddExplosionForce with the
	/// goat's position, then goes through Hit with shouldHide set, so the score is reported with an
	/// empty tag.
	/// </summary>
	void ExplosionDamage(Vector3 center, float radius) 
	{
		Collider[] hitColliders = Physics.OverlapSphere(center, radius);
		int i = 0;
		while (i < hitColliders.Length) 
		{
			if(hitColliders[i].gameObject != this.gameObject && hitColliders[i].tag != "TerrainTag")
			{
				if(hitColliders[i].gameObject.GetComponent<ObjectScript>() || hitColliders[i].gameObject.GetComponent<HumanScript>())
				{
					hitColliders[i].SendMessage("AddExplosionForce", transform.position, SendMessageOptions.DontRequireReceiver);
					
					Hit(hitColliders[i].gameObject,true);
				}
			}
			
			i++;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// IsOnPallet both detects a pallet below and tells that pallet to start or stop rising, so
		// this must run every frame.
		isElevating = IsOnPallet();
		
		if(isElevating)
		{
			// Lifts the goat 0.1 units per frame, so the rise rate follows the frame rate.
			// FixedUpdate zeroes velocity meanwhile so physics does not fight the lift.
			transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
		}
		else
		{
			if(onPallet && !isElevating)
			{
				// After a pallet ride the goat is held at most at height 5.5. The map bounds are
				// not applied while it stands on a pallet.
				if(transform.position.y > 5.5f)
				{
					transform.position = new Vector3(transform.position.x, 5.5f, transform.position.z);
				}
			}
			else
			{
				// Each axis is clamped on its own. With the default bounds, an x of 500 becomes
				// 498 and a z of 1 becomes 2.5.
				if(transform.position.x > xUpLimit )
				{
					transform.position = new Vector3(xUpLimit, transform.position.y, transform.position.z);
				}
				else if(transform.position.x < xDownLimit )
				{
					transform.position = new Vector3(xDownLimit, transform.position.y, transform.position.z);
				}
				
				if(transform.position.z > zUpLimit )
				{
					transform.position = new Vector3(transform.position.x, transform.position.y, zUpLimit);
				}
				else if(transform.position.z < zDownLimit)
				{
					transform.position = new Vector3(transform.position.x, transform.position.y, zDownLimit);
				}
			}
		}
		
		
		if(hasDied)
		{
		}
	}
	
	void FixedUpdate()
	{
		// A dying goat gets no scripted motion at all.
		if(state == GoatState.kGoatStateDying)
		{
			return;
		}
		
		if(isElevating)
		{
			rigidbody.velocity = Vector3.zero;
			return;
		}
		
		Rigidbody rb = rigidbody;
		Transform t = transform;
		
		float explosionForce = 200;
		

	    // Moving states build velocity from the goat's facing direction.
	    if(state == GoatState.kGoatStateWalking || state == GoatState.kGoatStateRunning || state == GoatState.kGoatStateAttack)
		{
			Vector3 vec = transform.TransformDirection(Vector3.forward); 
			
			// After CreateRagdoll the forward z part is replaced by the signs of the input. A turn
			// rate inside (-30, 30) gives 0. A left turn with forward input, or a right turn with
			// backward input, gives 1. The other two sign pairs give -1. The result is negated
			// when the facing direction's x is negative. For example, x = -40, y = 5 and facing x
			// < 0 gives z = -1.
			if(hasDied)
			{
				if(movingVec.x < 30 && movingVec.x > -30)
				{
					vec.z = 0;
				}
				else if((movingVec.x < 0 && movingVec.y > 0) || (movingVec.x > 0 && movingVec.y < 0))
				{
					vec.z = 1;
				}
				else if((movingVec.x < 0 && movingVec.y < 0) || (movingVec.x > 0 && movingVec.y > 0))
				{
					vec.z = -1;
				}
				
				if(vec.z != 0 && vec.x < 0)
				{
					vec.z *= -1;
				}
			}
			
			// Turns about the Y axis at movingVec.x degrees per second; for example, 90 gives a
			// quarter turn each second.
			t.Rotate(0, movingVec.x * Time.deltaTime, 0);
			
			if(!rb)
			{
				return;
			}
			// Replaces the whole velocity, including its vertical part. With y = 4 the speed is 6
			// units per second along vec.
			rb.velocity = vec * movingVec.y * 1.5f;
			
			// Since the line above drops gravity's effect, an airborne live goat is pushed down at
			// 20 units per second instead.
			if(!IsGrounded() && !hasDied)
			{
				rb.velocity = new Vector3(rb.velocity.x, -20, rb.velocity.z);
			}
		}
		else if(state == GoatState.kGoatStateExploding)
		{
			// Each physics step pushes outward from the goat's own position with force 200 within
			// radius 10.
			rb.AddExplosionForce(explosionForce, t.position, 10f);
		}	
		else if(state == GoatState.kGoatStateJumpingUp)
		{
			// Scaled by the frame time, so at a 0.02 s fixed step this adds 700 units of upward
			// force per step.
			rb.AddForce(Vector3.up*Time.deltaTime*35000);
		}
		
		if(state == GoatState.kGoatStateJumpingDown && state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown)
		{
			// Both falling states are pulled down at 50000 * deltaTime, which is 1000 per step at
			// a 0.02 s step.
			rb.AddForce(Vector3.down*Time.deltaTime*50000);
		}
		else if(state == GoatState.kGoatStateExplodingDown)
		{
			rb.AddForce(Vector3.down*Time.deltaTime*50000);
		}
		else if(state == GoatState.kGoatStateAttack)
		{
			// In the attack state the velocity set above is cleared, so the goat can turn but does
			// not travel.
			rb.velocity = Vector3.zero;
		}
	}

	public static GoatController SharedController()
	{
		// Returns the first goat that ran Awake, or null before any has.
		return sharedInstance;
	}
	
	public GoatState State
	{
		get { return state; }
	}
	
	public float Speed
	{
		get { return movingVec.y; }
	}
	
	/// <summary>
	/// Waits the given time, then tries to return to idle through BecomeIdle's own guards.
	/// </summary>
	IEnumerator BecomeIdleAgain(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		BecomeIdle();
	}
	
	IEnumerator BecomeIdleAgain2(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		// BecomeIdle refuses to leave the throw state. Switching to jumping-down first lets a
		// finished throw or tackle fall through to idle.
		state = GoatState.kGoatStateJumpingDown;
		
		BecomeIdle();
	}
	
	public void Attack()
	{
		// Plays attack clip 10 without changing state. isAttackingAnim then stops Run, Walk and
		// BecomeIdle from replacing the clip until GetToIdle clears it.
		if(!hasDied)
		{
			if(state == GoatState.kGoatStateIdle || state == GoatState.kGoatStateRunning || state == GoatState.kGoatStateWalking)
			{
				float waitTime = PlayAnimation(10);
				
				isAttackingAnim = true;
				
				StartCoroutine(GetToIdle(waitTime));
			}
		}
	}
	
	public void BreathFire()
	{
		if(!hasDied && !isBreathingFire)
		{
		}
	}
	
	/// <summary>
	/// Clears the fire flag after the delay and asks for idle.
	/// </summary>
	IEnumerator ToggleBreathFire(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		isBreathingFire = false;
		
		BecomeIdle();
	}
	
	/// <summary>
	/// After the attack clip, restores the loop that matches the current state: idle uses clip 1,
	/// running uses 2 and walking uses 8. When the goat has died or is throwing, isAttackingAnim
	/// stays set.
	/// </summary>
	IEnumerator GetToIdle(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		if(!hasDied && state != GoatState.kGoatStateThrow)
		{
			if(state == GoatState.kGoatStateIdle)
			{
				ShowSmokePuff(false);
				PlayAnimation(1);
			}
			else if(state == GoatState.kGoatStateRunning)
			{
				ShowSmokePuff(true);
				PlayAnimation(2);
			}
			else if(state == GoatState.kGoatStateWalking)
			{
				ShowSmokePuff(true);
				PlayAnimation(8);
			}
			
			isAttackingAnim = false;
		}
	}
	
	public void Run(Vector2 moveVelocity)
	{
		// The input is stored even when the state can't change, so an existing run or walk takes
		// the new steering at once.
		movingVec = moveVelocity;
		
		// Running again while already running does not restart the sound or the animation. Jumps,
		// attacks, explosions and throws block the switch.
		if(state != GoatState.kGoatStateRunning && state != GoatState.kGoatStateJumpingUp && state != GoatState.kGoatStateJumpingDown && state != GoatState.kGoatStateAttack && state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown && state != GoatState.kGoatStateThrow)
        {   
			state = GoatState.kGoatStateRunning;
			
			SoundManager.SharedController().PlayGoatMove();
			
			if(!hasDied && !isAttackingAnim)
			{
				// Skipped after death or during an attack clip, so the state changes while the
				// current animation keeps playing.
				PlayAnimation(2);
				ShowSmokePuff(true);
			}
		}
	}
	
	/// <summary>
	/// Same as Run, but enters the walking state and plays clip 8.
	/// </summary>
	public void Walk(Vector2 moveVelocity)
	{
		movingVec = moveVelocity;
		
		if(state != GoatState.kGoatStateWalking && state != GoatState.kGoatStateJumpingUp && state != GoatState.kGoatStateJumpingDown && state != GoatState.kGoatStateAttack && state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown && state != GoatState.kGoatStateThrow)
        {   
			state = GoatState.kGoatStateWalking;
			
			SoundManager.SharedController().PlayGoatMove();
			
			if(!hasDied && !isAttackingAnim)
			{
				PlayAnimation(8);
				ShowSmokePuff(true);
			}
		}
	}
	
	public void BecomeIdle()
	{
		// Does nothing from dying, death or throw. Throws leave only through BecomeIdleAgain2,
		// which changes the state first.
		if(state != GoatState.kGoatStateIdle && state != GoatState.kGoatStateDying && state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateThrow)
        {
			state = GoatState.kGoatStateIdle;
			
			SoundManager.SharedController().StopGoatMove();
			
			if(!hasDied && !isAttackingAnim)
			{
				PlayAnimation(1);
				ShowSmokePuff(false);
			}
		}
	}
	
	void ShowSmokePuff(bool show)
	{
	}
	
	/// <summary>
	/// Scores a struck object by testing its name against substrings in a fixed order, and the
	/// first match wins. That is why "Carrot" is tested before "Car", and the first car branch
	/// excludes "Cargo" and "Cart". A name matching no branch keeps score 0 and an empty tag, and
	/// is still reported.
	/// </summary>
	public void Hit(GameObject obj, bool shouldHide = false)
	{
		if(state == GoatState.kGoatStateExploding || state == GoatState.kGoatStateExplodingDown || state == GoatState.kGoatStateDeath || state == GoatState.kGoatStateDying || hasDied)
        {
		}
		else if (state == GoatState.kGoatStateExploding && state == GoatState.kGoatStateExplodingDown)
		{
			return;
		}
		
		string name = obj.name;
		
		int score = 0;
		string tag = string.Empty;
		// Kept so the kill-count sounds below fire only on the hit that reaches a threshold.
		int previousKillings = totalKillings;
		
		GameObject effect = null;
		
		int missionNumber = 0;
		int envNumber = 0;
		// With no Controller, both values stay 0.
		if(Controller.SharedController()) 
		{
			missionNumber = Controller.SharedController().missionNumber;
			envNumber = Controller.SharedController().envNumber;
		}

		

		if(name.Contains("Barrel"))
		{
			score = 1;
			// "Barrel6" adds a water sound on top of the normal barrel sound; its score is still
			// 1.
			if(name.Contains("Barrel6"))
			{
				SoundManager.SharedController().PlayWaterSound();
			}
			tag = "Barrel";
			
			SoundManager.SharedController().PlayBarrelClip();
		}
		else if(name.Contains("Carrot"))
		{
			score = 1;
			tag = "Carrot";
			
			SoundManager.SharedController().PlayPumpkinCarrotSound();
			// The entries in cityEffects are existing scene objects, not prefabs. Several branches
			// share one entry, such as 9 for carrot and pumpkin or 8 for vehicles. They are
			// switched on here and hidden 4 seconds later, and index 13 is the highest used.
			effect = cityEffects[9];
		}
		else if(name.Contains("Car") && !name.Contains("Cargo") && !name.Contains("Cart"))
		{
			score = 10;
			tag = "Car";
			
			SoundManager.SharedController().PlayCarHitClip();
			
			effect = cityEffects[8];
		}
		else if(name.Contains("Bench"))
		{
			score = 1;
			tag = "Bench";
			SoundManager.SharedController().PlayBenchClip();
		}
		else if(name.Contains("Hammock"))
		{
			score = 1;
			tag = "Hammock";
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Crate"))
		{
			score = 1;
			tag = "Crate";
			
			SoundManager.SharedController().PlayCrateSound();
		}
		else if(name.Contains("Pack"))
		{
			score = 1;
			tag = "Pack";
			
			SoundManager.SharedController().PlayPackSound();
		}
		else if(name.Contains("Gas_Tank2"))
		{
			score = 5;
			
			tag = "Gas Tank";
			
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Ladder"))
		{
			score = 2;
			
			tag = "Ladder";
			
			SoundManager.SharedController().PlayLadderSound();
		}
		else if(name.Contains("football"))
		{
			// The highest single score in this table.
			score = 100;
			
			tag = "Football";
			effect = cityEffects[13];
			
			SoundManager.SharedController().PlayFootballSound();
		}
		else if(name.Contains("Chair") || name.Contains("chair"))
		{
			score = 2;
			
			tag = "Chair";
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Evac"))
		{
			score = 5;
			
			tag = "Stairs";
			
			SoundManager.SharedController().PlayEvacSound();
		}
		else if(name.Contains("Stool") || name.Contains("stool"))
		{
			score = 2;
			
			tag = "Stool";
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Sofa") || name.Contains("sofa"))
		{
			score = 2;
			
			tag = "Sofa";
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Bar") || name.Contains("bar"))
		{
			score = 5;
			
			tag = "Bar";
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Bed") || name.Contains("bed"))
		{
			score = 5;
			
			tag = "Bed";
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Screen") || name.Contains("screen"))
		{
			score = 5;
			
			tag = "Screen";
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Shelf") || name.Contains("shelf"))
		{
			score = 5;
			
			tag = "Shelf";
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Sink") || name.Contains("sink"))
		{
			score = 5;
			
			tag = "Sink";
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("NightStand"))
		{
			score = 5;
			
			tag = "Night Stand";
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Plant"))
		{
			score = 5;
			
			tag = "Plant";
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("FlowerPot"))
		{
			score = 5;
			
			tag = "Flower Pot";
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Lamp"))
		{
			score = 2;
			
			tag = "Lamp";
			
			SoundManager.SharedController().PlayMetalSound();
			SoundManager.SharedController().PlayBoltClip();
			
			effect = cityEffects[4];
		}
		else if(name.Contains("Rope"))
		{
			score = 2;
			
			tag = "Rope";
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Table"))
		{
			score = 2;
			
			tag = "Table";
			
			SoundManager.SharedController().PlayTableSound();
		}
		else if(name.Contains("Wheel"))
		{
			score = 2;
			
			tag = "Wheel";
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Lumber"))
		{		
			score = 4;
			
			tag = "Lumber";
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Pumpkin"))
		{
			score = 2;
			
			tag = "Pumpkin";
			
			SoundManager.SharedController().PlayPumpkinCarrotSound();
			effect = cityEffects[9];
		}
		else if(name.Contains("Watermelon"))
		{
			score = 2;
			
			tag = "Watermelon";
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Watertank"))
		{
			score = 2;
			
			tag = "Water Tank";
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Well"))
		{
			score = 5;
			
			tag = "Well";
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Rock"))
		{
			score = 2;
			
			tag = "Rock";
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Trough"))
		{
			score = 4;
			
			tag = "Trough";
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Straw"))
		{
			score = 4;
			
			tag = "Straw";
			
			if(name.Contains("Straw2"))
			{
				effect = cityEffects[6];
			}
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Pallet"))
		{
			score = 1;
			
			tag = "Pallet";
			
			SoundManager.SharedController().PlayPalletClip();
		}
		else if(name.Contains("Box"))
		{
			score = 1;
			tag = "Box";
			
			if(name.Contains("Box2"))
			{
				SoundManager.SharedController().PlayArrowRainSound();
			}
			else if(name.Contains("Box1"))
			{
				effect = cityEffects[7];
				SoundManager.SharedController().PlayWoodSound();
			}
			else
			{
				SoundManager.SharedController().PlayWoodSound();
			}
		}
		else if(name.Contains("Pipe"))
		{
			score = 5;
			tag = "Pipe";
			
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Road_Barrier"))
		{
			score = 5;
			
			tag = "Road Barrier";
			
			SoundManager.SharedController().PlayRoadBarrierClip();
		}
		else if(name.Contains("Signboard"))
		{
			score = 3;
			
			tag = "Signboard";
			
			SoundManager.SharedController().PlaySignboardClip();
		}
		else if(name.Contains("Boat"))
		{
			score = 3;
			tag = "Boat";
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Brazier"))
		{
			score = 3;
			tag = "Brazier";
			
			SoundManager.SharedController().PlayBrazierSound();
		}
		else if(name.Contains("BusStop"))
		{
			score = 3;
			tag = "Bus Stop";
			
			SoundManager.SharedController().PlayBusStopClip();
		}
		else if(name.Contains("Bucket"))
		{
			score = 2;
			tag = "Bucket";
			
			SoundManager.SharedController().PlayBucketSound();
		}
		else if(name.Contains("StreetlightCopter"))
		{
			score = 3;
			tag = "Streetlight";
			
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Streetlight"))
		{
			score = 3;
			tag = "Streetlight";
			
			effect = cityEffects[4];
			
			SoundManager.SharedController().PlayBoltSound();
			SoundManager.SharedController().PlayMetalSound();
			
			lightPosts++;
			
			// Only the twentieth streetlight hit triggers this. The fire rain object is destroyed
			// after 30 seconds, and the message is hidden after 2.
			if(lightPosts == 20)
			{
				GameController.SharedController().SwitchLights();
				fireRainEffect.SetActive(true);
				Destroy(fireRainEffect, 30);
				
				
				GameController.SharedController().msgLabel.gameObject.SetActive(true);
				GameController.SharedController().msgLabel.text = "Fire Rain";
				StartCoroutine(HideMsgLabel());
			}
		}
		else if(name.Contains("Tire"))
		{
			score = 1;
			tag = "Tire";
			
			SoundManager.SharedController().PlayTireClip();
		}
		else if(name.Contains("Cabbage"))
		{
			score = 1;
			tag = "Cabbage";
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Cliff"))
		{
			score = 2;
			tag = "Cliff";
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Shroom"))
		{
			// Mushrooms give no score and an empty tag; instead they extend the time on the game
			// controller.
			tag = string.Empty;
			
			effect = cityEffects[5];
			
			SoundManager.SharedController().PlayShroomSound();
			
			GameController.SharedController().IncreaseTime();
		}
		else if(name.Contains("Trash"))
		{
			score = 1;
			tag = "TrashCan";
			SoundManager.SharedController().PlayTrashClip();
		}
		else if(name.Contains("Tree"))
		{
			score = 10;
			tag = "Tree";
			SoundManager.SharedController().PlayTreeSound();
			SoundManager.SharedController().PlayFallingLeavesClip();
			
			effect = cityEffects[0];
		}
		else if(name.Contains("Umbrella") || name.Contains("Unmbrella"))
		{
			score = 3;
			
			tag = "Umbrella";
			
			SoundManager.SharedController().PlayWoodSound();
			
		}
		else if(name.Contains("Powrbox"))
		{
			score = 2;
			
			tag = "Powerbox";
			
			SoundManager.SharedController().PlayPowerBoxSound();
			
			effect = cityEffects[12];
		}
		else if(name.Contains("Gas_Banner"))
		{
			score = 15;
			
			tag = "Gas Banner";
			
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Grill"))
		{
			score = 2;
			
			tag = "Grill";
			
			SoundManager.SharedController().PlayGrillSound();
		}
		else if(name.Contains("Gas_bottle"))
		{
			score = 2;
			
			tag = "Gas Bottle";
			
			SoundManager.SharedController().PlayGasBottleSound();
		}
		else if(name.Contains("Metal_Fance") || name.Contains("Metal_Fence2"))
		{
			score = 5;
			
			tag = "Metal Fence";
			
			SoundManager.SharedController().PlayMetalFence();
			
			// The gastroid is activated only for objects tagged "MetalFence", not for every metal
			// fence name.
			if(GameController.SharedController().gastroid && obj.tag.Equals("MetalFence"))
			{
				GameController.SharedController().gastroid.Activate();
			}
		}
		else if(name.Contains("Fence") || name.Contains("fence"))
		{
			score = 2;
			
			tag = "Fence";
			
			SoundManager.SharedController().PlayFenceSound();
			
			effect = cityEffects[1];
		}
		else if(name.Contains("Hydrant"))
		{
			score = 2;
			
			tag = "Hydrant";
			
			SoundManager.SharedController().PlayMetalSound();
			
			GameController.SharedController().IncreaseHydrants();
		}
		else if(name.Contains("Hydrant1"))
		{
			score = 2;
			
			tag = "Hydrant";
			
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Mailbox"))
		{
			score = 2;
			tag = "Mailbox";
			
			SoundManager.SharedController().PlayMailboxSound();
			
			effect = cityEffects[11];
		}
		else if(name.Contains("Cargo"))
		{
			score = 2;
			tag = "Cargo";
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Cart"))
		{
			score = 2;
			tag = "Cart";
			
			SoundManager.SharedController().PlayCartSound();
		}
		else if(name.Contains("Fishnet"))
		{
			score = 2;
			tag = "Fishnet";
			
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("BeachNet"))
		{
			score = 2;
			tag = "Beach Net";
			
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Flowers"))
		{
			score = 2;
			tag = "Flowers";
			
			SoundManager.SharedController().PlayFlowerSound();
		}
		else if(name.Contains("Food"))
		{
			score = 2;
			tag = "Food";
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Garbage"))
		{
			score = 2;
			tag = "Garbage";
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Car"))
		{
			score = 10;
			
			tag = "Car";
			
			SoundManager.SharedController().PlayMetalSound();
			
			SoundManager.SharedController().PlayCarHitClip();
			
			effect = cityEffects[8];
		}
		else if(name.Contains("Train"))
		{
			score = 30;
			tag = "Train";
			
			SoundManager.SharedController().PlayMetalSound();
			
			effect = cityEffects[8];
		}
		else if(name.Contains("Tash"))
		{
			score = 3;
			tag = "Trash";
			
			SoundManager.SharedController().PlayTrashClip();
		}
		else if(name.Contains("Plane"))
		{
			score = 50;
			tag = "Plane";
			
			SoundManager.SharedController().PlayMetalSound();
			
			effect = cityEffects[8];
		}
		else if(name.Contains("Huey") || name.Contains("Helicopter"))
		{
			score = 50;
			tag = "Helicopter";
			
			SoundManager.SharedController().PlayMetalSound();
			effect = cityEffects[8];
		}
		else if(name.Contains("Container"))
		{
			score = 5;
			tag = "Container";
			
			SoundManager.SharedController().PlayContainerSound();
			
			effect = cityEffects[10];
			
			containersCount++;
			
			// Like the streetlights, exactly the twentieth container starts a 30-second snow storm
			// with a 2-second message.
			if(containersCount == 20)
			{
				snowStormEffect.SetActive(true);
				Destroy(snowStormEffect, 30);
				
				
				GameController.SharedController().msgLabel.gameObject.SetActive(true);
				GameController.SharedController().msgLabel.text = "Snow Game";
				StartCoroutine(HideMsgLabel());
			}
		}
		else if(name.Contains("wall") || name.Contains("Wall"))
		{
			score = 2;
			tag = "Wall";
			
			SoundManager.SharedController().PlayWoodSound();
			
			effect = cityEffects[2];
		}
		else if(name.Contains("Billboard"))
		{
			score = 5;
			tag = "Billboard";
			
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Angela") || name.Contains("Jadine") || name.Contains("Female"))
		{
			score = 15;
			tag = "Woman";
			
			// Names containing "Ragdoll" score and play the sound without adding blood.
			if(!name.Contains("Ragdoll"))
			{
				ShowBloodEffect();
			}
			
			SoundManager.SharedController().PlayFemaleSound();
			GameController.SharedController().IncreaseKillings();
		}
		else if(name.Contains("hana") || name.Contains("mimi") || name.Contains("nana"))
		{
			score = 15;
			tag = "Girl";
			
			ShowBloodEffect();
			totalKillings++;
			
			SoundManager.SharedController().PlayFemaleSound();
		}
		else if(name.Contains("woman"))
		{
			score = 15;
			tag = "woman";
			
			ShowBloodEffect();
			totalKillings++;
			
			SoundManager.SharedController().PlayFemaleSound();
		}
		else if(name.Contains("Audience") || name.Contains("Man") || name.Contains("man")  || name.Contains("Male") || name.Contains("Marine"))
		{
			score = 15;
			tag = "Man";
			
			SoundManager.SharedController().PlayAudienceSound();
			
			if(!name.Contains("Ragdoll"))
			{
				ShowBloodEffect();
			}
			
			totalKillings++;
			GameController.SharedController().IncreaseKillings();
		}
		else if(name.Contains("Monster"))
		{
			score = 20;
			tag = "Monster";
			
			SoundManager.SharedController().PlayMonsterSound();
			
			ShowBloodEffect();
		}
		else if(name.Contains("medieval"))
		{
			score = 15;
			tag = "Knight";
			
			SoundManager.SharedController().PlayAudienceSound();
			
			ShowBloodEffect();
			
			totalKillings++;
		}
		else if(name.Contains("Cow"))
		{
			score = 5;
			tag = "Cow";
			
			SoundManager.SharedController().PlayAnimalSound();
		}
		else if(name.Contains("Grizzly") || name.Contains("Bear"))
		{
			score = 5;
			tag = "Bear";
			
			SoundManager.SharedController().PlayAnimalSound();
		}
		else if(name.Contains("Deer"))
		{
			score = 5;
			tag = "Deer";
			
			ShowBloodEffect();
			
			SoundManager.SharedController().PlayAnimalSound();
		}
		else if(name.Contains("Chicken"))
		{
			score = 2;
			tag = "Chicken";
			ShowBloodEffect();
		}
		else if(name.Contains("Cock"))
		{
			score = 2;
			tag = "Cock";
			ShowBloodEffect();
		}
		else if(name.Contains("Horse"))
		{
			score = 5;
			tag = "Horse";
			
			SoundManager.SharedController().PlayHorseSound();
			
			ShowBloodEffect();
		}
		else if(name.Contains("Sheep"))
		{
			score = 5;
			tag = "Sheep";
			
			SoundManager.SharedController().PlayAnimalSound();
		}
		else if(name.Contains("Corn"))
		{
			score = 1;
			tag = "Corn";
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("T-72"))
		{
			score = 20;
			tag = "Tank";
			
			SoundManager.SharedController().PlayT72Sound();
		}
		else if(name.Contains("Jeep"))
		{
			score = 5;
			tag = "Jeep";
			
			SoundManager.SharedController().PlayMetalSound();
		}
		
		// Turns on the chosen shared effect. Three effect names need a Reset message, sent to the
		// effect itself or to its first child. DontRequireReceiver avoids an error when nothing
		// handles the message.
		if(effect != null)
		{
			effect.SetActive(true);
			
			if(effect.name.Contains("arrowRainBase"))
			{
				effect.transform.GetChild(0).gameObject.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
			}
			else if(effect.name.Contains("sacredGround"))
			{
				effect.transform.GetChild(0).gameObject.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
			}
			else if(effect.name.Contains("zombieGrab"))
			{
				effect.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
			}
			
			StartCoroutine(HideEffect(4, effect));
		}
		
		// Hit adds at most one kill, so a previous count different from the threshold means this
		// hit just reached it.
		if(totalKillings == 20 && previousKillings != 20)
		{
			SoundManager.SharedController().PlayAnimals20Sound();
		}
		else if(totalKillings == 60 && previousKillings != 60)
		{
			SoundManager.SharedController().PlayAnimals60Sound();
		}
		
		// An explosion hit still reports its score, but with an empty tag.
		if(shouldHide)
		{
			tag = string.Empty;
		}
		
		// Mission progress is counted after the score, with the same score value.
		GameController.SharedController().UpdateScore(score, tag);
		IncreaseAchievementCount(obj, score);
	}
	
	/// <summary>
	/// Hides the shared message label 2 seconds after an event has shown it.
	/// </summary>
	IEnumerator HideMsgLabel()
	{
		yield return new WaitForSeconds(2);
		
		GameController.SharedController().msgLabel.gameObject.SetActive(false);
	}
	
	void ShowBloodEffect()
	{
		// Range with integer bounds excludes its upper bound, so any index of bloodEffects can be
		// chosen. The copy appears at the goat's position.
		GameObject bloodEffect = Instantiate(bloodEffects[UnityEngine.Random.Range(0,bloodEffects.Length)]) as GameObject;
		bloodEffect.transform.position = transform.position;
		bloodEffect.SetActive(true);
		
		eatingSource.Play();
	}
	
	/// <summary>
	/// Counts a hit toward the active mission. The object's name is reduced to one keyword by the
	/// first matching rule, and tag checks then replace it with "Gastaroid". When the mission text
	/// names that keyword, or contains "Any " or "Points", the count rises. An object already on
	/// layer 15 is skipped unless the mission counts points.
	/// </summary>
	void IncreaseAchievementCount(GameObject obj, int score)
	{
		if(!Controller.SharedController())
		{
			return;
		}
		
		if(Controller.SharedController().isMissions)
		{
			string missionInfo = Controller.SharedController().GetMissionInfo();
			string name = obj.name;
		
			if(name.Contains("Metal_Fance1") || name.Contains("Metal_Fence2"))
			{
				name = "Metal Fence";
			}
			else if(name.Contains("Box1"))
			{
				name = "Box";
			}
			else if(name.Contains("Metal"))
			{
				name = "Metal";
			}
			else if(name.Contains("Fence"))
			{
				name = "Fence";
			}
			else if(name.Contains("BusStop"))
			{
				name = "Bus Stop";
			}
			else if(name.Contains("Sign"))
			{
				name = "Sign";
			}
			else if(name.Contains("Bench"))
			{
				name = "Bench";
			}
			else if(name.Contains("Car1A") || name.Contains("Car1B"))
			{
				name = "Truck";
			}
			else if(name.Contains("Car7A"))
			{
				name = "Tractor";
			}
			else if(name.Contains("Car") && !name.Contains("Carrot") && !name.Contains("Cargo") && !name.Contains("Cart"))
			{
				name = "Car";
			}
			else if(name.Contains("football"))
			{
				name = "Football";
			}
			else if(name.Contains("Hydrant"))
			{
				name = "Hydrant";
			}
			else if(name.Contains("Wall") || name.Contains("wall"))
			{
				name = "Wall";
			}
			else if(name.Contains("Gas_Tank"))
			{
				name = "Gas";
			}
			else if(name.Contains("Male") || name.Contains("male") || name.Contains("Marine"))
			{
				name = "Tackle";
			}
			else if(name.Contains("Marine") && Application.loadedLevelName.Equals("GamePlayScene1"))
			{
				name = "Marine";
			}
			else if(name.Contains("Tree") || name.Contains("tree"))
			{
				name = "Tree";
			}
			else if(name.Contains("Container") || name.Contains("container"))
			{
				name = "Container";
			}
			else if(name.Contains("Streetlight"))
			{
				name = "Street";
			}
			else if(name.Contains("Trash") || name.Contains("trash"))
			{
				name = "Trash";
			}
			else if(name.Contains("barrel") || name.Contains("Barrel"))
			{
				name = "Barrel";
			}
			else if(name.Contains("Carrot") || name.Contains("carrot"))
			{
				name = "Carrot";
			}
			else if(name.Contains("Helicopter"))
			{
				name = "Helicopter";
			}
			else if(name.Contains("Horse"))
			{
				name = "Horse";
			}
			else if(name.Contains("Pack"))
			{
				name = "Pack";
			}
			else if(name.Contains("Plane"))
			{
				name = "plane";
			}
			else if(name.Contains("Train"))
			{
				name = "Train";
			}
			else if(name.Contains("Umbrella"))
			{
				name = "Umbrella";
			}
			else if(name.Contains("Powrbox"))
			{
				name = "Powerbox";
			}
			else if(name.Contains("Trash"))
			{
				name = "Trash";
			}
			else if(name.Contains("T-72"))
			{
				name = "Tank";
			}
			else if(name.Contains("Huey"))
			{
				name = "Helicopter";
			}
		
			if(obj.tag.Contains("MetalFence") || obj.tag.Contains("MetalFence2"))
			{
				name = "Gastaroid";
			}
		
			// Layer 15 marks objects that have already counted. In a points mission that mark is
			// ignored, so the same object can add score again.
			if((!missionInfo.Contains(name) && !missionInfo.Contains("Any ") && !missionInfo.Contains("Points")) || (obj.layer == 15 && !missionInfo.Contains("Points")))
			{		
				return;
			}
		
			// Points missions add the hit's score and the others add one. For example, with a
			// mission count of 10, achCount 8 and a score of 5, the total becomes 13 and is
			// clamped to 10 below.
			if(missionInfo.Contains("Points"))
			{			
				achCount += score;
			}
			else
			{
				achCount++;
			}
		
			obj.layer = 15;
		
			if(achCount > Controller.SharedController().GetMissionCount())
			{
				achCount = Controller.SharedController().GetMissionCount();
			}
		
			// Label shows progress as "achCount/total", for example "10/10" once complete.
			coinLabel.text = "" + achCount + "/" + Controller.SharedController().GetMissionCount();
			
			print ("achCount= " + achCount + " name= " + name);
			
			float maxAch =  Controller.SharedController().GetMissionCount();
			// Once the target is reached, every later counted hit calls EndMissions again.
			// isFireworksPlayed keeps the fireworks to a single showing.
			if(achCount >= maxAch)
			{
				GameController.SharedController().EndMissions(false);
				
				if(fireworks && !isFireworksPlayed && !fireworks.activeSelf)
				{
					isFireworksPlayed = true;
					fireworks.SetActive(true);
					StartCoroutine(HideEffect(4, fireworks));
				}
			}
		}
	}
	
	/// <summary>
	/// Switches an effect off after the delay. Hit and the fireworks use a 4-second delay.
	/// </summary>
	IEnumerator HideEffect(float delay, GameObject effect)
	{
		yield return new WaitForSeconds(delay);
		
		effect.SetActive(false);
	}
	
	public void Jump() 
	{	
		// The public jump always uses clip 9.
		Jump(9);
	}
	
	public void Tackle() 
	{	
		// Blocked while jumping, dead or already throwing. The tackle stops the goat, enters the
		// throw state and plays clip 12, and BecomeIdleAgain2 ends it once the clip has run.
		if(state != GoatState.kGoatStateJumpingUp && state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateJumpingDown && state != GoatState.kGoatStateThrow)
		{
			rigidbody.velocity = Vector3.zero;
			
			state = GoatState.kGoatStateThrow;
			
			float waitTime = PlayAnimation(12);
			tackleCount++;
	
			ShowSmokePuff(false);
			
			StopCoroutine("BecomeIdleAgain2");
			StartCoroutine(BecomeIdleAgain2(waitTime));
		}
	}
	
	/// <summary>
	/// Ends the mission one second after it is started.
	/// </summary>
	IEnumerator EndMissions()
	{
		yield return new WaitForSeconds(1);
		GameController.SharedController().EndMissions(false);
	}
	
	void Jump(int animNumber) 
	{	
		// Starts the upward force in FixedUpdate. The timings scale with the clip's length: with
		// clip 9 lasting 0.8 s, the descent starts at 1.0 s and the normal animation returns at
		// 2.0 s. Clip numbers other than 9 and 10 never schedule a descent here.
		if(state != GoatState.kGoatStateJumpingUp && state != GoatState.kGoatStateDeath  && state != GoatState.kGoatStateJumpingDown && state != GoatState.kGoatStateThrow)
		{
			state = GoatState.kGoatStateJumpingUp;

			float waitTime = PlayAnimation(animNumber);
	
			ShowSmokePuff(false);
	
			SoundManager.SharedController().PlayGoatJumpSound();
			StartCoroutine(ChangeToNormalAnim(waitTime * 2.5f));
			
			if(animNumber == 9)
			{
				StartCoroutine(JumpDown(waitTime * 1.25f));
			}
			else if(animNumber == 10)
			{
				StartCoroutine(JumpDown(waitTime * .25f));
			}
		}
	}
	
	/// <summary>
	/// After a jump, returns to the run loop if running, leaves a throw animation alone, and
	/// otherwise plays idle clip 1.
	/// </summary>
	IEnumerator ChangeToNormalAnim(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		if(state == GoatState.kGoatStateRunning)
		{
			ShowSmokePuff(true);
			PlayAnimation(2);
		}
		else if(state == GoatState.kGoatStateThrow)
		{
			
		}
		else
		{
			ShowSmokePuff(false);
			PlayAnimation(1);
		}
	}
	
	IEnumerator JumpDown(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		// Changes the state only if the goat is still rising, so a state set meanwhile, such as a
		// throw or an explosion, wins.
		if(state == GoatState.kGoatStateJumpingUp)
		{
			state = GoatState.kGoatStateJumpingDown;
		}
	}
	
	public void Explode()
	{
        // Plays clip 5 and pushes outward in FixedUpdate for 1.5 seconds, then falls until the
        // terrain contact in OnCollisionEnter sets the death state.
        if(state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown)
        {
			state = GoatState.kGoatStateExploding;
			
			PlayAnimation(5);
			
			StartCoroutine(ExplodeDown(1.5f));
		}
	}
	
	IEnumerator ExplodeDown(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		// The fall starts only if nothing else has replaced the exploding state.
		if(state == GoatState.kGoatStateExploding)
		{
			state = GoatState.kGoatStateExplodingDown;
		}
	}
	
	void GetAllAnimations()
	{
		// Fills the index-to-name table that PlayAnimation relies on, in the Animation component's
		// own order.
		foreach (AnimationState animState in model.animation) 
		{
			animations.Add(animState.name);
		}
	}
	
	public void Throw()
	{
		if(state != GoatState.kGoatStateJumpingUp && state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateJumpingDown && state != GoatState.kGoatStateThrow)
		{
			// Stops the goat and shows the football. At 45% of the throw clip the football is
			// hidden and a bomb is created; with a 2-second clip that happens at 0.9 s.
			rigidbody.velocity = Vector3.zero;
			state = GoatState.kGoatStateThrow;
			float waitTime = PlayAnimation(11);
			
			StopCoroutine("BecomeIdleAgain2");
			StartCoroutine(BecomeIdleAgain2(waitTime));
			
			StartCoroutine(HideFootball(waitTime*.45f));
			StartCoroutine(CreateBomb(waitTime*.45f));
			
			footBall.SetActive(true);
			
			ShowSmokePuff(false);
		}
	}
	
	IEnumerator CreateBomb(float delay)
	{
		yield return new WaitForSeconds(delay);
		GameController.SharedController().InitalizeBomb();
	}
	
	IEnumerator HideFootball(float delay)
	{
		yield return new WaitForSeconds(delay);
		footBall.SetActive(false);
	}
	
	/// <summary>
	/// Stops every playing clip first, so only the chosen clip runs. Returns that clip's length so
	/// callers can time their follow-up coroutines. An index beyond the list throws.
	/// </summary>
	public float PlayAnimation (int index) 
	{
		model.animation.Stop();
		model.animation.Play(animations[index]);
		
		return model.animation.GetClip(animations[index]).length;
	}
	
	IEnumerator GetBackToNormal(float delay)
    {
		yield return new WaitForSeconds(delay);
		
		// The state is set to idle before the calls below. With on-screen controls in use, Run
		// with a zero vector then switches to the running state with no speed.
		if(state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown && state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateDying && state != GoatState.kGoatStateThrow)
        {
			state = GoatState.kGoatStateIdle;
			
			if(GameController.SharedController().isUsingControls)
			{
				Run(Vector2.zero);
			}
			else
			{
				if(state != GoatState.kGoatStateThrow)
				{
					BecomeIdle();
				}
			}
		}
    }
    
    /// <summary>
    /// After the delay, tries BecomeIdle unless a throw is under way; BecomeIdle applies its own
    /// state guards.
    /// </summary>
    IEnumerator GetBackExplodeNormal(float delay)
    {
		yield return new WaitForSeconds(delay);
		
		if(state != GoatState.kGoatStateThrow)
		{
			BecomeIdle();
		}
    }

	/// <summary>
	/// Sets the wrap mode for the whole Animation component, not for a single clip.
	/// </summary>
	void MakeAnimationLoopable(bool loopable) 
	{
		if (loopable) 
		{
			model.animation.wrapMode = WrapMode.Loop;
		} 
		else 
		{
			model.animation.wrapMode = WrapMode.Once;
		}
	}
	
	bool IsGrounded() 
	{ 
		// Casts from one unit above the pivot, so the ray reaches distToGround minus one below it.
		bool wasGrounded = false;
		RaycastHit hit;

		// The two inverted masks are combined with AND, so the ray hits every layer except 4 and
		// 9.
		LayerMask layerMask = 1<<9;
		layerMask = ~layerMask;
	
		LayerMask layerMask2 = 1<<4;
		layerMask2 = ~layerMask2;
		
	    if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y + 1, transform.position.z), -Vector3.up, out hit, distToGround, layerMask.value & layerMask2.value)) 
		{	
			// Surface names move the capsule's center: sand or deck set it to 1.5 and water to
			// 2.3. Other surfaces leave it as it is.
			if(hit.transform.name.Contains("Sand") || hit.transform.name.Contains("Deck"))
			{
				SetOnSand();
			}
			else if(hit.transform.name.Contains("Water"))
			{
				SetOnWater();
			}
			
			wasGrounded = true;
		}	
		
		return wasGrounded;
	}
	
	void SetOnSand()
	{
		// Writes only when the value differs, to avoid resetting the collider on every grounded
		// step.
		if(capsuleCollider.center.y != 1.5f)
		{
			capsuleCollider.center = new Vector3(capsuleCollider.center.x, 1.5f, capsuleCollider.center.z);
		}
	}
	
	void SetOnWater()
	{
		if(capsuleCollider.center.y != 2.3f)
		{
			capsuleCollider.center = new Vector3(capsuleCollider.center.x, 2.3f, capsuleCollider.center.z);
		}
	}
	
	public void CreateRagdoll()
	{
		// Marks the goat as dead and plays clip 0, but leaves the state as it was. FixedUpdate's
		// moving branch then uses the hasDied steering.
		if(state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown && state != GoatState.kGoatStateDying)
        {
			hasDied = true;
			PlayAnimation(0);
			ShowSmokePuff(false);
		}
	}
	
	/// <summary>
	/// After the delay, forces the death state and the dead flag.
	/// </summary>
	IEnumerator DieComplete(float delay)
	{
		yield return new WaitForSeconds(delay);
			
		state = GoatState.kGoatStateDeath;
		
		hasDied = true;
	}
	
	bool IsGoingDown()
	{
		// Updates prevYPos on every call, so each call compares against the position from the
		// previous call.
		if(transform.position.y < prevYPos)
		{
			prevYPos = transform.position.y;
			return true;
		}
		else
		{
			prevYPos = transform.position.y;
			return false;
		}
	}
	
	bool IsOnPallet()
	{
		RaycastHit hit;

		// Only layer 13 is tested, with a one-unit ray straight down from the pivot.
		int layerMask = 1 << 13;
		
	    if (Physics.Raycast(transform.position, -Vector3.up, out hit, 1, layerMask)) 
		{	
			if(hit.transform.tag == "PalletTag")
			{
				onPallet = true;
				
				// Below height 5.5 the pallet is told to rise and Update lifts the goat. At or
				// above 5.5 the pallet is stopped and the height cap in Update takes over. A
				// pallet-tagged object must carry PalletScript.
				if(transform.position.y < 5.5f)
				{
					hit.transform.gameObject.GetComponent<PalletScript>().Elevate();
					return true;
				}
				else
				{
					hit.transform.gameObject.GetComponent<PalletScript>().StopElevate();
					return false;
				}
			}
			else
			{
				onPallet = false;
				return false;
			}
	    }
		
		onPallet = false;
		return false;
	}
}
