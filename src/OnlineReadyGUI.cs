/*
 * Ready screen shown after matchmaking. It fills in both players' names, levels, win and loss
 * counts and photos, then starts the game once both sides are ready. Pressing ready marks the
 * local player and tells peers through PlayerReadyReceived. The game starts at once if the
 * opponent was already ready; otherwise the opponent's later ready message starts it.
 * StartOnlineGame picks the co-op or VS game screen by mode, changes to it and hides this screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OnlineReadyGUI : GUIObject
{	
	public SpriteText txtTitle;
	
	public UIStateToggleBtn togPlayer1;
	public SpriteText txtPlayer1Button;
	public SimpleSprite player1Img;
	public SpriteText player1Name;
	public SpriteText player1LV;
	public SpriteText player1Win;
	public SpriteText player1Loss;
	public SpriteText player1Status;
	
	public SimpleSprite player2Img;
	public SpriteText player2Name;
	public SpriteText player2LV;
	public SpriteText player2Win;
	public SpriteText player2Loss;
	public SpriteText txtP2Ready;
	public SimpleSprite imgBackground;
	
	public GameObject coopGUI;
	public GameObject vsGUI;
	
	private GameUtil gameUtil;
	private MultiplayerUtil multiplayerUtil;
	/// <summary>
	/// Lets the ready click take effect only once per showing; reset in OnEnable.
	/// </summary>
	private bool isMeReady;
	
	protected override void Awake()
	{
		base.Awake();
		gameUtil = GameUtil.GetInstance();
		multiplayerUtil = MultiplayerUtil.GetInstance();
		
		if( gameUtil.isIPad )
			gameUtil.SetBackgroundImage( imgBackground );
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		
		if( multiplayerUtil.gameMode == OnlineGameMode.COOP )
			txtTitle.Text = Language.Get("online_ready_coop");
		else
			txtTitle.Text = Language.Get("online_ready_battle");
		
		// Ready state is cleared on each showing, so a replay asks both players again.
		isMeReady = false;
		
		Player me = multiplayerUtil.me;
		if( me != null ) {
			player1Name.Text = me.Name;
			player1LV.Text = me.onlineLevel.ToString();
			player1Win.Text = me.onlineVSWinCount.ToString();
			player1Loss.Text = me.onlineVSLossCount.ToString();
			
			me.isReady = false;
		}
		
		Player opponent = multiplayerUtil.GetOpponent();
		if( opponent != null ) {
			player2Name.Text = opponent.Name;
			player2LV.Text = opponent.onlineLevel.ToString();
			player2Win.Text = opponent.onlineVSWinCount.ToString();
			player2Loss.Text = opponent.onlineVSLossCount.ToString();
		}
		
		txtP2Ready.Text = Language.Get("online_ready_wait");
		txtP2Ready.Hide(true);
		
		togPlayer1.SetToggleState( 0 );
		player1Status.Text = string.Empty;
		player1Status.Hide(true);
		txtPlayer1Button.Text = Language.Get("online_ready_go");
		
		// The opponent photo falls back to a plain texture until its own photo loads, so an
		// earlier picture is not left in place.
		player2Img.renderer.material.mainTexture = Resources.Load("white") as Texture;
		
		InitPlayerPhotos();
	}
	
	/// <summary>
	/// Starts a photo load for each player with a non-empty path. The player whose ID matches the
	/// local player goes to the first slot; any other player uses the opponent slot.
	/// </summary>
	private void InitPlayerPhotos()
	{
		if( multiplayerUtil.players != null ) {
			foreach( Player player in multiplayerUtil.players ) {
				if( !player.photoPath.Equals(string.Empty) ) {
					if( multiplayerUtil.me.ID.Equals(player.ID) )
						StartCoroutine( LoadPhoto(player1Img, player.photoPath) );
					else
						StartCoroutine( LoadPhoto(player2Img, player.photoPath) );
				}
			}
		}
	}
	
	private void BtnReadyClicked()
	{
		togPlayer1.SetToggleState( 1 );
		
		// Repeated clicks only set the toggle state; readiness and the message are sent once.
		if( !isMeReady ) {
			audioUtil.PlayButtonClickedSound();
			
			isMeReady = true;
			multiplayerUtil.me.isReady = true;
			player1Status.Hide( false );
			player1Status.Text = Language.Get("online_ready_ready");
			txtPlayer1Button.Text = Language.Get("online_ready_ready");
			
			OMMessage omMessage = new OMMessage( multiplayerUtil.MyPlayerId );
			GameCenterMultiplayerBinding.sendMessageToAllPeers("OnlineReadyGUI", "PlayerReadyReceived", omMessage.ToString(), true );
			
			Player opponent = multiplayerUtil.GetOpponent();
			if( opponent != null && opponent.isReady ) {
				// This side became ready second, so it starts the game, with the start time taken
				// now and no correction.
				multiplayerUtil.gameStartedTime = multiplayerUtil.GetTimeNow();
				StartOnlineGame();
			}
		}
	}
	
	public void PlayerReadyReceived( string data )
	{
		OMMessage omMessage = OMMessage.GetMessageObject( data );
		if( omMessage != null ) {
			string playerID = omMessage.sender;
			
			Player opponent = multiplayerUtil.GetOpponent();
			// Only a message whose sender matches the opponent's ID counts.
			if( opponent != null && opponent.ID.Equals(playerID) ) {
				opponent.isReady = true;
				
				txtP2Ready.Hide(false);
				txtP2Ready.Text = Language.Get("online_ready_ready");
				
				if( multiplayerUtil.me.isReady ) {
					// The peer's message completes readiness, so the start time is set back by
					// half the measured round trip as an estimate of when the peer started. For
					// example, a roundTripTime of 0.2 gives a start 0.1 earlier than now.
					multiplayerUtil.gameStartedTime = multiplayerUtil.GetTimeNow() - multiplayerUtil.roundTripTime / 2;
					StartOnlineGame();
				}
			}
		}
	}
	
	private void StartOnlineGame()
	{
		GameObject nextGUI;
		if( multiplayerUtil.gameMode == OnlineGameMode.COOP ) {
			nextGUI = coopGUI;
			gameUtil.gameMode = GameMode.ONLINE_COOP;
		} else {
			nextGUI = vsGUI;
			gameUtil.gameMode = GameMode.ONLINE_VS;
		}
		
		togPlayer1.SetToggleState( 0 );
		txtPlayer1Button.Text = Language.Get("online_ready_ready");
		
		gameUtil.objGameGUI = nextGUI;
		
		AnimUtil.GetInstance().ChangeSceneAnim( nextGUI );
		
		multiplayerUtil.ResetPauseGameStatus();
		multiplayerUtil.AddPlayedRounds();
	
		gameObject.SetActiveRecursively(false);
	}
	
	public void UpdatePlayerImage( bool isMyPhoto, string path )
	{
		if( !path.Equals(string.Empty) ) {
			SimpleSprite playerPhoto = null;
			if( isMyPhoto )
				playerPhoto = player1Img;
			else
				playerPhoto = player2Img;
			
			StartCoroutine( LoadPhoto(playerPhoto, path) );
		}
	}
	
	private IEnumerator LoadPhoto( SimpleSprite playerPhoto, string path )
	{
		if( !path.Equals(string.Empty) && playerPhoto != null ) {
			WWW www = new WWW( "file://" + path );
			yield return www;
			
			if( www != null && www.texture != null ) {
				playerPhoto.renderer.material.mainTexture = www.texture;
			}
		}
	}
	
	private void ClickBackToMainGUI()
	{
		multiplayerUtil.QuitOnline();
		GameUtil.GetInstance().BackToMainGUI();
		gameObject.SetActiveRecursively(false);
	}
}
