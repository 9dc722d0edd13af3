/*
 * A single persistent controller that holds the game's shared state across scenes and links it to
 * store, leaderboard and achievement services. Awake keeps the first instance, picks free or pro
 * ids and the energy refill interval, and OnEnable wires purchase and Play Games events on
 * non-iPhone builds or the KTInApp controller on iPhone. After authentication,
 * loadScoresSucceededEvent walks the high score, total kills and total score boards in turn,
 * recording ranks and adding pending run totals when shouldAdd is set. Progress (levels, missions,
 * stars, scores, kills, energy) lives in PlayerPrefs, mostly through the SaveValue/GetValue
 * encoding. Energy regenerates from a stored timestamp, one point per refillTime up to 8.
 */
using UnityEngine;
using System;
using System.Collections;
using OnePF;
using System.Collections.Generic;

public class Controller : MonoBehaviour {

	/// <summary>
	/// The surviving instance, set by the first Awake and returned by SharedController; it is null
	/// until that Awake has run.
	/// </summary>
	private static Controller sharedInstance;
	
	
	/// <summary>
	/// Chooses the pro id set, a 360 refill interval instead of 480, longer mission times, and
	/// skips the video prompt in CheckVideo.
	/// </summary>
	public bool isProVersion=false;
	

	public AudioSource source;
	public AudioListener listener;

	public AudioClip startingClip;



	/// <summary>
	/// Filled in Awake from the free or pro inspector strings below, so they hold empty or stale
	/// values until the first instance wakes.
	/// </summary>
	public static string highScoreId;
	public static string totalScoreId;
	public static string totalKillingsId;
	public static string energyRefillId;

	

	public static string iosAppId;
	public static string androidPackageName;


	public static int swarmLeaderboardId;

	public string androidProPackageName;

	public string iosProAppleId;
	public string androidFreePackageName;
	public string iosFreeAppId;
	


	/// <summary>
	/// Inspector leaderboard ids for Play Games; Awake copies them into the static android*Key
	/// fields whatever the version.
	/// </summary>
	public string androidHighScore;
	public string androidTotalScore;
	public string androidTotalKills;
	
	/// <summary>
	/// Each free/pro pair feeds one static id; Awake copies only the member that matches
	/// isProVersion.
	/// </summary>
	public string freeHighScoreGCId=string.Empty;
	public string proHighScoreGCId=string.Empty;
	
	public string freeTotalScoreGCId=string.Empty;
	public string proTotalScoreGCId=string.Empty;
	
	
	public string freeTotalKillsGCId=string.Empty;
	public string proTotalKillsGCId=string.Empty;


	/// <summary>
	/// Refill product ids are chosen by both version and platform: iPhone takes these, every other
	/// platform, the editor included, takes the android pair below.
	/// </summary>
	public string freeEnergyRefillId=string.Empty;
	public string proEnergyRefillId=string.Empty;


	public string androidFreeEnergyRefillId=string.Empty;
	public string androidProEnergyRefillId=string.Empty;

	private string[] achIds;

	
	private string gasTankKey="2eldaskdas";
	private string horsesKey="Hhalsdk";
	private string sheepKey="Soqwekdlask";
	private string heartsKey="Clawkdals";
	private string strawKey="Stlkslkd";
	private string pumpkinsKey="sadpop";
	private string cabbageKey="aspdsaldaslk";
	private string hydrantKey="zcxlk";
	private string streelightKey="sa231op";
	private string cowsKey="Ccklsadka";
	private string mailboxesKey="Maskdas";
	private string coinsKey="aslkdwqoeqlk";
	/// <summary>
	/// Unlike most keys here, this one is stored as a raw int 0 or 1 by SetRiderValue rather than
	/// through SaveValue.
	/// </summary>
	private string riderKey="Rider";
	
	
	/// <summary>
	/// UnlockLevel writes any string under these keys, and IsLevelUnlocked checks only whether the
	/// key exists, so the stored text is never read back.
	/// </summary>
	private string level2Key="Lalsdkas2";
	private string level3Key="213lkasldaskd";
	private string level4Key="dxasldksaldsak";
	private string level5Key="asdaskasldklklk";
	
	
	
	/// <summary>
	/// Prefix for per-mission unlock keys; the env and mission numbers are appended in
	/// IsMissionUnlocked and UnlockMission.
	/// </summary>
	private string missionKey="Mlksal!";
	


	[HideInInspector]
	public bool isMissions=false;
	[HideInInspector]
	public bool isDayMission=false;


	//day mission
	[HideInInspector]
	public int missionNumber;

	//env mission
	[HideInInspector]
	public int envNumber;

	
	
	
	/// <summary>
	/// These keys go through SaveValue/GetValue, so the real PlayerPrefs key is the name followed
	/// by its string hash.
	/// </summary>
	private string totalKillsKey="lkasldklkkl";
	private string totalScoreKey="ssaldsdkalkd";
	private string highScoreKey="hksakdaslk";
	
	/// <summary>
	/// Seconds since the Unix epoch at the start of the current refill interval; zero means energy
	/// has never been initialised.
	/// </summary>
	private string lastTimeKey="lTklqwkedaslklk";

	/// <summary>
	/// Current energy, held between 0 and 8 by the energy methods.
	/// </summary>
	private string energyKey="Eaksdsahdjhjh";


	private string rainMakerKey="aksdjaskjdaskjwioeq";

	private string snowManKey="sadlsaldsk";


	/// <summary>
	/// Empty until Awake copies the inspector values; authenticationSucceededEvent skips loading
	/// scores while the high score id is empty.
	/// </summary>
	public static string androidHighScoreKey=string.Empty;
	public static string androidTotalScoreKey=string.Empty;
	public static string androidTotalKillsKey=string.Empty;


	/// <summary>
	/// Seconds per regenerated energy point; the energy math divides by it, and Awake sets it
	/// before any energy call on this instance.
	/// </summary>
	[HideInInspector]
	public int refillTime=0;

	/// <summary>
	/// When true, loadScoresSucceededEvent adds killingsScore or totalScore onto the player's
	/// existing leaderboard value; authentication clears it.
	/// </summary>
	[HideInInspector]
	public static bool shouldAdd=false;

	[HideInInspector]
	public static int killingsScore=0;

	[HideInInspector]
	public static int totalScore=0;
	/// <summary>
	/// Board whose score load is pending; loadScoresSucceededEvent reads it to decide what to
	/// submit and which board to load next.
	/// </summary>
	[HideInInspector]
	public static string currentLeaderboardId;

	/// <summary>
	/// Limits the authentication retry in authenticationFailedEvent to one; Awake clears it.
	/// </summary>
	private static bool isChecked;


