/*
 * Runs a local two-player VS game on one screen. OnEnable hands its markers, stars and time bar to
 * GameUtil and clears both players' states. While the game runs, Update counts 20 s and then
 * spawns one lock item per player at random spots. The items hide after lockTime or when either
 * one is used. A wrong tap is given to a player by the sign of its world x: left is player 1,
 * right is player 2. The per-player flags block a second mark for 1 s, and a lock sets the same
 * flag for 3 s.
 */
using UnityEngine;
using System.Collections;

public class VSLocalGUI : MonoBehaviour
{
    /// <summary>
    /// lockTime is in seconds. It sets both how long a lock lasts and how long spawned items stay
    /// on screen.
    /// </summary>
    private const float lockTime = 3;
	
    public GameObject imgTime;
	
    public Camera mainCam;
	
    public GameObject panControls;
	
	public GameObject markerPointLeft;
	
	public GameObject markerPointRight;
	
	
    //time
    private bool counting;
    /// <summary>
    /// Seconds left before the next pair of lock items appears. It is reset to 20 when they spawn.
    /// </summary>
    private float itemRemainTime;

    //power items
    public GameObject btnLockPlayer1;
    public GameObject btnLockPlayer2;
    public GameObject lockBorder;
	
    public GameObject endGameGUI;
    public GameObject objPauseBoard;

    
	public static bool player;
    /// <summary>
    /// While a player's flag is true, no new wrong mark is shown for that player.
    /// </summary>
    public static bool player1WrongClick;
    public static bool player2WrongClick;

    public SpriteRoot imgWrong1;
    public SpriteRoot imgWrong2;
    public SimpleSprite[] imgStar;
	
	private AnimUtil animUtil;
	
    private GameUtil gameUtil;
	
	private AudioUtil audioUtil;
	
	private RecordUtil recordUtil;
	
	private FlurryAgent flurryAgent;
	
	/// <summary>
	/// Time of the last accepted button press, used by CanClickButton.
	/// </summary>
	private System.DateTime lastClickedButtonTime;
	
    void Awake()
    {
        gameUtil = GameUtil.GetInstance();
        animUtil = AnimUtil.GetInstance();
        audioUtil = AudioUtil.GetInstance();
        recordUtil = RecordUtil.GetInstance();
		
		if (gameUtil.isIPad) {
			//increase the size little bit, since the picture getting small
			gameObject.transform.localScale = new Vector3(1.07f,1.07f,1f);
			
			//reposition the wrong click button
			panControls.transform.localPosition = new Vector3(panControls.transform.localPosition.x, panControls.transform.localPosition.y - 25f, panControls.transform.localPosition.z);
		}
    }

    /// <summary>
    /// when the game playing object turn on
    /// generate or restart the game
    /// </summary>
    void OnEnable()
    {   
		// MinValue makes the first difference huge, so the first press after enabling is always
		// accepted.
		lastClickedButtonTime = System.DateTime.MinValue;
			
		gameUtil.pointLeft = markerPointLeft;
		
		gameUtil.pointRight = markerPointRight;

        gameUtil.imgStarArr = imgStar;

        gameUtil.timeBar = imgTime;

        counting = true;
        // The first lock items appear 20 s into the game.
        itemRemainTime = 20;

        btnLockPlayer1.SetActiveRecursively(false);
        btnLockPlayer2.SetActiveRecursively(false);

        // Alpha 0 keeps both wrong marks hidden until ShowFadeInAnim plays.
        imgWrong1.color = new Color(255, 255, 255, 0);
        imgWrong2.color = new Color(255, 255, 255, 0);
        lockBorder.SetActiveRecursively(false);
				
        player1WrongClick = false;
        player2WrongClick = false;
        gameUtil.player1WinCount = 0;
        gameUtil.player2WinCount = 0;

        // The GameUtil fields are assigned first, so they point at this board's objects when
        // InitGameDetect runs.
        gameUtil.InitGameDetect();

        gameUtil.vsGameEndGUI = endGameGUI;
		
		audioUtil.PlayInGameMusic();
		
		StartCoroutine(InitThingsWithDelay());
    }
	
