/*
 * Waiting screen that runs the handshake after a match is found and moves to the ready screen once
 * all data is in. Each side sends its mode and record and answers received info with a
 * confirmation, which lets the sender time the round trip. Each side also draws a random number;
 * the larger number makes a side host, and the host sends its image list. Every step ends in
 * IsReadyToGo, which changes screens only when MultiplayerUtil reports all data loaded. Messages
 * are routed by object and method name, so gameObjectName must match this object's name on the
 * peer.
 */
using UnityEngine;

public class OnlineWaitingGUI : MonoBehaviour
{
	public GameObject onlineReadyGUI;
	public SpriteText txtMessage;
	public SimpleSprite imgBackground;
	
	private AnimUtil animUtil;
	private GameUtil gameUtil;
	private MultiplayerUtil multiplayerUtil;
	
	private string gameObjectName;
	/// <summary>
	/// -1 means not yet drawn; an integer Random.Range call returns 0 to 999998, so any drawn
	/// number is above -1.
	/// </summary>
	private int myDrawnNum = -1;
	private int opponentDrawnNum =-1;
	/// <summary>
	/// When TellOthersMyInfo sent its message; the confirmation handler subtracts it to get the
	/// round trip.
	/// </summary>
	private double dataSentTime = -1;
	
	private void Awake()
	{
		animUtil = AnimUtil.GetInstance();
		gameUtil = GameUtil.GetInstance();
		multiplayerUtil = MultiplayerUtil.GetInstance();
		
		gameObjectName = "OnlineWaitingGUI";
		
		if( gameUtil.isIPad )
			gameUtil.SetBackgroundImage( imgBackground );
	}
	
	public void SetMessage( string message )
	{
		txtMessage.Text = message;
	}
	
	public void TellOthersMyInfo()
	{
		OMMessage omMessage = new OMMessage( multiplayerUtil.MyPlayerId );
		omMessage.AddInteger( "game_mode", (int)multiplayerUtil.gameMode );

		Player me = multiplayerUtil.me;
		omMessage.AddInteger( "level", me.onlineLevel );
		omMessage.AddInteger( "win_count", me.onlineVSWinCount );
		omMessage.AddInteger( "loss_count", me.onlineVSLossCount );

		dataSentTime = multiplayerUtil.GetTimeNow();
		
		GameCenterMultiplayerBinding.sendMessageToAllPeers( gameObjectName, "PlayerInfoReceived", omMessage.ToString(), true );
	}
	
	public void PlayerInfoReceived( string data )
	{
		OMMessage omMessage = OMMessage.GetMessageObject( data );
		
		if( omMessage != null ) {
			ConfirmPlayerInfoReceived();

			multiplayerUtil.hasOpponentInfoReceived = true;
			
			string sender = omMessage.sender;
			// A missing mode is read as UNKNOWN.
			OnlineGameMode gameMode = (OnlineGameMode)omMessage.GetInteger( "game_mode", (int)OnlineGameMode.UNKNOWN );
			
			if( multiplayerUtil.players != null ) {
				foreach( Player player in multiplayerUtil.players ) {
					if( player.ID.Equals(sender) ) {
						player.onlineLevel = omMessage.GetInteger( "level", 0 );
						player.onlineVSWinCount = omMessage.GetInteger( "win_count", 0 );
						player.onlineVSLossCount = omMessage.GetInteger( "loss_count", 0 );
					}
				}
			}
			
			// Modes are reconciled as follows. An unknown local mode takes the peer's mode. Two
			// different known modes fall back to VS; for example, local COOP and peer VS gives VS.
			// A missing peer mode leaves a known local mode as it is and turns an unknown one into
			// VS.
			if( gameMode != OnlineGameMode.UNKNOWN ) {
				if( gameMode != multiplayerUtil.gameMode ) {
					if( multiplayerUtil.gameMode == OnlineGameMode.UNKNOWN )
						multiplayerUtil.gameMode = gameMode;
					else
						multiplayerUtil.gameMode = OnlineGameMode.VS;
				}
			} else if( multiplayerUtil.gameMode == OnlineGameMode.UNKNOWN ) {
				multiplayerUtil.gameMode = OnlineGameMode.VS;
			}
			
			multiplayerUtil.hasOpponentInfoReceived = true;
			
			IsReadyToGo();
		}
	}
	
