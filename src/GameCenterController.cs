/*
 * Connects Game Center callbacks to the shared MultiplayerUtil state and the online screens.
 * Handlers are attached in OnEnable and removed in OnDisable, so events reach the controller only
 * while it is enabled. Start asks for local sign-in, which later raises playerAuthenticated. A
 * found match rebuilds the player list with the local player first, then starts the waiting
 * screen's handshake: send this player's info, draw a number and check whether all data is in. A
 * disconnect marks the matching player, pauses the game and shows the disconnect popup.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds references to the online screens and answers the Game Center events: sign-in, the local
/// photo, a found match and a disconnected player.
/// </summary>
public class GameCenterController : MonoBehaviour
{
	public OnlineWaitingGUI onlineWaitingGUI;
	public GameObject onlineTypeSelectionGUI;
	public OnlineReadyGUI onlineReadyGUI;
	public OnlineDisconnectGUI onlineDisconnectGUI;
	
	private MultiplayerUtil multiplayerUtil;
	private GameUtil gameUtil;
	private AnimUtil animUtil;
	
	void Awake()
	{
		multiplayerUtil = MultiplayerUtil.GetInstance();
		gameUtil = GameUtil.GetInstance();
		animUtil = AnimUtil.GetInstance();
	}
	
	void OnEnable()
	{
		// Each += here is paired with a -= in OnDisable; without the removal the static events
		// would keep calling a disabled or destroyed controller.
		GameCenterManager.playerAuthenticated += playerAuthenticated;
		GameCenterManager.profilePhotoLoaded += profilePhotoLoaded;
		GameCenterMultiplayerManager.matchFound += matchFound;
		GameCenterMultiplayerManager.playerDisconnected += playerDisconnected;
	}
	
	void OnDisable()
	{
		GameCenterManager.playerAuthenticated -= playerAuthenticated;
		GameCenterManager.profilePhotoLoaded -= profilePhotoLoaded;
		GameCenterMultiplayerManager.matchFound -= matchFound;
		GameCenterMultiplayerManager.playerDisconnected -= playerDisconnected;
	}
	
	void Start()
	{
		GameCenterBinding.authenticateLocalPlayer();
	}
	
	void playerAuthenticated()
	{
		multiplayerUtil.IsPlayerAuthenticated = true;
	}
	
	void profilePhotoLoaded(string path)
	{
		multiplayerUtil.me.photoPath = path;
		// The ready page loads the photos when it is enabled; one that is up takes the new one now.
		if (onlineReadyGUI.gameObject.active) {
			onlineReadyGUI.UpdatePlayerImage(true, path);
		}
	}
	
	void matchFound(string[] playerIds, string[] playerAliases)
	{
		multiplayerUtil.ResetGameData();
		multiplayerUtil.players = new List<Player>();
		// The local player is always first. The loop then appends one Player per reported id,
		// pairing playerIds[i] with playerAliases[i], so the alias array must be at least as long
		// as the id array.
		multiplayerUtil.players.Add(multiplayerUtil.me);
		for (int i = 0; i < playerIds.Length; ++i) {
			multiplayerUtil.players.Add(new Player(playerIds[i], playerAliases[i]));
		}
		multiplayerUtil.hasOpponentNameLoaded = true;
		multiplayerUtil.isOnlineMultiplayer = true;
		multiplayerUtil.isQuitInReadyPage = false;
		multiplayerUtil.isMeDisconnected = false;
		// Every side starts as non-host; the number draw in OnlineWaitingGUI.DrawNumberReceived
		// later sets isHost on the side with the larger number.
		multiplayerUtil.me.isHost = false;
		
		onlineWaitingGUI.TellOthersMyInfo();
		onlineWaitingGUI.DrawANumber();
		onlineWaitingGUI.IsReadyToGo();
	}
	
	void playerDisconnected(string playerId)
	{
		// Disconnect events outside an online game are ignored.
		if (multiplayerUtil.isOnlineMultiplayer) {
			// True only when the reported id is this player's own.
			multiplayerUtil.isMeDisconnected = playerId.Equals(multiplayerUtil.MyPlayerId);
			// Records whether the drop happened while the waiting or ready screen was up.
			multiplayerUtil.isQuitInReadyPage = onlineWaitingGUI.gameObject.active || onlineReadyGUI.gameObject.active;
			foreach (Player player in multiplayerUtil.players) {
				if (player.ID.Equals(playerId)) {
					player.hasDisconnected = true;
				}
			}
			gameUtil.PauseGame();
			animUtil.ShowPopUpBoardAnim(onlineDisconnectGUI.gameObject);
		}
	}
}
