/*
 * Runs the in-game HUD for a timed round. It counts down a shared timer, charges time for wrong
 * clicks, spends clock and tip items, and opens the pause and finish boards. OnEnable hands the
 * time bar, stars and left/right marker roots to GameUtil before InitGameDetect runs. After that,
 * Update drives the countdown for as long as GameUtil reports the game is running. The static
 * remainTime and countDownSecond are shared with other code that sets up each round. A single 800
 * ms click throttle covers pausing, tips and adding time.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameGUI : MonoBehaviour {
	public GameObject imgTime;
	public SpriteText txtTip;
	public SpriteText txtClock;
	public GameObject panClock;
	public GameObject panControls;
	public GameObject markerPointLeft;
	public GameObject markerPointRight;
	public GameObject objFinishBoard;
	/// <summary>
	/// Static copy of objFinishBoard, refreshed on every OnEnable, so other code can reach the
	/// finish board without holding this component.
	/// </summary>
	public static GameObject objStaticFinishBoard;
	public GameObject objPauseBoard;
	public Camera mainCam;
	public SpriteRoot imgWrong;
	public SpriteRoot imgWrong2;
	public static float countDownSecond;
	public static float remainTime;
	public SimpleSprite[] imgStar;
	
	private AudioUtil audioUtil;
	private AnimUtil animUtil;
	private GameUtil gameUtil;
	private RecordUtil recordUtil;
	
	/// <summary>
	/// Static so the near-time-up warning plays only once per round; OnEnable and a successful
	/// clock use reset it.
	/// </summary>
	public static bool playedTimesUpSound = false;
	
	private FlurryAgent flurryAgent;
	private DateTime lastClickedButtonTime = DateTime.MinValue;

	/// <summary>
	/// On iPad the whole HUD is scaled to 1.07 and the control panel drops 25 units; on 16-ratio
	/// screens the clock panel moves to x = 417.
	/// </summary>
	private void Awake () {		
		gameUtil = GameUtil.GetInstance();
		animUtil = AnimUtil.GetInstance();
		recordUtil = RecordUtil.GetInstance();
		audioUtil = AudioUtil.GetInstance();
				
		if (gameUtil.isIPad) {
			gameObject.transform.localScale = new Vector3(1.07f, 1.07f, 1);
			panControls.transform.localPosition = new Vector3(panControls.transform.localPosition.x,
				panControls.transform.localPosition.y - 25, panControls.transform.localPosition.z);
		}
		if (gameUtil.is16Ratio) {
			panClock.transform.localPosition = new Vector3(417, panClock.transform.localPosition.y, panClock.transform.localPosition.z);
		}
	}

	void OnEnable () {
		playedTimesUpSound = false;
		lastClickedButtonTime = DateTime.MinValue;
		
		// Both wrong-click marks start fully transparent; the fade-in animation makes them visible
		// where the player clicked.
		imgWrong.color = new Color(imgWrong.Color.r, imgWrong.Color.g, imgWrong.Color.b, 0);
		if (imgWrong2 != null) {
			imgWrong2.color = new Color(imgWrong2.Color.r, imgWrong2.Color.g, imgWrong2.Color.b, 0);
		}
		objStaticFinishBoard = objFinishBoard;
		// The scene references go to GameUtil first, so they are already set when InitGameDetect
		// is called.
		gameUtil.pointLeft = markerPointLeft;
		gameUtil.pointRight = markerPointRight;
		gameUtil.imgStarArr = imgStar;
		gameUtil.timeBar = imgTime;
		gameUtil.InitGameDetect();
		
		txtTip.Text = "x" + recordUtil.TipsItemCount;
		txtClock.Text = "x" + recordUtil.ClockItemCount;
		
		audioUtil.PlayInGameMusic();
		StartCoroutine(InitThingsWithDelay());
	}
	
	/// <summary>
	/// The banner ad appears 1 s after the HUD is enabled, and an interstitial is cached 3 s after
	/// that, 4 s in all.
	/// </summary>
	private IEnumerator InitThingsWithDelay() {
		yield return new WaitForSeconds(1f);
		recordUtil.DisplayBannerAds();
		
		yield return new WaitForSeconds(3f);
		recordUtil.CacheInterstitial();
	}

	void OnDisable () {
		recordUtil.HideBannerAds();
	}

	void Update () {
		if (gameUtil.IsRunning()) {
			CountDownTimer();
			
			//Android Back-key pause game
			if (Input.GetKey(KeyCode.Escape)) {
				ShowPauseDialog();
			}
		}
	}
	
	/// <summary>
	/// The bar's y-scale shows the elapsed fraction. For example, with countDownSecond = 60 and
	/// remainTime = 45, the scale is 1 − 45/60 = 0.25. A negative remainTime, which a wrong click
	/// can cause, is handled by the &lt;= 0 branches.
	/// </summary>
	private void CountDownTimer() {
		remainTime -= Time.deltaTime;
		if (remainTime > 0) {
			imgTime.transform.localScale = new Vector3(1, 1 - (remainTime / countDownSecond), 1);
		} else {
			imgTime.transform.localScale = new Vector3(1, 1, 1);
		}
		
		if (remainTime <= 10.0f && !playedTimesUpSound) {
			playedTimesUpSound = true;
			audioUtil.PlaySoundEffect(SoundEffectType.NearNoTime);
		}
		
		// At zero the music stops and the time-up sound plays. The time is clamped to 0, the game
		// is paused, and the finish board pops up.
		if (remainTime <= 0) {
			audioUtil.StopBackgroundMusic();
			audioUtil.PlaySoundEffect(SoundEffectType.TimeUp);

			remainTime = 0;
			StartCoroutine(RefillTimeBar());

			gameUtil.PauseGame();
			animUtil.ShowPopUpBoardAnim(objFinishBoard, 2.5f);
		}
	}
	
	private IEnumerator RefillTimeBar() {
		yield return new WaitForSeconds(2.5f);
		imgTime.transform.localScale = new Vector3(1, 1, 1);
	}

	/// <summary>
	/// A mouse click or single touch costs 3 s. With two or more touches, marks are shown at the
	/// first two touch points and 6 s is deducted.
	/// </summary>
	private void WrongClick() {
		if (gameUtil.IsRunning() && !animUtil.IsPlayingAnimation) {
			audioUtil.PlaySoundEffect(SoundEffectType.WrongMark);

			if (Input.touchCount < 2) {
				animUtil.ShowFadeInAnim(imgWrong, mainCam.ScreenToWorldPoint(Input.mousePosition));
				remainTime -= 3;
			} else {
				animUtil.ShowFadeInAnim(this.imgWrong, this.mainCam.ScreenToWorldPoint(Input.GetTouch(0).position));
				if (imgWrong2 != null) {
					animUtil.ShowFadeInAnim(this.imgWrong2, this.mainCam.ScreenToWorldPoint(Input.GetTouch(1).position));
				}
				remainTime -= 6;
			}
		}
	}

	/// <summary>
	/// When the player has a clock item, it adds 10 s capped at the round length: 55 + 10 with
	/// countDownSecond = 60 gives 60. The near-time-up warning is re-armed. With no items, the game
	/// pauses and opens the shop, but only if no animation is playing.
	/// </summary>
	private void ClickAddTime() {
		if (gameUtil.IsRunning() && CanClickButton()) {
			if (recordUtil.ClockItemCount > 0) {
				audioUtil.PlaySoundEffect(SoundEffectType.Clock);

				remainTime += 10;
				if (remainTime > countDownSecond) {
					remainTime = countDownSecond;
				}
				recordUtil.ClockItemCount--;
				playedTimesUpSound = false;
				txtClock.Text = "x" + recordUtil.ClockItemCount;

			} else if (!animUtil.IsPlayingAnimation) {
				audioUtil.PlayButtonClickedSound();
				gameUtil.GoToShop(null);
				gameUtil.PauseGame();
			}
		}
	}

	private void ClickTips() {
		if (gameUtil.IsRunning() && CanClickButton()) {
			if (recordUtil.TipsItemCount > 0) {
				audioUtil.PlaySoundEffect(SoundEffectType.ButtonClick);

				// A tip clicks the first untouched Marker under the left marker root, in the order
				// GetComponentsInChildren returns them.
				Marker[] allMarker = markerPointLeft.GetComponentsInChildren<Marker>();
				foreach (Marker m in allMarker) {
					if (!m.isTouched) {
						m.ClickMarker();
						break;
					}
				}
				recordUtil.TipsItemCount--;
				txtTip.Text = "x" + recordUtil.TipsItemCount;

			} else if (!animUtil.IsPlayingAnimation) {
				audioUtil.PlaySoundEffect(SoundEffectType.ButtonClick);
				gameUtil.GoToShop(null);
				gameUtil.PauseGame();
			}
		}
	}

	public void ShowPauseDialog() {
		if (gameUtil.IsRunning() && CanClickButton()) {
			audioUtil.PlaySoundEffect(SoundEffectType.ButtonClick);
			gameUtil.PauseGame();
			animUtil.ShowPopUpBoardAnim(objPauseBoard, 0);
		}
	}
	
	public void UpdateItemCount() {
		txtTip.Text = "x" + recordUtil.TipsItemCount;
		txtClock.Text = "x" + recordUtil.ClockItemCount;
	}
	
	/// <summary>
	/// The first call always passes because lastClickedButtonTime starts at DateTime.MinValue. The
	/// timestamp is updated only when a click is accepted, so rejected clicks do not extend the
	/// wait.
	/// </summary>
	private bool CanClickButton() {
		if ((DateTime.Now - lastClickedButtonTime).TotalMilliseconds > 800) {
			lastClickedButtonTime = DateTime.Now;
			return true;
		}
		return false;
	}
}