	private void ConfirmPlayerInfoReceived()
	{
		// tell the sender me info received
		OMMessage omMessage = new OMMessage( multiplayerUtil.MyPlayerId );
		
		GameCenterMultiplayerBinding.sendMessageToAllPeers( gameObjectName, "PlayerInfoReceivedConfirmation", omMessage.ToString(), true );
	}
	
	public void PlayerInfoReceivedConfirmation( string data )
	{
		// For example, info sent at 10.0 and confirmed at 10.3 gives 0.3, which the ready screen
		// later halves.
		multiplayerUtil.roundTripTime = multiplayerUtil.GetTimeNow() - dataSentTime;
		multiplayerUtil.hasRoundTriptimeReceived = true;
		
		IsReadyToGo();
	}
	
	public void DrawANumber()
	{
		myDrawnNum = Random.Range(0, 999999);
		// Cleared so a peer number from an earlier draw is not compared with this new one.
		opponentDrawnNum = -1;
		OMMessage omMessage = new OMMessage( multiplayerUtil.MyPlayerId );
		omMessage.AddInteger( "drawn_num", myDrawnNum );
		GameCenterMultiplayerBinding.sendMessageToAllPeers( gameObjectName, "DrawNumberReceived", omMessage.ToString(), true );
	}
	
	public void DrawNumberReceived( string data )
	{
		OMMessage omMessage = OMMessage.GetMessageObject( data );
		
		if( omMessage != null ) {
			opponentDrawnNum = omMessage.GetInteger( "drawn_num", -1 );
			
			// If the peer's number arrives before this side has drawn, this side draws now and then
			// compares it with the peer's number.
			if( myDrawnNum > -1 ) {
				// The larger number becomes host and sends its images; the smaller side waits for
				// the list. A tie draws again and resends, so the peer also sees the tie and
				// redraws.
				if( myDrawnNum > opponentDrawnNum ) {
					multiplayerUtil.hasImagesDecided = true;
					multiplayerUtil.me.isHost = true;
					SendMyImageListToOpponent();
					IsReadyToGo();
				} else if( myDrawnNum == opponentDrawnNum ) {
					DrawANumber();
				}
			} else {
				DrawANumber();
				// The repeated call finds myDrawnNum set, so it compares instead of recursing
				// again.
				DrawNumberReceived( data );
			}
		}
	}
	
	private void SendMyImageListToOpponent()
	{
		string imageListStr = gameUtil.GetOnlineImageListStr();
		
		// With no list yet, the images are shuffled first, so the host does not send an empty
		// list.
		if( imageListStr.Equals(string.Empty) ) {
			gameUtil.ShuffleImagesForOnlineMode();
			imageListStr = gameUtil.GetOnlineImageListStr();
		}
		
		OMMessage omMessage = new OMMessage( multiplayerUtil.MyPlayerId );
		omMessage.AddString( "image_list", imageListStr );
		
		GameCenterMultiplayerBinding.sendMessageToAllPeers( gameObjectName, "ImageListReceived", omMessage.ToString(), true );
	}
	
	public void ImageListReceived( string data )
	{
		OMMessage omMessage = OMMessage.GetMessageObject( data );
		
		if( omMessage != null ) {
			string imageListStr = omMessage.GetString( "image_list", string.Empty );
			
			// The non-host takes the host's list as its own, so both sides play the same images.
			gameUtil.SetOnlineImageList( imageListStr );
			multiplayerUtil.hasImagesDecided = true;
			
			IsReadyToGo();
		}
	}
	
	public void IsReadyToGo()
	{
		if( multiplayerUtil.HasDataLoaded() )
			GoToReadyPage();
	}
	
	private void GoToReadyPage()
	{
		// Cleared on leaving, so the next match's handshake must set them again.
		multiplayerUtil.hasOpponentNameLoaded = false;
		multiplayerUtil.hasOpponentInfoReceived = false;
		
		gameUtil.objGameGUI = onlineReadyGUI;
		animUtil.ChangeSceneAnim( onlineReadyGUI );
		gameObject.SetActiveRecursively(false);
	}

	private void ClickBackToMainGUI()
	{
		multiplayerUtil.QuitOnline();
		gameUtil.BackToMainGUI();
		gameObject.SetActiveRecursively(false);
	}
}
