/*
 * Handles a tap on a marker for a spot that has one marker on each picture. The tap finds every
 * object sharing this marker's tag, marks the first two, shows them and plays the correct effect.
 * Local and single-player taps show the final art at once. Online taps stamp a time since game
 * start, send it to peers, and show pending art until ConfirmMarker swaps in the owner's art.
 */
using UnityEngine;
using System;

public class Marker : MonoBehaviour {

	public SimpleSprite imgMarkerL;
	
	public UIButton btnMarkerL;

	public bool isTouched;

	private AudioUtil audioUtil;
	
	private GameUtil gameUtil;
	
	private MultiplayerUtil multiplayerUtil;

	public bool isMine;
	
	public bool isConfirmed;
	
	public double clickedTime;
	
	//user only in Singleplayerd mode
	public double timespan = -1;
	// Use this for initialization
	void Start () {
		gameUtil = GameUtil.GetInstance();
		
		audioUtil = AudioUtil.GetInstance();
		
		multiplayerUtil = MultiplayerUtil.GetInstance();
	}
	
	public void ClickMarker(){
		// A marker already touched, or a game not started, ignores taps.
		if (gameUtil.status == GameStatus.STARTED && !isTouched){
			switch (gameUtil.gameMode){
				case GameMode.VS:
					// The grandparent's tag tells which player's picture was tapped. player is set
					// before MatchMarker because ShowMarker reads it to choose the marker art.
					string playerTag = gameObject.transform.parent.transform.parent.tag;
					if (playerTag.Equals("ImgPlayer1") &&
						!VSLocalGUI.player1WrongClick){
       					audioUtil.PlaySoundEffect(SoundEffectType.CorrectMark);	
						
        				VSLocalGUI.player = true;
						MatchMarker();
						gameUtil.AddVSBingoTime(VSLocalGUI.player);
        			}
        			else if (playerTag.Equals("ImgPlayer2") &&
						!VSLocalGUI.player2WrongClick){
       					audioUtil.PlaySoundEffect(SoundEffectType.CorrectMark);	
						
        				VSLocalGUI.player = false;
						MatchMarker();
						gameUtil.AddVSBingoTime(VSLocalGUI.player);
        			}
					break;
				case GameMode.ONLINE_VS:
				case GameMode.ONLINE_COOP:
					// In online modes isMine is not set here, so the final art choice waits for
					// ConfirmMarker.
					if (!OnlineVSGameGUI.playerWrongClick){
						audioUtil.PlaySoundEffect(SoundEffectType.CorrectMark);
						MatchMarker(true);
					}
					break;
				default:
				       audioUtil.PlaySoundEffect(SoundEffectType.CorrectMark);	
				       MatchMarker();
				       gameUtil.AddBingoTime();
					break;
			}
		}
	}
	
	private void MatchMarker(){
		MatchMarker(false);
	}
	
	private void MatchMarker(bool needConfirmation){
		GameObject[] markers = GameObject.FindGameObjectsWithTag(gameObject.tag);
		// With fewer than two objects on this tag, nothing is marked.
		if (markers.Length > 1){
			Marker marker1 = markers[0].GetComponent<Marker>();
			Marker marker2 = markers[1].GetComponent<Marker>();
			
			if (!needConfirmation){
				marker1.isMine = true;
				marker2.isMine = true;
			}
			else{
				// Both markers get the same time, counted from game start, and
				// TellOpponentMyMarker sends that time.
				clickedTime = multiplayerUtil.GetTimeNow() - multiplayerUtil.gameStartedTime;
				marker1.clickedTime = clickedTime;
				marker2.clickedTime = clickedTime;
				
				TellOpponentMyMarker();
			}
			
			marker1.ShowMarker(needConfirmation);
			marker2.ShowMarker(needConfirmation);
			
			AnimUtil animUtil = AnimUtil.GetInstance();
			animUtil.ShowCorrectEffect(markers[0].transform.position, markers[1].transform.position);
		}
	}
	
	public void ShowMarker(bool needConfirmation){
		// Local VS picks the art by the player who tapped. The online modes pick pending art or
		// art by isMine. Any other mode keeps the current texture.
		if (gameUtil.gameMode == GameMode.VS){
			if (VSLocalGUI.player){
				imgMarkerL.renderer.material.mainTexture = gameUtil.player1Marker;
			}
			else{
				imgMarkerL.renderer.material.mainTexture = gameUtil.player2Marker;
			}
		}
		else if ((multiplayerUtil.gameMode == OnlineGameMode.COOP) ||
			     (multiplayerUtil.gameMode == OnlineGameMode.VS)){
			if (needConfirmation){
				imgMarkerL.renderer.material.mainTexture = gameUtil.pendingMarker;
			}
			else{
				isConfirmed = true;
				if (isMine){
					imgMarkerL.renderer.material.mainTexture = gameUtil.player1Marker;
				}
				else{
					imgMarkerL.renderer.material.mainTexture = gameUtil.player2Marker;
				}
			}
		}
        // Setting isTouched here is what blocks further taps in ClickMarker.
        isTouched = true;
		imgMarkerL.Hide(false);
		imgMarkerL.SetSize(96, 96);
		
		AnimUtil animUtil = AnimUtil.GetInstance();
		animUtil.ShowItemAnim(imgMarkerL.gameObject, new Vector3(0.0f, 0.0f ,0.0f));
	}
	
	public void ConfirmMarker(){
		isConfirmed = true;
		if (isMine){
			imgMarkerL.renderer.material.mainTexture = gameUtil.player1Marker;
		}
		else{
			imgMarkerL.renderer.material.mainTexture = gameUtil.player2Marker;
		}
	}
	
	private void TellOpponentMyMarker(){
		OMMessage message = new OMMessage(multiplayerUtil.MyPlayerId);
		// The message carries the sender id, the click time and the tag, so peers can find the
		// same pair by tag.
		message.AddString(ServerConstants.CLICK_TIME, clickedTime.ToString());
		message.AddString(ServerConstants.MARKER_TAG, gameObject.tag);
		
		GameCenterMultiplayerBinding.sendMessageToAllPeers(
		multiplayerUtil.GetMessageTarget(),
		"MarkerRequestReceived",
		message.ToString(),
		true);
	}
}