	/// <summary>
	/// Unity calls Awake once per instance; a second copy brought in by a later scene destroys
	/// itself and returns before touching the static ids or playing the clip.
	/// </summary>
	void Awake()
	{

		if(sharedInstance==null)
		{
			sharedInstance=this;
			
			DontDestroyOnLoad(this.gameObject);
		}
		else
		{
			Destroy(this.gameObject);
			return;
		}


		// missionNumber starts at -1, so GetMissionCount returns 0 and GetMissionInfo is empty
		// until other code sets a mission.
		isMissions=false;
		isDayMission=false;
		missionNumber=-1;
		isChecked=false;

		
		if(isProVersion)
		{

			highScoreId=proHighScoreGCId;

			totalScoreId=proTotalScoreGCId;

			totalKillingsId=proTotalKillsGCId;


			if(Application.platform==RuntimePlatform.IPhonePlayer){
				energyRefillId=proEnergyRefillId;
			}else{
				energyRefillId=androidProEnergyRefillId;
			}

			// With 360 seconds per point, refilling from 0 to 8 takes 2880 seconds; the free value
			// of 480 takes 3840.
			refillTime=360;

			iosAppId=iosProAppleId;

			androidPackageName=androidProPackageName;
		}
		

		
		else
		{

			refillTime=480;

			highScoreId=freeHighScoreGCId;
			
			totalScoreId=freeTotalScoreGCId;
			
			totalKillingsId=freeTotalKillsGCId;





			if(Application.platform==RuntimePlatform.IPhonePlayer){
				energyRefillId=freeEnergyRefillId;
			}else{
				energyRefillId=androidFreeEnergyRefillId;
			}

			iosAppId=iosFreeAppId;
			androidPackageName=androidFreePackageName;
		}



		androidHighScoreKey=androidHighScore;
		androidTotalKillsKey=androidTotalKills;
		androidTotalScoreKey=androidTotalScore;


		// The coroutine waits 0.2 seconds and only acts on iPhone.
		StartCoroutine(Authenticate());



		Reset();

		// The clip plays on a temporary AudioSource that is removed after startingClip.length
		// seconds; startingClip must be assigned because its length is read here.
		AudioSource a=gameObject.AddComponent<AudioSource>();
		a.clip=startingClip;
		a.Play();
		Destroy(a,startingClip.length);
	
	}

	void Start()
	{
	}
	
