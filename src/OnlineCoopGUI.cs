using UnityEngine;
using System.Collections;

public class OnlineCoopGUI : OnlineGameBase
{	
	public GameObject imgTime;
	
	public SpriteText txtTip;
	
    public SpriteText txtClock;
	
	public GameObject markerPointLeft;
	
	public GameObject markerPointRight;
	
    public GameObject endGameGUI;

    public Camera mainCam;
	
	public SpriteRoot imgWrong;
	
	public SpriteRoot imgWrong2;
	
    /// <summary>
    /// countDownSecond is the full round time and remainTime is what is left. Both are static and
    /// set outside this screen.
    /// </summary>
    public static float countDownSecond;
	
    public static float remainTime;
	
	public SimpleSprite[] imgStar;
	
    private float timeToAdd = 10;
	
	private bool isReadyToEnd;
	
	public static bool playedTimesUpSound;

    void OnEnable()
    {
		playedTimesUpSound = false;
		
		isReadyToEnd = false;
		
        imgWrong.color = new Color(255, 0, 0, 0);
        imgWrong2.color = new Color(255, 0, 0, 0);
		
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
	
	private IEnumerator InitThingsWithDelay()
	{
		yield return new WaitForSeconds(1);

        recordUtil.DisplayBannerAds();
		
        yield return new WaitForSeconds(3);

        recordUtil.CacheInterstitial();
	}

    /// <summary>
    /// if the game is still running 
    /// keep going the countdown
    /// </summary>
    void Update()
    {
        if (gameUtil.IsRunning())
        {
            CountDownTimer();
        }
    }

    /// <summary>
    /// go minus remain time
    /// if reach 0 time: time up
    /// </summary>
    void CountDownTimer()
    {
        remainTime -= Time.deltaTime;
        if (remainTime > 0)
        {
            // The bar fills as time runs out. With 60 total and 15 left, the y scale is 0.75.
            imgTime.transform.localScale = new Vector3(1, 1 - (remainTime / countDownSecond), 1);
        }
        else
        {
            imgTime.transform.localScale = new Vector3(1, 1, 1);
        }        

        // The warning plays once when time left is between 3 and 10 seconds. AddTime sets it up to
        // play again.
        if (remainTime <= 10 && remainTime > 3 && !playedTimesUpSound) {
            playedTimesUpSound = true;
            audioUtil.PlaySoundEffect(SoundEffectType.NearNoTime);
        }
        //if remain time is 0 sec, game over
        if (remainTime <= 0)
        {
			audioUtil.StopBackgroundMusic();
			
            audioUtil.PlaySoundEffect(SoundEffectType.TimeUp);

            // Clamping to 0 and pausing means this branch runs only once before the end request is
            // sent.
            remainTime = 0;
            gameUtil.PauseGame();
						
			RequestEndGame();
        }
    }

    /// <summary>
    /// play wrong click sound
    /// take 3 second to player
    /// </summary>
    private void WrongClick()
    {
        if (gameUtil.IsRunning())
        {
            audioUtil.PlaySoundEffect(SoundEffectType.WrongMark);
            if (Input.touchCount < 2) {
                animUtil.ShowFadeInAnim(imgWrong, mainCam.ScreenToWorldPoint(Input.mousePosition));
            } else {
                animUtil.ShowFadeInAnim(imgWrong, mainCam.ScreenToWorldPoint(Input.GetTouch(0).position));
                animUtil.ShowFadeInAnim(imgWrong2, mainCam.ScreenToWorldPoint(Input.GetTouch(1).position));
            }

            // The time is taken off here and the partner is asked to take it off too, so both
            // timers stay in step.
            DeductTime();
			
			RequestPartnerDeductTime();
        }
    }

    /// <summary>
    /// Clicks the get a little time.
    /// </summary>
    private void ClickAddTime()
    {
        if (gameUtil.IsRunning())
        {
            //if got item bonus
            if (recordUtil.ClockItemCount > 0)
            {
                if (recordUtil.ClockItemCount > 0)
                {
                    recordUtil.ClockItemCount--;
                    AddTime();
                    txtClock.Text = "x" + recordUtil.ClockItemCount;
                }
				
				// The partner also adds 10 seconds, so both clocks move together.
				RequestPartnerAddTime();
            }
            else
            {
                if (!animUtil.IsPlayingAnimation)
                {
                    audioUtil.PlayButtonClickedSound();
                    gameUtil.GoToShop(null);
                }
            }
        }
    }

    /// <summary>
    /// add 10 more second
    /// </summary>
    private void AddTime()
    {
		audioUtil.PlaySoundEffect(SoundEffectType.Clock);
		
        remainTime += timeToAdd;
        // The added time is capped at the full round time. For example, 55 left plus 10 with a 60
        // total gives 60.
        if (remainTime > countDownSecond)
        {
            remainTime = countDownSecond;
        }
        playedTimesUpSound = false;
    }
	
	/// <summary>
	/// deduct 3 seconds
	/// </summary>
	private void DeductTime()
	{
		remainTime -= 3;
	}
	
	public void DeductTimeAfterPausing(float timeToDeduct)
	{
		remainTime -= timeToDeduct;
	}

    /// <summary>
    /// mark down a right one for player
    /// </summary>
    private void ClickTips()
    {
        if (gameUtil.IsRunning())
        {
            //if the tips counter is more than 0
            //has tips left
            if (recordUtil.TipsItemCount > 0)
            {
                //get all the item
                Marker[] markers = markerPointLeft.GetComponentsInChildren<Marker>();
                foreach (Marker marker in markers)
                {
                    if (!marker.isTouched)
                    {
                        //set 1 of the item done
                        marker.ClickMarker();
                        break;
                    }
                }
				
				//deduct 1 tips 
                recordUtil.TipsItemCount--;
                txtTip.Text = "x" + recordUtil.TipsItemCount;
            }
            else
            {
                //else go to payment gui for iap
                if (!animUtil.IsPlayingAnimation)
                {
                    audioUtil.PlayButtonClickedSound();
                    gameUtil.GoToShop(null);
                }
            }
        }
    }
	
	///<summary>
	/// send message across using game center to all peers
	/// request to add time
	///</summary>
	void RequestPartnerAddTime()
	{
		OMMessage message = new OMMessage(multiplayerUtil.MyPlayerId);
		GameCenterMultiplayerBinding.sendMessageToAllPeers(multiplayerUtil.GetMessageTarget(), "AddTimeRequestReceived", message.ToString(), true);
	}
	
	///<summary>
	/// send message across using game center to all peers
	/// request to deduct time
	///</summary>
	void RequestPartnerDeductTime()
	{
		OMMessage message = new OMMessage(multiplayerUtil.MyPlayerId);
		GameCenterMultiplayerBinding.sendMessageToAllPeers(multiplayerUtil.GetMessageTarget(), "DeductTimeRequestReceived", message.ToString(), true);
	}
	
	///<summary>
	/// when my game center received a request
	/// to add time from my partner
	///</summary>
	public void AddTimeRequestReceived(string data)
	{
		OMMessage messageObject = OMMessage.GetMessageObject(data);
		if (messageObject != null)
		{
			AddTime();	
		}
	}
	
	///<summary>
	/// when my game center received a request
	/// to deduct time from my partner
	///</summary>
	public void DeductTimeRequestReceived(string data)
	{
		OMMessage messageObject = OMMessage.GetMessageObject(data);
		if (messageObject != null)
		{
			DeductTime ();
		}
	}
	
	///<summary>
	///send an end request
	///for end score validation
	///</summary>
	protected override void RequestEndGame()
	{
		OMMessage message = new OMMessage(multiplayerUtil.MyPlayerId);
		message.AddInteger("score", gameUtil.GetCurrentScore()); //sends my score to my partner
		GameCenterMultiplayerBinding.sendMessageToAllPeers(multiplayerUtil.GetMessageTarget(), "EndGameRequestReceived", message.ToString(), true);
		
		//if partner has already ended the game, lets go
		//if partner has not end the game, waiting
		if (isReadyToEnd)
			GoToEndPage ();
		else
			isReadyToEnd = true;
	}
	
	///<summary>
	/// when my game center received end request
	/// from partner
	///</summary>
	public void EndGameRequestReceived(string data)
	{
		OMMessage messageObject = OMMessage.GetMessageObject(data);
		if (messageObject != null)
		{
			int partnerScore = messageObject.GetInteger("score", 0);
			// The shared score becomes the higher of the two players' scores.
			if (partnerScore > gameUtil.GetCurrentScore())
			{
				gameUtil.SetCurrentScore(partnerScore);
			}
			
			if (gameUtil.GetCurrentScore() > recordUtil.OnlineCoopBestScore)
			{
		        recordUtil.SaveOnlineCoopBestScore(gameUtil.GetCurrentScore());
			}
			
			if (isReadyToEnd)
				GoToEndPage ();
			else
				isReadyToEnd = true;
		}
	}
	
	///<summary>
	///show online coop end pop up board
	///</summary>
	private void GoToEndPage()
	{		
		animUtil.ShowPopUpBoardAnim(endGameGUI, 2);
		
		StartCoroutine(HideMeAfterAWhile());
	}
	
	///<summary>
	///hide myself after a while
	///</summary>
	private IEnumerator HideMeAfterAWhile()
	{
		// Waits 2.2 seconds, just after the 2 second popup delay, before this screen hides.
		yield return new WaitForSeconds(2.2f);
		
		// Resets the time bar to empty for the next game.
		imgTime.transform.localScale = new Vector3(1, 0, 1);
		
		gameObject.SetActiveRecursively(false);
	}

    /// <summary>
    /// if buy item from iap then
    /// call this to update item bonus 
    /// </summary>
    public void UpdateItemCount()
    {
        txtTip.Text = "x" + recordUtil.TipsItemCount;
        txtClock.Text = "x" + recordUtil.ClockItemCount;
    }
}
