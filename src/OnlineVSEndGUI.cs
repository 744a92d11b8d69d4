/*
 * End screen for an online VS game. When shown, it compares the two win counts, records a win or a
 * loss for the local player, plays the matching sound and shows the matching picture. After one
 * second the other picture is hidden, and after two the online session is quit. Replay returns to
 * mode selection and reopens the matchmaker if online play is still allowed; otherwise it shows
 * the limit popup.
 */
using UnityEngine;
using System.Collections;

public class OnlineVSEndGUI : GUIObject
{
	public OnlineTypeSelectionGUI onlineTypeSelectionGUI;
	public ExceedOnlineTimesGUI exceedOnlineTimesGUI;
	public GameObject imgWin;
	public GameObject imgLose;
	public GameObject imgWinTxt;
	public GameObject imgLoseTxt;
	
	private GameObject objectToHide;
	
	public SimpleSprite imgBackground;
	
	private GameUtil gameUtil;
	private AnimUtil animUtil;
	private MultiplayerUtil multiplayerUtil;
	
	protected override void Awake()
	{
		base.Awake();
		
		gameUtil = GameUtil.GetInstance();
		animUtil = AnimUtil.GetInstance();
		multiplayerUtil = MultiplayerUtil.GetInstance();
		
		if( gameUtil.isIPad )
			gameUtil.SetBackgroundImage( imgBackground );
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		
		audioUtil.StopBackgroundMusic();
		
		Player me = multiplayerUtil.me;
		// Only a strictly higher count for player 1 is a win; a tie such as 3 to 3 takes the loss
		// branch.
		if( gameUtil.player1WinCount > gameUtil.player2WinCount ) {
			me.AddOnlineVSWinCount();
			audioUtil.PlaySoundEffect( SoundEffectType.WinRound );
			imgLose.SetActiveRecursively(false);
			imgWin.SetActiveRecursively(true);
			objectToHide = imgLose;	// will be hidden when countdown finished
		} else {
			me.AddOnlineVSLossCount();
			audioUtil.PlaySoundEffect( SoundEffectType.GameOver );
			imgLose.SetActiveRecursively(true);
			imgWin.SetActiveRecursively(false);
			objectToHide = imgWin;	// will be hidden when countdown finished
		}
		
		StartCoroutine( HideImages() );
		StartCoroutine( DelayEndGame() );
		
		RecordUtil.GetInstance().AddPlayedTimes();
	}
	
	private IEnumerator DelayEndGame()
	{
		// The online flag is cleared before the wait, so GameCenterController ignores a disconnect
		// during these two seconds.
		multiplayerUtil.isOnlineMultiplayer = false;
		yield return new WaitForSeconds( 2.0f );
		multiplayerUtil.QuitOnline();
	}
	
	private IEnumerator HideImages()
	{
		yield return new WaitForSeconds( 1.0f);
		if( objectToHide != null )
			objectToHide.SetActiveRecursively(false);
	}
	
	private void ClickBackToMainGUI()
	{
		animUtil.objPopUpBoard = gameObject;
		gameUtil.BackToMainGUI();
	}
	
	private void ClickReplayGame()
	{
		audioUtil.PlayButtonClickedSound();
		
		if( multiplayerUtil.CanPlayOnlineMultiplayer() ) {
			audioUtil.PlayMainMenuBGMusic();
			// Markers from the finished game are destroyed before returning to mode selection.
			gameUtil.DestroyMarker();
			
			animUtil.HidePopUpBoardAnim();
      
			gameUtil.objGameGUI = onlineTypeSelectionGUI.gameObject;
			animUtil.ChangeSceneAnim( onlineTypeSelectionGUI.gameObject );
	                
            // The delayed start reuses the stored VS mode, so the player goes straight back into
            // matchmaking.
            onlineTypeSelectionGUI.ShowMatchMakerWithDelay();
	        
	        gameObject.SetActiveRecursively(false);
		} else {
			animUtil.ShowPopUpBoardAnim( exceedOnlineTimesGUI.gameObject, 0.0f );
		}
	}
	
	protected override void UpdatedImages()
	{
		imgWinTxt.renderer.material.mainTexture = (Texture)Language.GetAsset("Online_ImgWinTxt");
		imgLoseTxt.renderer.material.mainTexture = (Texture)Language.GetAsset("Online_ImgLossTxt");
	}
}