	/// <summary>
	/// iPhone registers in-app products after a one second delay; other platforms subscribe to the
	/// OpenIAB and Play Games events and start OpenIAB.
	/// </summary>
	void OnEnable()
	{
		if(Application.platform==RuntimePlatform.IPhonePlayer){
			StartCoroutine(SetupInAppIds());
		}else{
			
			//subscribe events
			OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
			OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
			OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
			OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
			OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
			OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
			OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
			OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;

			
			// checkInventory is off, so init does not query purchases itself; the query is made in
			// billingSupportedEvent once billing is reported available.
			Options options = new Options();
			options.checkInventoryTimeoutMs = 20000;
			options.discoveryTimeoutMs = 10000;
			options.checkInventory = false;
			options.verifyMode = OptionsVerifyMode.VERIFY_ONLY_KNOWN;
			options.storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, "GOOGLE_PLAY_PUBLIC_KEY_PLACEHOLDER");
			OpenIAB.init(options);

			
			GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
			GPGManager.authenticationFailedEvent += authenticationFailedEvent;
			GPGManager.licenseCheckFailedEvent += licenseCheckFailedEvent;
			
			GPGManager.profileImageLoadedAtPathEvent += profileImageLoadedAtPathEvent;
			GPGManager.finishedSharingEvent += finishedSharingEvent;
			GPGManager.userSignedOutEvent += userSignedOutEvent;
			
			GPGManager.reloadDataForKeyFailedEvent += reloadDataForKeyFailedEvent;
			GPGManager.reloadDataForKeySucceededEvent += reloadDataForKeySucceededEvent;
			GPGManager.loadCloudDataForKeyFailedEvent += loadCloudDataForKeyFailedEvent;
			GPGManager.loadCloudDataForKeySucceededEvent += loadCloudDataForKeySucceededEvent;
			
			GPGManager.updateCloudDataForKeyFailedEvent += updateCloudDataForKeyFailedEvent;
			GPGManager.updateCloudDataForKeySucceededEvent += updateCloudDataForKeySucceededEvent;
			
			GPGManager.clearCloudDataForKeyFailedEvent += clearCloudDataForKeyFailedEvent;
			GPGManager.clearCloudDataForKeySucceededEvent += clearCloudDataForKeySucceededEvent;
			
			GPGManager.deleteCloudDataForKeyFailedEvent += deleteCloudDataForKeyFailedEvent;
			GPGManager.deleteCloudDataForKeySucceededEvent += deleteCloudDataForKeySucceededEvent;
			
			GPGManager.unlockAchievementFailedEvent += unlockAchievementFailedEvent;
			GPGManager.unlockAchievementSucceededEvent += unlockAchievementSucceededEvent;
			
			GPGManager.incrementAchievementFailedEvent += incrementAchievementFailedEvent;
			GPGManager.incrementAchievementSucceededEvent += incrementAchievementSucceededEvent;
			GPGManager.revealAchievementFailedEvent += revealAchievementFailedEvent;
			GPGManager.revealAchievementSucceededEvent += revealAchievementSucceededEvent;
			
			GPGManager.submitScoreFailedEvent += submitScoreFailedEvent;
			GPGManager.submitScoreSucceededEvent += submitScoreSucceededEvent;
			
			GPGManager.loadScoresFailedEvent += loadScoresFailedEvent;
			GPGManager.loadScoresSucceededEvent += loadScoresSucceededEvent;
			
		}
	}

	/// <summary>
	/// Removes every handler on any platform; removing a handler that was never added to a C# event
	/// has no effect.
	/// </summary>
	void OnDisable(){
		OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
		
		GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
		GPGManager.licenseCheckFailedEvent -= licenseCheckFailedEvent;
		
		GPGManager.profileImageLoadedAtPathEvent -= profileImageLoadedAtPathEvent;
		GPGManager.finishedSharingEvent -= finishedSharingEvent;
		GPGManager.userSignedOutEvent -= userSignedOutEvent;
		
		GPGManager.reloadDataForKeyFailedEvent -= reloadDataForKeyFailedEvent;
		GPGManager.reloadDataForKeySucceededEvent -= reloadDataForKeySucceededEvent;
		
		GPGManager.loadCloudDataForKeyFailedEvent -= loadCloudDataForKeyFailedEvent;
		GPGManager.loadCloudDataForKeySucceededEvent -= loadCloudDataForKeySucceededEvent;
		
		GPGManager.updateCloudDataForKeyFailedEvent -= updateCloudDataForKeyFailedEvent;
		GPGManager.updateCloudDataForKeySucceededEvent -= updateCloudDataForKeySucceededEvent;
		
		GPGManager.clearCloudDataForKeyFailedEvent -= clearCloudDataForKeyFailedEvent;
		GPGManager.clearCloudDataForKeySucceededEvent -= clearCloudDataForKeySucceededEvent;
		
		GPGManager.deleteCloudDataForKeyFailedEvent -= deleteCloudDataForKeyFailedEvent;
		GPGManager.deleteCloudDataForKeySucceededEvent -= deleteCloudDataForKeySucceededEvent;
		
		GPGManager.unlockAchievementFailedEvent -= unlockAchievementFailedEvent;
		GPGManager.unlockAchievementSucceededEvent -= unlockAchievementSucceededEvent;
		
		GPGManager.incrementAchievementFailedEvent -= incrementAchievementFailedEvent;
		GPGManager.incrementAchievementSucceededEvent -= incrementAchievementSucceededEvent;
		
		GPGManager.revealAchievementFailedEvent -= revealAchievementFailedEvent;
		GPGManager.revealAchievementSucceededEvent -= revealAchievementSucceededEvent;
		
		GPGManager.submitScoreFailedEvent -= submitScoreFailedEvent;
		GPGManager.submitScoreSucceededEvent -= submitScoreSucceededEvent;
		
		GPGManager.loadScoresFailedEvent -= loadScoresFailedEvent;
		GPGManager.loadScoresSucceededEvent -= loadScoresSucceededEvent;
	}

	/// <summary>
	/// Starts the leaderboard chain at the high score board with shouldAdd cleared, so this first
	/// pass only reads ranks and submits nothing.
	/// </summary>
	void authenticationSucceededEvent(string param)
	{
		
		Debug.Log ("authenticationSucceededEvent: " + param);
		
		shouldAdd=false;
		

		currentLeaderboardId=androidHighScoreKey;

		if(!currentLeaderboardId.Equals(string.Empty)){
			PlayGameServices.loadScoresForLeaderboard(currentLeaderboardId,GPGLeaderboardTimeScope.AllTime,false,false);
		}
	}
	/// <summary>
	/// Retries only when the error text is exactly "Unknown error", and at most once because
	/// isChecked is set before retrying.
	/// </summary>
	void authenticationFailedEvent(string error)
	{
		Debug.Log ("authenticationFailedEvent: " + error);
		if(error.Equals("Unknown error") && !isChecked){
			isChecked = true;
			PlayGameServices.authenticate();
		}
	}
	
	/// <summary>
	/// This and the handlers down to deleteCloudDataForKeySucceededEvent only write to the log.
	/// </summary>
	void licenseCheckFailedEvent()
	{
		Debug.Log("licenseCheckFailedEvent");
	}
	
	
	void profileImageLoadedAtPathEvent(string path)
	{
		Debug.Log("profileImageLoadedAtPathEvent: " + path);
	}
	
	
	void finishedSharingEvent(string errorOrNull)
	{
		Debug.Log("finishedSharingEvent. errorOrNull param: " + errorOrNull);
	}


	void userSignedOutEvent()
	{
		Debug.Log("userSignedOutEvent");
	}
	
	
	void reloadDataForKeyFailedEvent(string error)
	{
		Debug.Log("reloadDataForKeyFailedEvent: " + error);
	}
	
	
	void reloadDataForKeySucceededEvent(string param)
	{
		Debug.Log("reloadDataForKeySucceededEvent: " + param);
	}
	
	void loadCloudDataForKeyFailedEvent(string error)
	{
		Debug.Log("loadCloudDataForKeyFailedEvent: " + error);
	}


	void loadCloudDataForKeySucceededEvent(int key, string data)
	{
		Debug.Log("loadCloudDataForKeySucceededEvent:" + data);
	}
	
	
	void updateCloudDataForKeyFailedEvent(string error)
	{
		Debug.Log("updateCloudDataForKeyFailedEvent: " + error);
	}
	
	
	void updateCloudDataForKeySucceededEvent(int key, string data)
	{
		Debug.Log("updateCloudDataForKeySucceededEvent: " + data);
	}
	
	
	void clearCloudDataForKeyFailedEvent(string error)
	{
		Debug.Log("clearCloudDataForKeyFailedEvent: " + error);
	}
	
	
	void clearCloudDataForKeySucceededEvent(string param)
	{
		Debug.Log("clearCloudDataForKeySucceededEvent: " + param);
	}
	
	
	void deleteCloudDataForKeyFailedEvent(string error)
	{
		Debug.Log("deleteCloudDataForKeyFailedEvent: " + error);
	}
	
	
	void deleteCloudDataForKeySucceededEvent(string param)
	{
		Debug.Log("deleteCloudDataForKeySucceededEvent: " + param);
	}
	
	
	/// <summary>
	/// The achievement handlers only write to the log; they change no game state.
	/// </summary>
	void unlockAchievementFailedEvent(string achievementId, string error)
	{
		Debug.Log("unlockAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error);
	}
	
	
	void unlockAchievementSucceededEvent(string achievementId, bool newlyUnlocked)
	{
		Debug.Log("unlockAchievementSucceededEvent. achievementId: " + achievementId + ", newlyUnlocked: " + newlyUnlocked);
	}
	
	
	void incrementAchievementFailedEvent(string achievementId, string error)
	{
		Debug.Log("incrementAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error);
	}
	
	
	void incrementAchievementSucceededEvent(string achievementId, bool newlyUnlocked)
	{
		Debug.Log("incrementAchievementSucceededEvent. achievementId: " + achievementId + ", newlyUnlocked: " + newlyUnlocked);
	}
	 
	void revealAchievementFailedEvent(string achievementId, string error)
	{
		Debug.Log("revealAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error);
	}
	
	
	void revealAchievementSucceededEvent(string achievementId)
	{
		Debug.Log("revealAchievementSucceededEvent: " + achievementId);
	}
	
	
	void submitScoreFailedEvent(string leaderboardId, string error)
	{
		Debug.Log("submitScoreFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error);
	}
	
	
	/// <summary>
	/// Only logs the report dictionary; nothing here depends on the submitted value.
	/// </summary>
	void submitScoreSucceededEvent(string leaderboardId, Dictionary<string, object> scoreReport)
	{
		Debug.Log("submitScoreSucceededEvent");
		
		Prime31.Utils.logObject(scoreReport);
	}
	
	
	void loadScoresFailedEvent(string leaderboardId, string error)
	{
		Debug.Log("loadScoresFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error);
	}
	
	
	/// <summary>
	/// Handles one board of the chain started on authentication. It finds the local player's entry,
	/// records the rank by board id, and when shouldAdd is set submits the existing value plus the
	/// pending amount. Example: a total score entry of 12000 with totalScore 800 submits 12800.
	/// Without an entry, the pending amount is submitted alone. It then loads the next board: high
	/// score, then total kills, then total score, where the chain ends.
	/// </summary>
	void loadScoresSucceededEvent(List<GPGScore> scores)
	{
		Debug.Log("loadScoresSucceededEvent");
		
		Prime31.Utils.logObject(scores);
		if(scores.Count>0){
			bool isUserExists=false;
			foreach(GPGScore score in scores){
				// Only the first entry for the local player is used; the loop stops right after
				// it.
				if(score.playerId==PlayGameServices.getLocalPlayerInfo().playerId){
					// The total score board adds totalScore, and the kills board below adds
					// killingsScore.
					if(score.leaderboardId.Equals(androidTotalScoreKey)){
						KTGameCenter.SharedCenter().totalScoreRank=(int)score.rank;
						if(shouldAdd){
							print ("submit killings add= "+ killingsScore);
							PlayGameServices.submitScore(score.leaderboardId,((int)score.value+totalScore));
						}

						UpdateRanksInScene();
					}else if(score.leaderboardId.Equals(androidTotalKillsKey)){
						KTGameCenter.SharedCenter().killingsRank=(int)score.rank;
						if(shouldAdd){
							print ("submit total add= "+ totalScore);
							PlayGameServices.submitScore(score.leaderboardId,((int)score.value+killingsScore));
						}

						UpdateRanksInScene();
					}else if(score.leaderboardId.Equals(androidHighScoreKey)){
						
						KTGameCenter.SharedCenter().highScoreRank=(int)score.rank;
						UpdateRanksInScene();
					}
					
					isUserExists=true;
					break;
				}
			}

			// The player has no entry on this board, so the pending amount is submitted as the
			// starting value; the high score board submits nothing.
			if(!isUserExists && shouldAdd){
				if(currentLeaderboardId.Equals(androidTotalKillsKey)){
					
					
					print ("submit killings 2= "+ killingsScore);
					PlayGameServices.submitScore(currentLeaderboardId,killingsScore);
				}else if(currentLeaderboardId.Equals(androidTotalScoreKey)){
					print ("submit total 2= "+ totalScore);
					PlayGameServices.submitScore(currentLeaderboardId,totalScore);
				}
			}
		}else{
			if(shouldAdd){
				if(currentLeaderboardId.Equals(androidTotalKillsKey)){
					
					
					print ("submit killings= "+ killingsScore);
					PlayGameServices.submitScore(currentLeaderboardId,killingsScore);
				}else if(currentLeaderboardId.Equals(androidTotalScoreKey)){
					print ("submit total= "+ totalScore);
					PlayGameServices.submitScore(currentLeaderboardId,totalScore);
				}
			}	
		}

		// Each load raises this handler again. loadScoresFailedEvent only logs, so a failed load
		// also ends the chain.
		if(currentLeaderboardId.Equals(androidHighScoreKey)){
			currentLeaderboardId=androidTotalKillsKey;
			PlayGameServices.loadScoresForLeaderboard(currentLeaderboardId,GPGLeaderboardTimeScope.AllTime,false,false);
		}else if(currentLeaderboardId.Equals(androidTotalKillsKey)){
			currentLeaderboardId=androidTotalScoreKey;
			PlayGameServices.loadScoresForLeaderboard(currentLeaderboardId,GPGLeaderboardTimeScope.AllTime,false,false);
		}
	}

	/// <summary>
	/// Refreshes the rank display only when the matching scene is loaded and its object and script
	/// exist; otherwise the ranks are just kept in the KTGameCenter fields.
	/// </summary>
	private void UpdateRanksInScene()
	{
		if(Application.loadedLevelName.Equals("MainMenuScene")){
			if(GameObject.Find("MainMenu") && GameObject.Find("MainMenu").GetComponent<MainMenuScript>()){
				GameObject.Find("MainMenu").GetComponent<MainMenuScript>().UpdateRank();
			}
		}else if(Application.loadedLevelName.Equals("ProfileScene") && GameObject.Find("Profile") && GameObject.Find("Profile").GetComponent<ProfileScript>()){
			GameObject.Find("Profile").GetComponent<ProfileScript>().UpdateRanks();
		}
	}




	/// <summary>
	/// After OpenIAB reports billing is available, it asks for the refill product so a purchase
	/// left unconsumed can be consumed and granted.
	/// </summary>
	private void billingSupportedEvent() {
		Debug.Log("fenvera billingSupportedEvent");
		OpenIAB.queryInventory (new string[]{ energyRefillId });
	}

	private void billingNotSupportedEvent( string error ) {
		Debug.Log("billingNotSupportedEvent: " + error);
	}

	/// <summary>
	/// A leftover refill purchase is consumed here, and energy is granted later in
	/// consumePurchaseSucceededEvent.
	/// </summary>
	private void queryInventorySucceededEvent( Inventory inventory ) {
		Debug.Log("queryInventorySucceededEvent: " + inventory);

		if( inventory.HasPurchase(energyRefillId) ) {
			OpenIAB.consumeProduct( inventory.GetPurchase(energyRefillId) );
		}
	}

	private void queryInventoryFailedEvent( string error ) {
		Debug.Log("queryInventoryFailedEvent: " + error);
	}

	/// <summary>
	/// Every successful purchase is consumed at once; energy comes only after consumption succeeds,
	/// through consumePurchaseSucceededEvent.
	/// </summary>
	private void purchaseSucceededEvent( Purchase purchase ) {
		Debug.Log("purchaseSucceededEvent: " + purchase);

		print("fenvera consume it purchase= " + purchase +" sku= "+purchase.Sku);
		OpenIAB.consumeProduct (purchase);

	}

	private void purchaseFailedEvent( int errorCode, string errorMessage ) {
		Debug.Log("purchaseFailedEvent: " + errorMessage);
	}

	private void consumePurchaseSucceededEvent( Purchase purchase ) {
		Debug.Log("fenvera consumePurchaseSucceededEvent: " + purchase);

		// Only the configured refill product fills energy; any other consumed product is ignored.
		if(purchase.Sku.Equals(energyRefillId)){
			SetFullEnergy();
		}
	}

	private void consumePurchaseFailedEvent( string error ) {
		Debug.Log("consumePurchaseFailedEvent: " + error);
	}
	private void OnPurchaseSucceded(Purchase purchase) {
		print ("on purchase success");
		SetFullEnergy();
	}
	/// <summary>
	/// Waits one second, then registers the single refill product under a display name and
	/// subscribes to the KTInApp purchase and restore callbacks.
	/// </summary>
	private IEnumerator SetupInAppIds(){

		yield return new WaitForSeconds (1f);

		string[] inappIds=new string[1];
		inappIds [0] = energyRefillId;

		string[] names=new string[1];
		names [0] = "Energy Refill";

		KTInApp.SharedController ().InitializeInApps (inappIds, names, false, false);

		KTInApp.SharedController ().KTPurchaseSuccessful += PurchaseSuccessful;
		KTInApp.SharedController ().KTPurchaseFailed += PurchaseFailed;
		KTInApp.SharedController ().KTRestorePurchaseSuccessful += RestoreSuccessful;
		KTInApp.SharedController ().KTRestorePurchaseFailed += RestoreFailed;
	}

	/// <summary>
	/// The iPhone purchase path; it fills energy only when the product id matches energyRefillId.
	/// </summary>
	private void PurchaseSuccessful(string productId){
		print ("purchase success of " + productId);

		if (productId == energyRefillId) {
			SetFullEnergy ();
		}
	}
	private void PurchaseFailed(string error){
		print ("purchase failed with error " + error);
	}
	private void RestoreFailed(string error){
		print ("restore failed with error " + error);

	}
	private void RestoreSuccessful(string productId){
		print ("restore success of " + productId);
	}

	/// <summary>
	/// Only iPhone starts authentication here, through KTGameCenter.
	/// </summary>
	private IEnumerator Authenticate()
	{
		yield return new WaitForSeconds(0.2f);
		
		
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			KTGameCenter.SharedCenter().Authenticate();

		}
	}
	
	public void Reset() {
	}
	
	/// <summary>
	/// Returns null if called before any Controller has woken.
	/// </summary>
	public static Controller SharedController()
	{
		return sharedInstance;
	}
	
	/// <summary>
	/// The result arrives asynchronously: PurchaseSuccessful on iPhone, or the purchase and consume
	/// event chain elsewhere.
	/// </summary>
	public void PurchaseEnergy()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			KTInApp.SharedController().Purchase(energyRefillId);
		}else{
			print ("purchase id= "+energyRefillId);
			OpenIAB.purchaseProduct(energyRefillId, string.Empty);
		}
	}
	
	/// <summary>
	/// Only levels 2 to 5 write a key; every call saves PlayerPrefs.
	/// </summary>
	public void UnlockLevel(int level)
	{
		if(level==2){
			PlayerPrefs.SetString(level2Key,"sadsadas");
		}
		else if(level==3){
			PlayerPrefs.SetString(level3Key,"opopo");
		}
		else if(level==4){
			PlayerPrefs.SetString(level4Key,"0-0klk");
		}
		else if(level==5){
			PlayerPrefs.SetString(level5Key,",cxzlklkk");
		}
	
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Reports unlocked when the level's key exists at all, whatever text UnlockLevel stored.
	/// </summary>
	public bool IsLevelUnlocked(int level)
	{
		string key="";
		
		if(level==2)
		{
			key=level2Key;
		}
		else if(level==3)
		{
			key=level3Key;
		}
		else if(level==4)
		{
			key=level4Key;
		}
		else if(level==5)
		{
			key=level5Key;
		}
		
		return PlayerPrefs.HasKey(key);
	}
	
	


	/// <summary>
	/// A plain int under "HighestScore", separate from the encoded value behind GetHighScore; it
	/// reads 0 when the key is absent.
	/// </summary>
	public int GetScore()
	{
		return PlayerPrefs.GetInt("HighestScore");
	}
	
	/// <summary>
	/// Stores the score only when it is strictly higher, and returns whether it did.
	/// </summary>
	public bool SetScore(int score)
	{
		if( score > GetScore())
		{
			PlayerPrefs.SetInt("HighestScore", score);
			PlayerPrefs.Save();
			return true;
			
		}
		return false;
	}


	
	/// <summary>
	/// Loads the scene named by the level, such as "GamePlayScene3" for 3, after unloading unused
	/// assets.
	/// </summary>
	public void StartGamePlay(int level)
	{
		Resources.UnloadUnusedAssets ();
		
		
		Application.LoadLevel("GamePlayScene" + level);
	}




	
	
	/// <summary>
	/// Index 1 sets "DM" and 2 sets "TM"; the two Is*Purchased checks look only at whether the key
	/// exists. The main menu is reloaded when it is the current scene.
	/// </summary>
	private void CompletePurchase(int index)
	{
		if(index==1)
		{
			PlayerPrefs.SetString("DM","true");
		}
		else if(index==2)
		{
			PlayerPrefs.SetString("TM","true");
		}
		
		PlayerPrefs.Save();
		
		if(Application.loadedLevelName=="MainMenuScene")
		{
			Application.LoadLevel(Application.loadedLevelName);
		}
	}
	
	public bool IsUnlimitedTimePurchased()
	{
		if(PlayerPrefs.HasKey("TM")){
			return true;
		}
		return false;
	}
	
	public bool IsUnlimitedDynamitePurchased()
	{
		if(PlayerPrefs.HasKey("DM")){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Adds one to the plain int under key and saves; a missing key counts from 0.
	/// </summary>
	private void IncrementAchievementCount(string key,int maxValue,string achId)
	{
		int achievementCount=PlayerPrefs.GetInt(key);
		achievementCount++;
		PlayerPrefs.SetInt(key,achievementCount);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Only a stored 1 counts as true; a missing key reads 0 and gives false.
	/// </summary>
	public bool GetRiderValue()
	{
		int val=PlayerPrefs.GetInt(riderKey);
		
		if(val==1)
		{
			return true;
		}
		
		
		return false;
	}
	
	public void SetRiderValue(bool val)
	{
		if(val)
		{
			PlayerPrefs.SetInt(riderKey,1);
		}
		else
		{
			PlayerPrefs.SetInt(riderKey,0);
		}
		
		PlayerPrefs.Save();
	}
	
		
	/// <summary>
	/// The missionNumber parameter hides the field, so the mission checked is the argument while
	/// envNumber comes from the field.
	/// </summary>
	public bool IsMissionUnlocked(int missionNumber)
	{
		bool unLock=false;
		if(missionNumber==1){
			return true;
		}
		
		
		// Int32.GetHashCode returns the number itself, so env 2, mission 5 gives missionKey plus
		// "25" and an expected value of 7.
		string key=missionKey+envNumber.GetHashCode()+missionNumber.GetHashCode();
		int val=missionNumber.GetHashCode()+envNumber.GetHashCode();
		if(GetValue(key)==val)
		{
			unLock=true;
		}
		
		return unLock;
	}
	
	/// <summary>
	/// Writes the same key and sum that IsMissionUnlocked checks, for the current envNumber.
	/// </summary>
	public void UnlockMission(int missionNumber)
	{
		string key=missionKey+envNumber.GetHashCode()+missionNumber.GetHashCode();
		int val=missionNumber.GetHashCode()+envNumber.GetHashCode();
		SaveValue(key,val);
	}
	
	/// <summary>
	/// The stored value is env plus mission plus stars, so subtracting env and mission recovers the
	/// stars. Example: env 3, mission 4, stored 9 gives 2. A missing key reads 0, gives -7 and
	/// returns 0.
	/// </summary>
	public int GetStars(int mission)
	{
		string key=""+envNumber.GetHashCode()+mission.GetHashCode()+"stars".GetHashCode();
		int val=GetValue(key);
		int star=val-envNumber.GetHashCode()-mission.GetHashCode();
		
		
		
		
		// Each GetHashCode call here returns the int unchanged, so star is compared with 3, 2 and
		// 1.
		int three=3;
		three=three.GetHashCode();
		int two=2;
		two=two.GetHashCode();
		int one=1;
		one=one.GetHashCode();
		
		int zero=0;
		zero=zero.GetHashCode();
		
		
		int s=0;
		
		if(star==three){
			s=3;
		}else if(star==two){
			s=2;
		}else if(star==one){
			s=1;
		}else{
			s=0;
		}
		
		return s;
	}
	
	/// <summary>
	/// Keeps the best result for the field missionNumber: a lower count returns early and an equal
	/// count is written again. A count above 3 is saved but read back by GetStars as 0.
	/// </summary>
	public void SetStars(int stars)
	{
		int prevStars=GetStars(missionNumber);
		
		if(stars<prevStars){
			return;
		}

			
		string key=""+envNumber.GetHashCode()+missionNumber.GetHashCode()+"stars".GetHashCode();
		int val=envNumber.GetHashCode()+missionNumber.GetHashCode()+stars.GetHashCode();
		
		SaveValue(key,val);
	}
	
	/// <summary>
	/// The target for the current env and mission. Each number matches the count in
	/// GetMissionInfo's text for the same pair, so a change belongs in both. Pairs outside env 1 to
	/// 6 and mission 1 to 12 give 0.
	/// </summary>
	public int GetMissionCount()
	{
		int count=0;
		if(envNumber==1){
			if(missionNumber==1){
				count=5;
			}else if(missionNumber==2){
				count=30;
			}else if(missionNumber==3){
				count=30;
			}else if(missionNumber==4){
				count=30;
			}else if(missionNumber==5){
				count=10;
			}else if(missionNumber==6){
				count=1000;
			}else if(missionNumber==7){
				count=50;
			}else if(missionNumber==8){
				count=40;
			}else if(missionNumber==9){
				count=15;
			}else if(missionNumber==10){
				count=10;
			}else if(missionNumber==11){
				count=4;
			}else if(missionNumber==12){
				count=2000;
			}
		}else if(envNumber==2){
				if(missionNumber==1){
					count=1;
				}else if(missionNumber==2){
					count=200;
				}else if(missionNumber==3){
					count=3;
				}else if(missionNumber==4){
					count=2;
				}else if(missionNumber==5){
					count=3;
				}else if(missionNumber==6){
					count=5;
				}else if(missionNumber==7){
					count=10;
				}else if(missionNumber==8){
					count=4;
				}else if(missionNumber==9){
					count=500;
				}else if(missionNumber==10){
					count=7;
				}else if(missionNumber==11){
					count=30;
				}else if(missionNumber==12){
					count=800;
				}
		}else if(envNumber==3){
			if(missionNumber==1){
				count=10;
			}else if(missionNumber==2){
				count=1;
			}else if(missionNumber==3){
				count=8;
			}else if(missionNumber==4){
				count=6;
			}else if(missionNumber==5){
				count=15;
			}else if(missionNumber==6){
				count=10;
			}else if(missionNumber==7){
				count=4;
			}else if(missionNumber==8){
				count=5;
			}else if(missionNumber==9){
				count=12;
			}else if(missionNumber==10){
				count=30;
			}else if(missionNumber==11){
				count=10;
			}else if(missionNumber==12){
				count=2000;
			}
		}else if(envNumber==4){
			
				if(missionNumber==1){
					count=2;
				}else if(missionNumber==2){
					count=300;
				}else if(missionNumber==3){
					count=2;
				}else if(missionNumber==4){
					count=10;
				}else if(missionNumber==5){
					count=5;
				}else if(missionNumber==6){
					count=4;
				}else if(missionNumber==7){
					count=5;
				}else if(missionNumber==8){
					count=5;
				}else if(missionNumber==9){
					count=6;
				}else if(missionNumber==10){
					count=6;
				}else if(missionNumber==11){
					count=20;
				}else if(missionNumber==12){
					count=1000;
				}
		}else if(envNumber==5){
			if(missionNumber==1){
				count=10;
			}else if(missionNumber==2){
				count=500;
			}else if(missionNumber==3){
				count=10;
			}else if(missionNumber==4){
				count=15;
			}else if(missionNumber==5){
				count=15;
			}else if(missionNumber==6){
				count=10;
			}else if(missionNumber==7){
				count=15;
			}else if(missionNumber==8){
				count=12;
			}else if(missionNumber==9){
				count=1000;
			}else if(missionNumber==10){
				count=30;
			}else if(missionNumber==11){
				count=10;
			}else if(missionNumber==12){
				count=2000;
			}
		}else if(envNumber==6){
			if(missionNumber==1){
				count=4;
			}else if(missionNumber==2){
				count=1;
			}else if(missionNumber==3){
				count=5;
			}else if(missionNumber==4){
				count=10;
			}else if(missionNumber==5){
				count=30;
			}else if(missionNumber==6){
				count=30;
			}else if(missionNumber==7){
				count=6;
			}else if(missionNumber==8){
				count=2;
			}else if(missionNumber==9){
				count=500;
			}else if(missionNumber==10){
				count=30;
			}else if(missionNumber==11){
				count=5;
			}else if(missionNumber==12){
				count=1500;
			}
		}
		
		return count;
	}
	
	/// <summary>
	/// The title and objective are split by a newline; pairs outside the table return an empty
	/// string.
	/// </summary>
	public string GetMissionInfo()
	{
		string mission=string.Empty;
		
		if(envNumber==1){
			if(missionNumber==1){
				mission="Takedown\nMake 5 Tackles";
			}else if(missionNumber==2){
				mission="Fireball\nSmash 30 Streetlights";
			}else if(missionNumber==3){
				mission="Let's Get Wet\nSmash 30 Hydrants";
			}else if(missionNumber==4){
				mission="U Cant Contain Me\nSmash 30 Containers";
			}else if(missionNumber==5){
				mission="Cooking with Gas\nSmash 10 Gas Tanks";
			}else if(missionNumber==6){
				mission="Score 1000\nScore 1000 Points";
			}else if(missionNumber==7){
				mission="50 Packs\nSmash 50 Packs";
			}else if(missionNumber==8){
				mission="Let me out\nSmash 40 Containers";
			}else if(missionNumber==9){
				mission="Seal it Up\nSmash 15 Gas Tanks";
			}else if(missionNumber==10){
				mission="Perfect Form\nMake 10 Tackles";
			}else if(missionNumber==11){
				mission="I Can Fly\nSmash 4 Airplanes";
			}else if(missionNumber==12){
				mission="Big Score\nScore 2000 Points";
			}
		}else if(envNumber==2){
				if(missionNumber==1){
					mission="Find the Football\nSmash 1 Football";
				}else if(missionNumber==2){
					mission="Score 200\nScore 200 Points";
				}else if(missionNumber==3){
					mission="Tackle Trio\nMake 3 Tackles";
				}else if(missionNumber==4){
					mission="2 Touchdowns\nSmash 2 Footballs";
				}else if(missionNumber==5){
					mission="Triple Smash-up\nSmash 3 Cars";
				}else if(missionNumber==6){
					mission="Catch Me\nMake 5 Tackles";
				}else if(missionNumber==7){
					mission="Quick 10\nSmash 10 Hydrants";
				}else if(missionNumber==8){
					mission="Four Touchdowns\nSmash 4 Footballs";
				}else if(missionNumber==9){
					mission="Quick Pickup\nScore 500 Points";
				}else if(missionNumber==10){
					mission="Tire City\nSmash 7 Tires";
				}else if(missionNumber==11){
					mission="Chop Em Down\nSmash 30 Trees";
				}else if(missionNumber==12){
					mission="Tough Game\nScore 800 Points";
				}
		}else if(envNumber==3){
			if(missionNumber==1){
				mission="Contain Em All\nSmash 10 Containers";
			}else if(missionNumber==2){
				mission="Train Down\nSmash 1 Train";
			}else if(missionNumber==3){
				mission="Hit Em Hard\nMake 8 Tackles";
			}else if(missionNumber==4){
				mission="Horse Around\nSmash 6 Horses";
			}else if(missionNumber==5){
				mission="Storage Wars\nSmash 15 Containers";
			}else if(missionNumber==6){
				mission="Tank City Baby\nSmash 10 Gas Tanks";
			}else if(missionNumber==7){
				mission="Heli Pad\nSmash 4 Helicopters";
			}else if(missionNumber==8){
				mission="Up In the Air\nSmash 5 Airplanes";
			}else if(missionNumber==9){
				mission="Dangerous Dozen\n Make 12 Tackles";
			}else if(missionNumber==10){
				mission="Box Maker\nSmash 30 Boxes";
			}else if(missionNumber==11){
				mission="Lets Move!\nSmash 10 planes";
			}else if(missionNumber==12){
				mission="2k My Way\nScore 2000 Points";
			}
		}else if(envNumber==4){
			
				if(missionNumber==1){
					mission="Endzone Dance\nSmash 2 Footballs";
				}else if(missionNumber==2){
					mission="Run it Up\nScore 300 Points";
				}else if(missionNumber==3){
					mission="Get em good\nMake 2 Tackles";
				}else if(missionNumber==4){
					mission="Cling Clang\nSmash 10 Signs";
				}else if(missionNumber==5){
					mission="Gas it Up\nSmash 5 Gas Tanks";
				}else if(missionNumber==6){
					mission="Superbowl Shuffle\nSmash 4 Footballs";
				}else if(missionNumber==7){
					mission="Boing Boing\n Smash 5 Tires";
				}else if(missionNumber==8){
					mission="Takedown\nMake 5 Tackles";
				}else if(missionNumber==9){
					mission="Do I smell bacon?\n Smash 6 Grills";
				}else if(missionNumber==10){
					mission="Smash em up\nSmash 6 Cars";
				}else if(missionNumber==11){
					mission="Contain This!\nSmash 20 Containers";
				}else if(missionNumber==12){
					mission="1k Payday\nScore 1000 Points";
				}
		}else if(envNumber==5){
			if(missionNumber==1){
				mission="Gas it Up\nSmash 10 Gas Tanks";
			}else if(missionNumber==2){
				mission="Score 500\nScore 500 Points";
			}else if(missionNumber==3){
				mission="Car-ma\nSmash 10 Cars";
			}else if(missionNumber==4){
				mission="Gill Out\nSmash 15 Grills";
			}else if(missionNumber==5){
				mission="I'm Tired\nSmash 15 Tires";
			}else if(missionNumber==6){
				mission="Ten Tackles\nMake 10 Tackles";
			}else if(missionNumber==7){
				mission="Derby Time\n Smash 15 Cars";
			}else if(missionNumber==8){
				mission="The Dirty Dozen\n Make 12 Tackles";
			}else if(missionNumber==9){
				mission="I can make it\n Score 1000 Points";
			}else if(missionNumber==10){
				mission="You can touch this\nSmash 30 Containers";
			}else if(missionNumber==11){
				mission="The Bus\nSmash 10 Bus Stops";
			}else if(missionNumber==12){
				mission="Score 2k\nScore 2000 Points";
			}
		}else if(envNumber==6){
			if(missionNumber==1){
				mission="4th Down and 4\nSmash 4 Footballs";
			}else if(missionNumber==2){
				mission="Its a Tank?\nSmash 1 Tank";
			}else if(missionNumber==3){
				mission="Super Slam\nMake 5 Tackles";
			}else if(missionNumber==4){
				mission="Super Smash Up\nSmash 10 Cars";
			}else if(missionNumber==5){
				mission="Chop these down\nSmash 30 Trees";
			}else if(missionNumber==6){
				mission="Where's Wally\nSmash 30 Walls";
			}else if(missionNumber==7){
				mission="Super 6\n Smash 6 Footballs";
			}else if(missionNumber==8){
				mission="Double Tanker\nSmash 2 Tanks";
			}else if(missionNumber==9){
				mission="Fast Paycheck\n Score 500 Points";
			}else if(missionNumber==10){
				mission="You Can't Contain Me\nSmash 30 Containers";
			}else if(missionNumber==11){
				mission="Do you smell that?\nSmash 5 Gas Tanks";
			}else if(missionNumber==12){
				mission="Impossible Ending\nScore 1500 Points";
			}
		}
		
		return mission;
	}
	
	/// <summary>
	/// Odd environments get 180, or 240 in pro; environments 2, 4 and 6 get 60, or 90 in pro.
	/// </summary>
	public int GetMissionTime()
	{
		
		int time=180;
		if(isProVersion){
			time=240;
		}
		
		
		if(envNumber==2 || envNumber==4 || envNumber==6){
			time=60;
			
			if(isProVersion){
				time=90;
			}
		}
		
		return time;
	}
	
	/// <summary>
	/// "iPhone OS 8.1" becomes "8.1" and then 8. A failed parse gives 0, not -1, because TryParse
	/// writes 0 to its out argument.
	/// </summary>
	public float iOSVersion
	{
		get{
			float num=-1;
			string str=SystemInfo.operatingSystem.Replace("iPhone OS ",string.Empty);
			
			float.TryParse(str.Split('.')[0],out num);
			return num;
		}
	}
	
	public int GetHighScore()
	{
		return GetValue(highScoreKey);
	}
	
	/// <summary>
	/// Zero and negative scores are never stored, and a tie does not replace the stored score.
	/// </summary>
	public bool SetHighScore(int score)
	{
		
		if(score>0 && score>GetHighScore())
		{
			SaveValue(highScoreKey,score);
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Each 3000 total points adds a level: 7500 gives 7500/3000+1 = 3, and totals under 3000 give
	/// 1.
	/// </summary>
	public int GetLevel()
	{
		int level=0;
		int val=GetTotalScore();
		
		if(val==0){
			return 1;
		}else{
			level=val/3000+1;
			
			if(level<=1) level=1;
			
			return level;
		}
	}
	
	public int GetTotalScore()
	{
		return GetValue(totalScoreKey);
	}
	
	/// <summary>
	/// The argument is the amount to add; the new cumulative total is saved first, and then only
	/// the highest matching achievement tier is sent. Example: a total of 60000 sends only the
	/// 50000 tier. The 10000 tier is sent only for totals from 10000 to 10500, and the top tier
	/// only above 500000.
	/// </summary>
	public void SetTotalScore(int score)
	{
		score+=GetTotalScore();
		
		SaveValue(totalScoreKey,score);
		
		if(score>500000){
			KTGameCenter.SharedCenter().SubmitAchievement(100,"grp.com.football.rampage.earning500000",true);
			PlayGameServices.unlockAchievement("CgkI76ytxvwGEAIQFw",true);
		}else if(score>=100000){
			KTGameCenter.SharedCenter().SubmitAchievement(100,"grp.com.football.rampage.earning100000",true);
			PlayGameServices.unlockAchievement("CgkI76ytxvwGEAIQFg",true);
		}else if(score>=50000){
			KTGameCenter.SharedCenter().SubmitAchievement(100,"grp.com.football.rampage.earning50000",true);
			PlayGameServices.unlockAchievement("CgkI76ytxvwGEAIQFQ",true);
		}else if(score>=10000 && score<=10500){
			KTGameCenter.SharedCenter().SubmitAchievement(100,"grp.com.football.rampage.earning10000",true);
			PlayGameServices.unlockAchievement("CgkI76ytxvwGEAIQFA",true);
		}
	}
	
	public int GetTotalKills()
	{
		return GetValue(totalKillsKey);
	}
	
	/// <summary>
	/// newKills keeps this call's count for the incremental Play Games achievements, while the
	/// cumulative total picks the single KTGameCenter tier. The 50000 and 10000 tiers apply only
	/// within 500 above those values. A total of 12000 falls through to the 5000 tier. The new
	/// total is saved last.
	/// </summary>
	public void SetTotalKills(int kills)
	{
		int newKills=kills;
		kills+=GetTotalKills();
		
		if(kills>=50000 && kills<=50500){
			KTGameCenter.SharedCenter().SubmitAchievement(100,"grp.com.football.rampage.tackle50000",true);
			PlayGameServices.unlockAchievement("CgkI76ytxvwGEAIQCg",true);
		}else if(kills>=10000 && kills<=10500){
			KTGameCenter.SharedCenter().SubmitAchievement(100,"grp.com.football.rampage.tackle10000",true);
			PlayGameServices.unlockAchievement("CgkI76ytxvwGEAIQCQ",true);
		}else if(kills>=5000){
			KTGameCenter.SharedCenter().SubmitAchievement(100,"grp.com.football.rampage.tackle5000",true);
		}else if(kills>=1000){
			KTGameCenter.SharedCenter().SubmitAchievement(100,"grp.com.football.rampage.tackle1000",true);
		}else if(kills>=500){
			KTGameCenter.SharedCenter().SubmitAchievement(100,"grp.com.football.rampage.tackle500",true);
		}
		
		
		 IncrementAndroidAchievmentCount ("CgkI76ytxvwGEAIQCw",newKills);
		 IncrementAndroidAchievmentCount ("CgkI76ytxvwGEAIQDA",newKills);
		 IncrementAndroidAchievmentCount ("CgkI76ytxvwGEAIQDQ",newKills);

		SaveValue(totalKillsKey,kills);
	}

	/// <summary>
	/// Incremental achievements are sent only on Android, using this call's kill count as the step.
	/// </summary>
	private void IncrementAndroidAchievmentCount(string key,int kills)
	{
		
		if(Application.platform == RuntimePlatform.Android)
		{
			PlayGameServices.incrementAchievement(key,kills);
		}
	}
	
	public int GetTotalRainmaker()
	{
		return GetValue(rainMakerKey);
	}
	
	/// <summary>
	/// Stores the argument plus one rather than adding to the stored count, so passing
	/// GetTotalRainmaker() raises it by one.
	/// </summary>
	public void SetTotalRainmaker(int rains)
	{
		rains ++;
		print ("rains= " + rains);
		
		SaveValue(rainMakerKey,rains);
	}
	
	
	public int GetTotalSnowman()
	{
		return GetValue(snowManKey);
	}
	
	/// <summary>
	/// Like SetTotalRainmaker, it stores the argument plus one.
	/// </summary>
	public void SetTotalSnowman(int snowMan)
	{
		snowMan ++;
		
		SaveValue(snowManKey,snowMan);
	}
	
	/// <summary>
	/// The PlayerPrefs key is the key followed by its hash, and the stored text is
	/// "keyhash$value$valuehash". Since an int's hash is the int itself, 42 is stored with "$42$42"
	/// after the key hash. Values are found again only while string.GetHashCode gives the same
	/// result for the key.
	/// </summary>
	private void SaveValue(string key,int value)
	{
		string val=key+key.GetHashCode();
		
		string str=key.GetHashCode()+"$"+value+"$"+value.GetHashCode();
		
		PlayerPrefs.SetString(val,str);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Only the middle field is read. A missing key gives an empty string that splits into one
	/// part, so the result is 0, and text that does not parse also gives 0.
	/// </summary>
	private int GetValue(string key)
	{
		string k=key+key.GetHashCode();
		
		string str=PlayerPrefs.GetString(k);
		
		string[] result=str.Split('$');
		
		
		int val=0;
		if(result.Length<=1){
			val=0;
		}else{
			int.TryParse(result[1],out val);
		}
		
		return val;
	}
	
	/// <summary>
	/// The first call with no timestamp sets energy to 8. After that, each full refillTime elapsed
	/// adds one point, capped at 8, and the timestamp moves back by the leftover seconds so partial
	/// progress is kept. Example: free, energy 3, 1300 seconds elapsed gives 2 refills, energy 5,
	/// and a timestamp of now minus 340. Exactly refillTime seconds does not refill.
	/// </summary>
	public int GetEnergyCount()
	{
		int energy=0;
		
		
		TimeSpan t = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0);
		
		int secondsSinceEpoch = (int)t.TotalSeconds;
	
		
		int lastTime=GetValue(lastTimeKey);
		if(lastTime==0){
			energy=8;
			SaveValue(energyKey,8);
			SaveValue(lastTimeKey,secondsSinceEpoch);
		}else{
			int val=secondsSinceEpoch-lastTime;
			
			energy=GetValue(energyKey);
			if(val>refillTime)
			{
				int refills=val/refillTime;
				
				energy+=refills;
				
				if(energy>8)
				{
					energy=8;
				}
				
				SaveValue(energyKey,energy);
				
				SaveValue(lastTimeKey,secondsSinceEpoch-val%refillTime);
			}

		}
		return energy;
	}
	
	/// <summary>
	/// Fills energy and restarts the timer, then refreshes the open scene. The main menu path
	/// requires an object named "MainMenu" with MainMenuScript.
	/// </summary>
	private void SetFullEnergy()
	{
		TimeSpan t = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0);
		
		int secondsSinceEpoch = (int)t.TotalSeconds;
		
		SaveValue(energyKey,8);
		SaveValue(lastTimeKey,secondsSinceEpoch);
		
		if(Application.loadedLevelName.Equals("MainMenuScene")){
			GameObject.Find("MainMenu").GetComponent<MainMenuScript>().UpdateEnergy();
		}else if(Application.loadedLevelName.Contains("GamePlay")){
			GameController.SharedController().UpdateEnergy();
		}
	}
	
	/// <summary>
	/// Values above 8 are capped to 8; lower values are stored as given, and the refill timer
	/// restarts from now.
	/// </summary>
	public void SetCustomEnergy(int energy)
	{

		if(energy>8)
			energy=8;
		TimeSpan t = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0);
		
		int secondsSinceEpoch = (int)t.TotalSeconds;
		
		SaveValue(energyKey,energy);
		SaveValue(lastTimeKey,secondsSinceEpoch);
		

		if(Application.loadedLevelName.Equals("MainMenuScene")){
			GameObject.Find("MainMenu").GetComponent<MainMenuScript>().UpdateEnergy();
		}else if(Application.loadedLevelName.Contains("GamePlay")){
			GameController.SharedController().UpdateEnergy();
		}
	}
	
	/// <summary>
	/// Does anything only when more than refillTime has passed since the stored timestamp. The
	/// refill is applied inside GetEnergyCount, then energy is capped at 8 and saved with the
	/// timestamp moved back by the leftover seconds.
	/// </summary>
	public void UpdateEnergy()
	{

		
		TimeSpan t = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0);
		
		int secondsSinceEpoch = (int)t.TotalSeconds;
		
		
		int energyTime=GetValue(lastTimeKey);
		
		int val=secondsSinceEpoch-energyTime;
		
		if(val>refillTime)
		{
			PlayerPrefs.SetInt(lastTimeKey,secondsSinceEpoch);
			PlayerPrefs.Save();
			
			int energy=GetEnergyCount();
			
			if(energy>8)
			{
				energy=8;
			}
			
			SaveValue(energyKey,energy);
			SaveValue(lastTimeKey,secondsSinceEpoch-val%refillTime);
			
			
		}
	}
	
	/// <summary>
	/// GetEnergyCount applies any pending refill first. At full energy the timer restarts from now,
	/// since time spent full must not count toward the next point. At 0 the stored energy stays 0
	/// and false is returned; otherwise it returns true.
	/// </summary>
	public bool DecreaseEnergy()
	{
		int energy=GetEnergyCount();
		
		if(energy==8){
			
			TimeSpan t = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0);
			
			int secondsSinceEpoch = (int)t.TotalSeconds;
			
			SaveValue(lastTimeKey,secondsSinceEpoch);
		}
		
		energy--;
		
		bool result=true;
		
		if(energy<0)
		{
			energy=0;
			result=false;
		}
		
		
		SaveValue(energyKey,energy);
			
		ScheduleLocalNotification();
		
		return result;
	}
	
	/// <summary>
	/// Seconds since the stored refill timestamp; with no timestamp stored this is the full time
	/// since the epoch.
	/// </summary>
	public int GetTimeDiff(){
		
		TimeSpan t = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0);
		
		int secondsSinceEpoch = (int)t.TotalSeconds;
		
		
		int energyTime=GetValue(lastTimeKey);
		
		int val=secondsSinceEpoch-energyTime;
		
		return val;
	}
	
	/// <summary>
	/// The time until energy is full is the time left on the current point plus refillTime for each
	/// other missing point. Example: free, energy 5, 100 seconds into the interval gives 2*480 +
	/// 380 = 1340.
	/// </summary>
	private void ScheduleLocalNotification()
	{
		int energyCount=GetEnergyCount();
		
		
		int energyToAdd=8-energyCount;
		
		
		
		float time=0;
		
		if(energyToAdd==1){
			time=refillTime-GetTimeDiff();
		}else{
		
			time=(energyToAdd-1)*refillTime;	
			time+=refillTime-GetTimeDiff();
		}
		
		print ("add notification for energyRefill= "+energyToAdd + " after time in seconds= " + time);
		AddNotification(time,"Get in the game! Your energy is full. Play now to improve your world ranking");
	}
	
	private void AddNotification(float time,string message)
	{
	}
	
	/// <summary>
	/// Loads the "Window" prefab with num appended, such as "Window2", which must carry a Window
	/// component. It is initialised, parented under the object tagged CenterAnchor, scaled 1.3 and
	/// centred.
	/// </summary>
	public void CreateWindow(Window.WindowType type,int num)
	{
		GameObject windowObject =Instantiate(Resources.Load("Window"+num)) as GameObject;
		
		Window window = windowObject.GetComponent<Window>();
		
		window.Init(type);

		windowObject.transform.parent=GameObject.FindWithTag("CenterAnchor").transform;

		
		windowObject.transform.localScale=new Vector3(1.3f,1.3f,1.3f);
		
		windowObject.transform.localPosition=Vector3.zero;
	}
	
	public void CheckForChartboostVideo(){
		
		StartCoroutine(CheckVideo());
	}
	
	/// <summary>
	/// Only the free version acts. The "CBVideo" counter cycles from 0 to 4: at 0 it opens the
	/// video ad window, and at 1 to 4 it calls the ad manager, so the window appears on one call in
	/// five.
	/// </summary>
	private IEnumerator CheckVideo(){
		
		yield return new WaitForSeconds(0.25f);
		if(!isProVersion){
			int val=PlayerPrefs.GetInt("CBVideo");
			
			if(val==0){
				
				CreateWindow(Window.WindowType.kVideoAd,2);
			}else{
				
				AdManager.SharedController().ShowChartboost();
			}
			
			val++;
			
			if(val==5){
				val=0;
			}
			
			PlayerPrefs.SetInt("CBVideo",val);
			PlayerPrefs.Save();
			
		}
	}	
	
}