	private IEnumerator InitThingsWithDelay()
	{
		yield return new WaitForSeconds(1);

        recordUtil.DisplayBannerAds();

        yield return new WaitForSeconds(3);
		
		recordUtil.CacheInterstitial();
	}

    /// <summary>
    /// Hides the banner that InitThingsWithDelay showed.
    /// </summary>
    void OnDisable()
    {
        recordUtil.HideBannerAds();
    }

    /// <summary>
    /// count down to the power items while the game is running
    /// </summary>
    private void Update()
    {
        // While the game is paused or ended, each frame hides the items, sets counting back on and
        // clears both flags, which also ends any lock in progress. itemRemainTime is not reset, so
        // the countdown resumes where it stopped.
        if (gameUtil.IsRunning())
        {
            if (counting)
            {
                CountDownTime();
            }

            // GetKey stays true while the key is held. The IsRunning and CanClickButton checks in
            // ShowPauseDialog keep this from pausing twice.
            if (Input.GetKey(KeyCode.Escape))
            {
                ShowPauseDialog();
            }
        }
        else
        {
            StartNewItemCount();
            ResetPlayerOneStatus();
            ResetPlayerTwoStatus();
        }
    }
	
	///<summary>
	///player click pause
	///</summary>
	public void ShowPauseDialog()
	{
        if (gameUtil.IsRunning() && CanClickButton())
        {
            audioUtil.PlaySoundEffect(SoundEffectType.ButtonClick);
            
			//pause the game
            gameUtil.PauseGame();
            
			animUtil.ShowPopUpBoardAnim(objPauseBoard, 0);
        }
	}

	private void PlayerWrongClick()
	{
        if (gameUtil.IsRunning())
        {
            audioUtil.PlaySoundEffect(SoundEffectType.WrongMark);
            // A single touch or mouse click uses Input.mousePosition. A point at exactly x = 0
            // belongs to neither player and shows nothing.
            if (Input.touchCount < 2)
            {
                Vector3 clickPos = mainCam.ScreenToWorldPoint(Input.mousePosition);
                if (clickPos.x < 0)
                {
                    if (!player1WrongClick)
                    {
                        ShowWrongClickMark(true, clickPos);
                    }
                }
                else if (clickPos.x > 0)
                {
                    if (!player2WrongClick)
                    {
                        ShowWrongClickMark(false, clickPos);
                    }
                }
                
            }
            else
            {
                Vector3 clickPos1 = mainCam.ScreenToWorldPoint(Input.GetTouch(0).position);
                Vector3 clickPos2 = mainCam.ScreenToWorldPoint(Input.GetTouch(1).position);
                // With two touches, a mark appears only when they land on opposite halves. Two
                // touches on the same half show nothing, and touches past the second are ignored.
                if (clickPos1.x < 0 && clickPos2.x > 0)
                {
                    if (!player1WrongClick)
                    {
                        ShowWrongClickMark(true, clickPos1);
                    }
                    if (!player2WrongClick)
                    {
                        ShowWrongClickMark(false, clickPos2);
                    }
                }
                else if (clickPos1.x > 0 && clickPos2.x < 0)
                {
                    if (!player1WrongClick)
                    {
                        ShowWrongClickMark(true, clickPos2);
                    }
                    if (!player2WrongClick)
                    {
                        ShowWrongClickMark(false, clickPos1);
                    }
                }
            }
        }
	}
	
	private void ShowWrongClickMark(bool isPlayer1, Vector3 clickPos)
	{
		if (isPlayer1)
		{
			animUtil.ShowFadeInAnim(imgWrong1, clickPos);
			
			player1WrongClick = true;
			
			// Clears the flag after 1 s, so the same player can get another mark.
			Invoke("ResetPlayerOneStatus", 1);
		}
		else
		{
			animUtil.ShowFadeInAnim(imgWrong2, clickPos);
			
			player2WrongClick = true;
			
			Invoke("ResetPlayerTwoStatus", 1);
		}
	}
	
