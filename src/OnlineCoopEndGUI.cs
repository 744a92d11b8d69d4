/*
 * Shows the end board for an online coop game. Enabling it resets the score text to 0 and, after 3
 * s, starts ScoreAnim repeating; each tick adds scoreAddInterval. Update stops the count once it
 * passes the final score and writes the exact score. It may also play the game-over sound and
 * store a new best score, and it sets animChecker. The back and replay buttons act only once
 * animChecker is set. DelayEndGame clears the online flag at once and leaves the online session 2
 * s later.
 */
using UnityEngine;
using System.Collections;

public class OnlineCoopEndGUI : GUIObject
{
    public SpriteText txtScore;
	
    public SpriteText txtBestScore;
	
    public GameObject imgAnimBest;
	
    public GameObject imgTimeUp;
	
    public GameObject imgWin;

    public UIStateToggleBtn btnAudio;
	
	public SimpleSprite imgBackground;
	
	public OnlineTypeSelectionGUI onlineTypeSelectionGUI;
	
	public ExceedOnlineTimesGUI exceedOnlineTimesGUI;
	
    private int tempScore;
    private bool animChecker;

    private GameUtil gameUtil;
    private RecordUtil recordUtil;
	private MultiplayerUtil multiplayerUtil;
	private AnimUtil animUtil;
    /// <summary>
    /// This is the step per ScoreAnim tick, and OnEnable recomputes it each time.
    /// </summary>
    private int scoreAddInterval = 10;
	
    protected override void Awake()
    {
        base.Awake();
        gameUtil = GameUtil.GetInstance();
        recordUtil = RecordUtil.GetInstance();
		multiplayerUtil = MultiplayerUtil.GetInstance();
		animUtil = AnimUtil.GetInstance();
		
        if (gameUtil.isIPad) {
        	gameUtil.SetBackgroundImage(imgBackground);
		}
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        txtScore.Text = "0";
        // The step is roughly the score divided by 300, with a floor of 10. A score of 6000 gives
        // a step of 20, so about 300 ticks. A score of 1500 gives 5, which is raised to 10, so
        // about 150 ticks.
        scoreAddInterval = gameUtil.GetCurrentScore() / 300;
        if (scoreAddInterval < 10)
        {
            scoreAddInterval = 10;
        }
        imgAnimBest.SetActiveRecursively(false);

        InvokeRepeating("ScoreAnim", 3f, 0.005f);

        txtBestScore.Text = recordUtil.OnlineCoopBestScore.ToString();
        tempScore = 0;
        animChecker = false;
        // A round count below the total image count means time ran out before every image was
        // finished, so "time up" is shown. Otherwise "win" is shown.
        if (gameUtil.GetCurrentRound() < recordUtil.totalImageCount)
        {
            imgTimeUp.SetActiveRecursively(true);
            imgWin.SetActiveRecursively(false);
        }
        else
        {
            imgTimeUp.SetActiveRecursively(false);
            imgWin.SetActiveRecursively(true);
        }

		//wait for 2 seconds for quit
		//due to when win, the time will be added
		//if quit too fast will have wrong time good score
		//since the actual score is incremented later
		StartCoroutine(DelayEndGame());

		RecordUtil.GetInstance().AddPlayedTimes();

        if (audioUtil.GetAudioState())
        {
            btnAudio.SetState(0);
        }
        else
        {
            btnAudio.SetState(1);
        }
    }

	private IEnumerator DelayEndGame()
	{
		multiplayerUtil.isOnlineMultiplayer = false;
		
		yield return new WaitForSeconds(2);
	
		multiplayerUtil.QuitOnline();
	}

    private void Update()
    {
        // The test is strict. With a score of 30 and a step of 10, the count reaches 30, then 40,
        // and only then stops and snaps the text to 30. animChecker makes this block run once.
        if (!animChecker && tempScore > gameUtil.GetCurrentScore())
        {
            animChecker = true;
            CancelInvoke("ScoreAnim");
            txtScore.Text = gameUtil.GetCurrentScore().ToString();
			
			//only play gameOver sound only when 
			//completed not win
            if (gameUtil.GetCurrentRound() < recordUtil.totalImageCount)
            {
                StartCoroutine(PlayGameOverMusicWithDelay());
            }

            // The new best is compared before it is stored below. ShowBestScore then writes it
            // into the text 0.5 s later.
            if (gameUtil.GetCurrentScore() > recordUtil.OnlineCoopBestScore)
            {
                imgAnimBest.SetActiveRecursively(true);
                animUtil.ShowItemAnim(imgAnimBest.gameObject, imgAnimBest.gameObject.transform.position);
                Invoke("ShowBestScore", 0.5f);

                recordUtil.OnlineCoopBestScore = gameUtil.GetCurrentScore();
            }
        }
    }
	
	private IEnumerator PlayGameOverMusicWithDelay()
	{
		yield return new WaitForSeconds(0.5f);
		
		audioUtil.PlaySoundEffect(SoundEffectType.GameOver);
	}
	
    /// <summary>
    /// Clicks the back.
    /// </summary>
    private void ClickBackToMainGUI()
    {
		// The popup reference is set on every click, even while the count-up is still running.
		animUtil.objPopUpBoard = gameObject;
		
		if (animChecker)
		{
			gameUtil.BackToMainGUI();
		}
    }

    /// <summary>
    /// Clicks the replay game.
    /// </summary>
    private void ClickReplayGame()
    {
        audioUtil.PlayButtonClickedSound();
		
		if (animChecker)
		{
			// When online play is no longer allowed, the limit popup opens instead. Its yes button
			// deactivates this board.
			if (multiplayerUtil.CanPlayOnlineMultiplayer())
            {
                audioUtil.PlayMainMenuBGMusic();
				
	            gameUtil.DestroyMarker();
				
                animUtil.HidePopUpBoardAnim();
            	
            	gameUtil.objGameGUI = onlineTypeSelectionGUI.gameObject;
            	animUtil.ChangeSceneAnim(onlineTypeSelectionGUI.gameObject);
            	
				onlineTypeSelectionGUI.ShowMatchMakerWithDelay();
				
	            gameObject.SetActiveRecursively(false);
			}
            else
            {				
				animUtil.ShowPopUpBoardAnim(exceedOnlineTimesGUI.gameObject, 0);
            }
		}
	}
	
	private void AudioOnOff()
    {
        audioUtil.ClickBtnAudio();
        // State 0 means audio on and 1 means off, the same mapping OnEnable uses.
        if (audioUtil.GetAudioState())
        {
                btnAudio.SetState(0);
        }
        else
        {
            btnAudio.SetState(1);
        }
    }
	
    private void ScoreAnim()
    {
        tempScore += scoreAddInterval;
        txtScore.Text = tempScore.ToString();
    }

    private void ShowBestScore()
    {
        txtBestScore.Text = gameUtil.GetCurrentScore().ToString();
    }
    
    /// <summary>
    /// Reloads the three label textures from language assets.
    /// </summary>
    protected override void UpdatedImages()
    {
        imgAnimBest.renderer.material.mainTexture = (Texture) Language.GetAsset("imgEndBestScore");
        imgTimeUp.renderer.material.mainTexture = (Texture) Language.GetAsset("imgEndTitle");
        imgWin.renderer.material.mainTexture = (Texture) Language.GetAsset("Online_ImgWinTxt");
    }
}
