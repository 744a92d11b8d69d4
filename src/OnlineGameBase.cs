/*
 * Shared base for online game screens. It settles which player claimed a pair of markers and keeps
 * both peers in step between rounds. A peer's claim arrives through MarkerRequestReceived, and the
 * local click time decides the winner. The outcome goes back as a confirmation or a rejection,
 * which the other side applies in MarkerConfirmationReceived or MarkerRejectionReceived. Each
 * settled pair passes through AddBingoTimes, which may end the round and send ChangeRoundRequest;
 * GoToNextRound plays the next-round animation only after both the local round end and the peer's
 * request have arrived.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OnlineGameBase : MonoBehaviour 
{
	public GameObject panControls;
	
	protected AnimUtil animUtil;
	protected GameUtil gameUtil;
	protected MultiplayerUtil multiplayerUtil;
	protected RecordUtil recordUtil;
	protected AudioUtil audioUtil;
	/// <summary>
	/// Set once the first of the two round-change signals has arrived; GoToNextRound proceeds only
	/// when it finds this already true.
	/// </summary>
	protected bool isReadyToChangeRound;
	/// <summary>
	/// Round and image ids taken from the peer's ChangeRoundRequest; -1 when the message lacked
	/// them.
	/// </summary>
	protected int nextRoundId;
	protected int nextImageId;

	protected virtual void Awake()
	{
		gameUtil = GameUtil.GetInstance();
		animUtil = AnimUtil.GetInstance();
		multiplayerUtil = MultiplayerUtil.GetInstance();
		recordUtil = RecordUtil.GetInstance();
		audioUtil = AudioUtil.GetInstance();
		
		isReadyToChangeRound = false;
		
		if( gameUtil.isIPad ) {
			// On iPad the whole screen is scaled up by 7 percent and the pan controls are moved
			// down 25 units.
			gameObject.transform.localScale = new Vector3( 1.07f, 1.07f, 1.0f );
			panControls.transform.localPosition = new Vector3( panControls.transform.localPosition.x, panControls.transform.localPosition.y - 25, panControls.transform.localPosition.z );
		}
	}
	
	protected virtual void OnDisable()
	{
		recordUtil.HideBannerAds();
	}
	
	/// <summary>
	/// Handles a peer's claim on a marker pair. The message must carry both a tag and a click time.
	/// Markers are found by tag and only the first two matches are used, so fewer than two found
	/// drops the message.
	/// </summary>
	public void MarkerRequestReceived( string data )
	{
		OMMessage omMessage = OMMessage.GetMessageObject( data );
		if( omMessage != null ) {
			string clickTime = omMessage.GetString( "click_time", string.Empty );
			string markerTag = omMessage.GetString( "marker_tag", string.Empty );
			
			if( !markerTag.Equals(string.Empty) && !clickTime.Equals(string.Empty) ) {
				GameObject[] markers = GameObject.FindGameObjectsWithTag( markerTag );
				if( markers.Length > 1 ) {
					Marker marker1 = markers[0].GetComponent<Marker>();
					Marker marker2 = markers[1].GetComponent<Marker>();
					
					// If this side has touched the pair, has not had it settled and recorded a
					// positive click time, the two clicks are compared. Otherwise the peer gets
					// the pair outright, the markers are hidden and a confirmation is sent back.
					if( marker1.isTouched && !marker1.isConfirmed && marker1.clickedTime > 0.0 ) {
						// double.Parse throws on a click time that is not a number.
						CompareMarkerTime( marker1, marker2, double.Parse(clickTime) );
					} else {
						marker1.isMine = false;
						marker2.isMine = false;
						marker1.ShowMarker( false );
						marker2.ShowMarker( false );
						MarkerConfirmIsOpponentsRequest( markerTag );	// for local opponent, not me!
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The earlier click wins. A peer time of 3.2 against a local 3.5 gives the pair to the peer.
	/// Equal times, such as 3.5 and 3.5, go to this side, and the peer is sent a rejection.
	/// </summary>
	private void CompareMarkerTime( Marker marker1, Marker marker2, double opponentClickedTime )
	{
		if( opponentClickedTime < marker1.clickedTime ) {	// markers are for local opponent
			marker1.isMine = false;
			marker2.isMine = false;
			marker1.ConfirmMarker();
			marker2.ConfirmMarker();
			MarkerConfirmIsOpponentsRequest( marker1.tag );
		} else {
			marker1.isMine = true;
			marker2.isMine = true;
			marker1.ConfirmMarker();
			marker2.ConfirmMarker();
			AddBingoTimes( true );
			MarkerRejectOpponentsRequest( marker1.tag );
		}
	}
	
	private void MarkerConfirmIsOpponentsRequest( string markerTag)
	{
		// The pair is counted as lost by this side before peers are told their claim is granted.
		AddBingoTimes( false );
		
		OMMessage omMessage = new OMMessage( multiplayerUtil.MyPlayerId );
		omMessage.AddString( "marker_tag", markerTag );
		
		// Delivered by name to MarkerConfirmationReceived on the receiving peer's target object.
		GameCenterMultiplayerBinding.sendMessageToAllPeers( multiplayerUtil.GetMessageTarget(), "MarkerConfirmationReceived", omMessage.ToString(), true );
	}
	
	private void MarkerRejectOpponentsRequest( string markerTag)
	{
		OMMessage omMessage = new OMMessage( multiplayerUtil.MyPlayerId );
		omMessage.AddString( "marker_tag", markerTag );
		
		GameCenterMultiplayerBinding.sendMessageToAllPeers( multiplayerUtil.GetMessageTarget(), "MarkerRejectionReceived", omMessage.ToString(), true );
	}
	
	/// <summary>
	/// Applies a peer's verdict that this side won the pair. The isConfirmed check makes a repeated
	/// or late verdict for an already settled pair do nothing.
	/// </summary>
	public void MarkerConfirmationReceived( string data )
	{
		OMMessage omMessage = OMMessage.GetMessageObject( data );
		if( omMessage != null ) {
			string markerTag = omMessage.GetString( "marker_tag", string.Empty );
			
			if( !markerTag.Equals(string.Empty) ) {
				GameObject[] markers = GameObject.FindGameObjectsWithTag( markerTag );
				if( markers.Length > 1 ) {
					Marker marker1 = markers[0].GetComponent<Marker>();
					Marker marker2 = markers[1].GetComponent<Marker>();

					if( !marker1.isConfirmed ) {
						ConfirmMarkerIsMine( marker1, marker2 );
					}
				}
			}
		}
	}
	
	private void ConfirmMarkerIsMine( Marker marker1, Marker marker2 )
	{
		marker1.isMine = true;
		marker2.isMine = true;
		AddBingoTimes( true );
		marker1.ConfirmMarker();
		marker2.ConfirmMarker();
	}
	
	/// <summary>
	/// Applies a peer's verdict that it won the pair, counting the pair as lost here, again only
	/// for a pair not yet settled.
	/// </summary>
	public void MarkerRejectionReceived( string data )
	{
		OMMessage omMessage = OMMessage.GetMessageObject( data );
		if( omMessage != null ) {
			string markerTag = omMessage.GetString( "marker_tag", string.Empty );
			
			if( !markerTag.Equals(string.Empty) ) {
				GameObject[] markers = GameObject.FindGameObjectsWithTag( markerTag );
				if( markers.Length > 1 ) {
					Marker marker1 = markers[0].GetComponent<Marker>();
					Marker marker2 = markers[1].GetComponent<Marker>();

					if( !marker1.isConfirmed ) {
						marker1.isMine = false;
						marker2.isMine = false;
						AddBingoTimes( false );
						marker1.ConfirmMarker();
						marker2.ConfirmMarker();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Records one settled pair. In co-op the count is shared; in VS it goes to whichever side
	/// isMeWon names. When this ends the round, GetNextRoundImageId picks the next image. A value
	/// of -1 or lower means none is left and the game ends; otherwise the round and image ids are
	/// sent to peers and this side moves on.
	/// </summary>
	private void AddBingoTimes( bool isMeWon )
	{
		bool isRoundFinished = false;
		if( multiplayerUtil.gameMode == OnlineGameMode.COOP ) {
			isRoundFinished = gameUtil.AddBingoTime();
		} else {
			isRoundFinished = gameUtil.AddVSBingoTime( isMeWon );
		}
		
		if( !isMeWon )
			audioUtil.PlaySoundEffect( SoundEffectType.CorrectMark );
		
		if( isRoundFinished ) {
			int nextRoundImageId = gameUtil.GetNextRoundImageId();
			if( nextRoundImageId > -1 ) {
				OMMessage omMessage = new OMMessage( multiplayerUtil.MyPlayerId );
				omMessage.AddInteger( "round_id", gameUtil.GetCurrentRound() );
				omMessage.AddInteger( "image_id", nextRoundImageId );
				omMessage.AddBoolean( "i_won", isMeWon );
				
				GameCenterMultiplayerBinding.sendMessageToAllPeers( multiplayerUtil.GetMessageTarget(), "ChangeRoundRequest", omMessage.ToString(), true );

				if( multiplayerUtil.gameMode == OnlineGameMode.COOP )
					multiplayerUtil.me.AddOnlineCoopExpEachRound();
				
				GoToNextRound();
			} else {
				// end this game
				gameUtil.PauseGame();
				RequestEndGame();
			}
		}
	}
	
	public void ChangeRoundRequest( string data )
	{
		OMMessage omMessage = OMMessage.GetMessageObject( data );
		if( omMessage != null ) {
			nextRoundId = omMessage.GetInteger( "round_id", -1 );
			nextImageId = omMessage.GetInteger( "image_id", -1 );
			
			// The change happens now only if the round is finished here and both ids are valid.
			// Otherwise the flag is set, so the local round end through AddBingoTimes completes
			// the change later.
			if( gameUtil.HasFinishedRound() && nextRoundId > -1 && nextImageId > -1 )
				GoToNextRound();
			else
				isReadyToChangeRound = true;
		}
	}
	
	private void GoToNextRound()
	{
		// The first call only sets the flag; the second call, whether it comes from the local
		// round end or the peer's request, does the change.
		if( isReadyToChangeRound ) {
			int currentRoundId = gameUtil.GetCurrentRound();
			int currentImageId = gameUtil.GetNextRoundImageId();
			
			// When the peer's ids differ from this side's, the non-host adopts them so both
			// screens show the same round and image; the host keeps its own.
			if( currentRoundId != nextRoundId || currentImageId != nextImageId ) {
				// sync between 2 players is required, use host's data
				if( !multiplayerUtil.me.isHost ) {
					gameUtil.UseHostRoundData( nextRoundId, nextImageId );
				}
			}
				
			// Cleared so the next round again needs both signals.
			isReadyToChangeRound = false;
			gameUtil.PlayNextRoundAnim( this );
		} else {
			isReadyToChangeRound = true;
		}
	}
	
	public void HideMeWithDelay()
	{
		StartCoroutine( HideMe() );
	}
	
	private IEnumerator HideMe()
	{
		// Waits one second before deactivating the screen and its children.
		yield return new WaitForSeconds( 1.0f );
		gameObject.SetActiveRecursively(false);
	}
	
	protected void HideWaitingDialog()
	{
	}
	
	/// <summary>
	/// Empty here; subclasses override it to end the game when no next image is left.
	/// </summary>
	protected virtual void RequestEndGame() {}
}
