using UnityEngine;
using System;
using System.Collections;
using System.Globalization;
using System.Collections.Generic;
/// <summary>
/// Scene root that wires the GUI screens into the shared utility singletons, applies iPad tuning
/// and grants the daily item bonus at launch.
/// </summary>
public class MainController : MonoBehaviour {
	private const string flurryKeyiPhone = "YOUR_FLURRY_API_KEY";
	private const string coopLeaveTimeFormat = "MM/dd/yyyy HH:mm:ss";

	public GameCenterController gameCenterController;

	public Camera mainCamera;
	public Camera uiCamera;
	public SimpleSprite imgBackground;
	public static AudioClip clipClick;

	public GameObject GameGUI;
	public GameObject MainGUI;
	public GameObject ShopGUI;
	public GameObject ExitGUI;
	public GameObject BonusGUI;

	public OnlineCoopGUI onlineCoopGUI;

	public GameObject objRoundBoard;
	public SpriteText roundNum;

	public GameObject objRoundBoardWin;

	public GameObject objRoundBoardLose;

	public GameObject imgFadeBoard;

	public ParticleSystem correctEffect1;

	public ParticleSystem correctEffect2;

	/// <summary>
	/// Set by SetDailyBonus and read by BonusGUI when it is enabled, so they must be written before
	/// BonusGUI is shown.
	/// </summary>
	public static int bonusTipAmount;
	public static int bonusClockAmount;

	private AnimUtil animUtil;
	private GameUtil gameUtil;
	private RecordUtil recordUtil;
	private MultiplayerUtil multiplayerUtil;
	private bool hasInitializedThings;

