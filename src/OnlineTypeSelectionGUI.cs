/*
 * Mode selection screen for online play. It shuffles the online image set each time it is shown.
 * Choosing co-op or VS opens the Game Center matchmaker and switches to the waiting screen. Both
 * choices need a signed-in player; otherwise a login message pops up. ShowMatchMakerWithDelay
 * reruns the stored mode half a second later; the VS end screen calls it for a replay.
 */
using UnityEngine;
using System.Collections;

public class OnlineTypeSelectionGUI : GUIObject 
{
	public GameObject onlineWaitingGUI;
	public GameObject onlineReadyGUI;
	public MessageGUI messageGUI;
	
	public GameObject imgTitle;
	public GameObject imgCoop;
	public GameObject imgVs;
	
	public SimpleSprite imgBackground;
	public SpriteText txtCoop;
	
	private AnimUtil animUtil;
	private GameUtil gameUtil;
	private MultiplayerUtil multiplayerUtil;

	protected override void Awake()
	{
		base.Awake();
		animUtil = AnimUtil.GetInstance();
		gameUtil = GameUtil.GetInstance();
		multiplayerUtil = MultiplayerUtil.GetInstance();
		
		if( gameUtil.isIPad )
			gameUtil.SetBackgroundImage( imgBackground );
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		
		// shuffle image here
		gameUtil.ShuffleImagesForOnlineMode();
	}

	protected override void Start()
	{
		base.Start();
		
		txtCoop.Text = Language.Get("online_select_coop");
	}
	
	private void StartCoopGame()
	{
		audioUtil.PlayButtonClickedSound();
		
		if( multiplayerUtil.IsPlayerAuthenticated ) {
			gameUtil.gameMode = GameMode.ONLINE_COOP;
			gameUtil.objGameGUI = onlineWaitingGUI;
			animUtil.ChangeSceneAnim( onlineWaitingGUI );
			
			multiplayerUtil.gameMode = OnlineGameMode.COOP;
			// Cleared before matchmaking so values from a previous match do not carry over.
			multiplayerUtil.hasOpponentNameLoaded = false;
			multiplayerUtil.hasOpponentInfoReceived = false;
			// The two modes call the matchmaker with the same arguments except the third, 1 for
			// co-op and 2 for VS.
			GameCenterMultiplayerBinding.showMatchmakerWithFilters(2, 2, 1, 0);

			gameObject.SetActiveRecursively(false);
		} else {
			ShowPleaseLoginGCDialog();
		}
	}
	
	private void StartVSGame()
	{
		audioUtil.PlayButtonClickedSound();
		
		if( multiplayerUtil.IsPlayerAuthenticated ) {
			gameUtil.gameMode = GameMode.ONLINE_VS;
			gameUtil.objGameGUI = onlineWaitingGUI;
			animUtil.ChangeSceneAnim( onlineWaitingGUI );
			
			multiplayerUtil.gameMode = OnlineGameMode.VS;
			multiplayerUtil.hasOpponentNameLoaded = false;
			multiplayerUtil.hasOpponentInfoReceived = false;
			GameCenterMultiplayerBinding.showMatchmakerWithFilters(2, 2, 2, 0);

			gameObject.SetActiveRecursively(false);
		} else {
			ShowPleaseLoginGCDialog();
		}
	}
	
	private void ShowPleaseLoginGCDialog()
	{
		animUtil.ShowPopUpBoardAnim( messageGUI.gameObject, 0.0f );
		messageGUI.SetMessageName( "online_login" );
	}
	
	private void ClickBackToMainGUI()
	{
		GameUtil.GetInstance().BackToMainGUI();
	}
	
	public void ShowMatchMakerWithDelay()
	{
		StartCoroutine( ShowMatchMaker() );
	}
	
	/// <summary>
	/// Waits half a second, then reruns the start for the mode stored in multiplayerUtil; any mode
	/// other than COOP takes the VS path.
	/// </summary>
	private IEnumerator ShowMatchMaker()
	{
		yield return new WaitForSeconds(0.5f);
		
		if( multiplayerUtil.gameMode == OnlineGameMode.COOP )
			StartCoopGame();
		else
			StartVSGame();		
	}
	
	protected override void UpdatedImages()
	{
		imgTitle.renderer.material.mainTexture = (Texture)Language.GetAsset("imgOnlineTitle");
		imgCoop.renderer.material.mainTexture = (Texture)Language.GetAsset("Online_ImgCoop");
		imgVs.renderer.material.mainTexture = (Texture)Language.GetAsset("Online_ImgVS");
	}
}
