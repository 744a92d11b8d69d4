/*
 * Shows the end board of a local VS match. On enable it stops the music, plays the end sound and
 * moves the win and lose labels onto the two player objects according to the win counts. It also
 * adds one to the played count. Both buttons go through CanClickButton before they show an
 * interstitial and leave or replay.
 */
using UnityEngine;

/// <summary>
/// VS end board GU.
/// </summary>
public class VSEndBoardGUI : GUIObject
{
    public GameObject player1;
		
    public GameObject player2;
	
    public GameObject objWin;
	
    public GameObject objLose;
	
	
	public SimpleSprite imgBackground;
    
    private GameUtil gameUtil;
    
    
    protected override void Awake()
    {
        base.Awake();

        gameUtil = GameUtil.GetInstance();
		
		if (gameUtil.isIPad) {
        	gameUtil.SetBackgroundImage(imgBackground);
		}
    }
									
    /// <summary>
    /// when game is going to end
    /// init and wait for player action
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        audioUtil.StopBackgroundMusic();
        audioUtil.PlaySoundEffect(SoundEffectType.LocalVSEnd);

        Vector3 player1Position = player1.transform.position;
        Vector3 player2Position = player2.transform.position;

        // The test is strict, so a tie such as 1 to 1 puts the win label on player 2.
        if (gameUtil.player1WinCount > gameUtil.player2WinCount)
        {
            objWin.transform.position = player1Position;
            objLose.transform.position = player2Position;
        }
        else
        {
            objWin.transform.position = player2Position;
            objLose.transform.position = player1Position;
        }
        RecordUtil.GetInstance().AddPlayedTimes();
    }

    /// <summary>
    /// Clicks the back to main gui function.
    /// </summary>
    private void ClickBackToMainGUI()
    {
        if (CanClickButton()) {
            gameUtil.BackToMainGUI();
            RecordUtil.GetInstance().DisplayInterstitial();
        }
    }

    /// <summary>
    /// Clicks the replay game.
    /// </summary>
    private void ClickReplayGame()
    {
        if (CanClickButton()) {
            
            audioUtil.PlayButtonClickedSound();
			
			// The win counts are cleared before ReplayGame so the new match starts at 0 to 0.
			gameUtil.player1WinCount = 0;
			gameUtil.player2WinCount = 0;
			
            RecordUtil.GetInstance().DisplayInterstitial();
			
			gameUtil.ReplayGame();
        }
    }
    
    /// <summary>
    /// Reloads the win and lose label textures from language assets.
    /// </summary>
    protected override void UpdatedImages()
    {
        objWin.renderer.material.mainTexture = (Texture) Language.GetAsset("Online_ImgWinTxt");
        objLose.renderer.material.mainTexture = (Texture) Language.GetAsset("Online_ImgLossTxt");
    }
}
