using UnityEngine;

/// <summary>
/// online disconnect GU.
/// </summary>
public class OnlineDisconnectGUI : GUIObject
{
	public SpriteText txtMessage;
	
	public SimpleSprite imgBackground;
	
	
	public OnlineVSGameGUI onlineVSGameGUI;
	
	public OnlineVSEndGUI onlineVsEndGUI;
	
	public OnlineCoopGUI onlineCoopGameGUI;

	public OnlineCoopEndGUI onlineCoopEndGUI;
	
	public OnlineTypeSelectionGUI onlineTypeSelectionGUI;
		
	
    private GameUtil gameUtil;
	
    private MultiplayerUtil multiplayerUtil;
	
    private AnimUtil animUtil;

	
    protected override void Awake()
    {
        base.Awake();
		
        gameUtil = GameUtil.GetInstance();
        multiplayerUtil = MultiplayerUtil.GetInstance();
        animUtil = AnimUtil.GetInstance();
		
		if (gameUtil.isIPad) {
        	gameUtil.SetBackgroundImage(imgBackground);
		}
    }

    protected override void OnEnable()
    {
        base.OnEnable();

		// The order matters: a quit on the ready page is checked before either kind of disconnect.
		if (multiplayerUtil.isQuitInReadyPage)
		{
			//opponent leave the ready page
			txtMessage.Text = multiplayerUtil.GetOpponentName() + " has quit!";
		}
		else if (multiplayerUtil.isMeDisconnected)
		{
			//me has disconnected
			//opponent will got alert of opponent disconnected
			//so just lose the game
			txtMessage.Text = "You have disconnected!";
			
			//lose the game
            if (multiplayerUtil.gameMode == OnlineGameMode.VS) {
				// In VS, 0 to 3 records this as a loss for me, and 3 to 0 below records it as a
				// win.
				gameUtil.player1WinCount = 0;
				gameUtil.player2WinCount = 3;
			}
		}
		else
		{
			//my partner has disconnected
			//I win the game
			txtMessage.Text = multiplayerUtil.GetOpponentName() + " has disconnected!";
			
            if (multiplayerUtil.gameMode == OnlineGameMode.VS) {
				gameUtil.player1WinCount = 3;
				gameUtil.player2WinCount = 0;
			}
		}
    }

    /// <summary>
    /// go on to the next page
    /// hide the window
    /// </summary>
    private void BtnContinueClicked()
    {
		if (multiplayerUtil.isQuitInReadyPage)
		{
			//opponent quit in the ready page
			//back to onlinetypeselection gui
			gameUtil.objGameGUI.SetActiveRecursively(false);
			multiplayerUtil.QuitOnline();
			animUtil.HidePopUpBoardAnim();
		    gameUtil.gameMode = GameMode.ONLINE;
			gameUtil.objGameGUI = onlineTypeSelectionGUI.gameObject;
			animUtil.ChangeSceneAnim(onlineTypeSelectionGUI.gameObject);
		}
		else if (multiplayerUtil.gameMode == OnlineGameMode.COOP)
		{
			RecordUtil recordUtil = RecordUtil.GetInstance();
			
			animUtil.ShowPopUpBoardAnim(onlineCoopEndGUI.gameObject, 0.5f);
			
			// The best score is saved here because the partner's end message may never arrive.
			if (gameUtil.GetCurrentScore() > recordUtil.OnlineCoopBestScore) {
		        recordUtil.SaveOnlineCoopBestScore(gameUtil.GetCurrentScore());
			}
			
			if (onlineCoopGameGUI.gameObject.active) {
				
				onlineCoopGameGUI.HideMeWithDelay();
			}
			
			gameObject.SetActiveRecursively(false);
		}
		else
		{
			// The VS game screen is hidden only if it is still showing.
			if (onlineVSGameGUI.gameObject.active) {
	
				onlineVSGameGUI.HideMeWithDelay();
			}
			
			animUtil.ShowPopUpBoardAnim(onlineVsEndGUI.gameObject, 0.5f);
		}
		
		gameObject.SetActiveRecursively(false);
    }
}