	private void ResetPlayerOneStatus()
	{
		player1WrongClick = false;
	}
	
	private void ResetPlayerTwoStatus()
	{
		player2WrongClick = false;
	}

    /// <summary>
    /// player 1 use lock power to player 2
    /// for 3 second
    /// </summary>
    void PlayerOneLockClick()
    {
        if (gameUtil.IsRunning() && CanClickButton())
        {
            audioUtil.PlaySoundEffect(SoundEffectType.VSAttack);
            // The border is placed at the local position of player 2's marker root to show whose
            // side is locked.
            animUtil.ShowItemAnim(lockBorder, markerPointRight.transform.localPosition);

            // A lock reuses the wrong-tap flag, so the locked player's taps are blocked by the
            // same check, and a pending wrong-tap reset is cancelled so it cannot end the lock early.
            CancelInvoke("ResetPlayerTwoStatus");
            player2WrongClick = true;

            // After lockTime, ResetPlayerTwoLock hides the border and lets player 2 tap again.
            Invoke("ResetPlayerTwoLock", lockTime);

            // Using one item hides both items and restarts the 20 s countdown.
            StartNewItemCount();
        }
    }

    /// <summary>
    /// player 2 use lock power to player 1
    /// for 3 second
    /// </summary>
    void PlayerTwoLockClick()
    {
        if (gameUtil.IsRunning() && CanClickButton())
        {
            audioUtil.PlaySoundEffect(SoundEffectType.VSAttack);
            animUtil.ShowItemAnim(lockBorder, markerPointLeft.transform.localPosition);

            CancelInvoke("ResetPlayerOneStatus");
            player1WrongClick = true;

            Invoke("ResetPlayerOneLock", lockTime);

            StartNewItemCount();
        }
    }
	
	/// <summary>
	/// let the player1 click picture again after the lock
	/// </summary>
	void ResetPlayerOneLock()
	{
		lockBorder.SetActiveRecursively(false);
		
		player1WrongClick = false;
	}
	
	/// <summary>
	/// let the player2 click picture again after the lock
	/// </summary>
	void ResetPlayerTwoLock()
	{
		lockBorder.SetActiveRecursively(false);

        player2WrongClick = false;
	}

    /// <summary>
    /// generate the game item bar
    /// which will compete to generate 2 power item
    /// </summary>
    void CountDownTime()
    {
        // At 60 frames per second, deltaTime is about 0.0167, so the 20 s take about 1200 frames.
        itemRemainTime -= Time.deltaTime;
        if (itemRemainTime <= 0)
        {
            // With counting off, the countdown stops. If nobody taps an item, StartNewItemCount
            // hides the items after lockTime and the 20 s count starts again.
            counting = false;
            itemRemainTime = 20;

            RandomItemPos(btnLockPlayer1);
            RandomItemPos(btnLockPlayer2);
			
            Invoke("StartNewItemCount", lockTime);
        }
    }
	
	void RandomItemPos(GameObject item)
	{
		item.SetActiveRecursively(true);
		
		// The int overload of Random.Range excludes the upper bound, so x is in -170..169 and y is
		// in -150..149.
		float x = UnityEngine.Random.Range(-170, 170);
		
		float y = UnityEngine.Random.Range(-150, 150);
		
		Vector3 randPos = new Vector3(x, y, item.transform.localPosition.z);
		
		animUtil.ShowItemAnim(item, randPos);
	}

    /// <summary>
    /// hide the power items
    /// time to countdown again
    /// </summary>
    void StartNewItemCount()
    {
        counting = true;

        btnLockPlayer1.SetActiveRecursively(false);
        btnLockPlayer2.SetActiveRecursively(false);
    }
	
	private bool CanClickButton()
	{
		//check if can click again
		//if clicked within 0.8 second
		//return false, don't allow
		if ((System.DateTime.Now - lastClickedButtonTime).TotalMilliseconds > 800) {
			lastClickedButtonTime = System.DateTime.Now;
			return true;
		} else {
			return false;
		}
	}
}