	void Awake(){
		InitializeThings();

		objRoundBoard.SetActiveRecursively(true);
		
		SetDailyBonus();
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	/// <summary>
	/// Guarded by a flag so that a second call, such as from OnApplicationPause on resume, does not
	/// reset the shared references.
	/// </summary>
	private void InitializeThings(){
		if (!hasInitializedThings){
			gameUtil = GameUtil.GetInstance();
			
			//have to do some setup here, 
			//otherwise the main game gui would fail to come up with proper change of ads
			MainGUI.SetActiveRecursively(true);
			gameUtil.objMainGUI = MainGUI;
			gameUtil.objShopGUI = ShopGUI;
			
			animUtil = AnimUtil.GetInstance();
			animUtil.InitGameObjectReferences(
				objRoundBoard, 
				roundNum,
				objRoundBoardWin,
				objRoundBoardLose,
				imgFadeBoard,
				correctEffect1,
				correctEffect2);
				
			recordUtil = RecordUtil.GetInstance();
			
			multiplayerUtil = MultiplayerUtil.GetInstance();
			
			hasInitializedThings = true;
			
			// Runs only once, together with the rest of the setup, so the camera and background
			// changes are never applied twice.
			if (gameUtil.isIPad){
				TuneForiPad();
			}
		}
	}
	
	private void TuneForiPad(){
		// An orthographic size of 384 makes the view 768 units tall.
		mainCamera.orthographicSize = 384.0f;
		uiCamera.orthographicSize = 384.0f;
		
		imgBackground.transform.localScale = new Vector3(1.0f, 1.3f, 1.0f);
		
	}

	// Use this for initialization
	void Start() {
		InitFlurry();
		APIUtil apiUtil = APIUtil.GetInstance();
		if (!PlayerPrefs.HasKey(PrefName.REGION))
			StartCoroutine(apiUtil.InitRegion());
	}
	
	void InitFlurry(){
	}
	
	/// <summary>
	/// The back key on the main menu, with no popup showing, asks whether to exit.
	/// </summary>
	void Update(){
		if (Input.GetKey(KeyCode.Escape) && MainGUI.active && MainGUI.transform.localPosition.y == 0 &&
			animUtil.objPopUpBoard == null){
			animUtil.ShowPopUpBoardAnim(ExitGUI);
		}
	}
	
	void OnApplicationPause(bool isPaused){
		if (isPaused){
			SaveCoopLeaveTime();
			
			// The first pause after countPlayedTimes is cleared is treated as a screen lock and is
			// not saved. It only sets the flag, so the pause after it is saved.
			if (gameUtil.countPlayedTimes){
				recordUtil.SaveGameRecord();
			}
			else//just came back from screen lock
				gameUtil.countPlayedTimes = true;//next time the app goes into pause, we will count the time
		}
		else{
			InitializeThings();
			CheckCoopLeaveTime();
			
			// Clears the flag so that a pause during an animation does not leave input blocked
			// after resuming.
			animUtil.IsPlayingAnimation = false;
		}
	}
	
	void OnApplicationQuit(){
		recordUtil.SaveGameRecord();
		IABAndroid.stopBillingService();
	}
	
	/// <summary>
	/// Compares the whole days between the two dates, so 2 Jan after 30 Dec is 3 days later.
	/// </summary>
	private void SetDailyBonus(){
		string strLastLeaveTime = PlayerPrefs.GetString("LAST_LEAVE_TIME", string.Empty);
		if (!strLastLeaveTime.Equals(string.Empty)){
			DateTime lastLeaveTime = DateTime.Parse(strLastLeaveTime, CultureInfo.InvariantCulture);
			
			//in case player changed system time...
			float dayDiff = (DateTime.Now.Date - lastLeaveTime.Date).Days;
			// A negative difference is treated as the clock being set back, and up to 3 of each
			// item is removed, never below zero.
			if (dayDiff < 0){
				recordUtil.TipsItemCount -= Math.Min(3, recordUtil.TipsItemCount);
				recordUtil.ClockItemCount -= Math.Min(3, recordUtil.ClockItemCount);
			}
			else if (dayDiff > 0){//if the app is not running for a few days, add bonus
				bonusTipAmount = 0;
				bonusClockAmount = 0;
				// Each count is capped at 10. With 8 tips the bonus is 10 - 8 = 2. With 7 or fewer
				// the bonus is 3.
				if (recordUtil.TipsItemCount < 10){
					if (recordUtil.TipsItemCount > 7){
						bonusTipAmount = 10 - recordUtil.TipsItemCount;
						recordUtil.TipsItemCount = 10;
					}
					else{
						bonusTipAmount = 3;
						recordUtil.TipsItemCount += 3;
					}
				}
				
				if (recordUtil.ClockItemCount < 10){
					if (recordUtil.ClockItemCount > 7){
						bonusClockAmount = 10 - recordUtil.ClockItemCount;
						recordUtil.ClockItemCount = 10;
					}
					else{
						bonusClockAmount = 3;
						recordUtil.ClockItemCount += 3;
					}
				}
				
				// The popup shows when a bonus was given.
				if ((bonusClockAmount > 0) ||
					(bonusTipAmount > 0)){
					animUtil.ShowPopUpBoardAnim(BonusGUI);
				}
			}
		}
	}
	
	private IEnumerator ClearNotificationBadges(){
		yield return new WaitForSeconds(1.0f);
	}
	
	private IEnumerator InitNotifications(){
		yield return new WaitForSeconds(1.5f);
	}
	
	private void SaveCoopLeaveTime(){
		// Written and read back with one format in the invariant culture.
		PlayerPrefs.SetString(PrefName.ONLINE_COOP_LEAVE_TIME, DateTime.Now.ToString(coopLeaveTimeFormat, CultureInfo.InvariantCulture));
	}
	
	private void CheckCoopLeaveTime(){
		string strLastLeaveTime = PlayerPrefs.GetString(PrefName.ONLINE_COOP_LEAVE_TIME, string.Empty);
		if (!strLastLeaveTime.Equals(string.Empty)){
			if (gameUtil.gameMode == GameMode.ONLINE_COOP){
				DateTime lastLeaveTime = DateTime.ParseExact(strLastLeaveTime, coopLeaveTimeFormat, CultureInfo.InvariantCulture);
				
				// Time spent away is subtracted from the co-op clock only when a positive gap was
				// measured.
				TimeSpan timeSpan = DateTime.Now - lastLeaveTime;
				
				float secondsToDeduct = (float)timeSpan.TotalSeconds;
	
				if (secondsToDeduct > 0) {
					onlineCoopGUI.DeductTimeAfterPausing(secondsToDeduct);
				}
			}

			// The stored time is cleared in every mode, so a stale value cannot be deducted later.
			PlayerPrefs.SetString(PrefName.ONLINE_COOP_LEAVE_TIME, string.Empty);
		}
	}
	
	private IEnumerator ResetPauseGameStatus(){
		yield return new WaitForSeconds(10.0f);
		
		multiplayerUtil.ResetPauseGameStatus();
	}
}
