/*
 * Holds online match state as a singleton: sign-in status, the local player, the match players,
 * the online mode and four load flags that HasDataLoaded checks together. It also keeps a daily
 * count of online games in PlayerPrefs for CanPlayOnlineMultiplayer, and a pause flag stored
 * through PrefsUtil.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerUtil
{
	private static MultiplayerUtil instance;

	public bool isOnlineMultiplayer;

	private bool isPlayerAuthenticated;

	public Player me;
	public List<Player> players;

	// Variables for matching gameplay content
	public OnlineGameMode gameMode;
	public bool hasOpponentNameLoaded;
	public bool hasOpponentInfoReceived;
	public bool hasImagesDecided;
	public bool hasRoundTriptimeReceived;
	public bool isQuitInReadyPage;
	public bool isMeDisconnected;

	public double gameStartedTime = -1;
	public double roundTripTime = -1;
	
	private MultiplayerUtil()
	{
	}

	public static MultiplayerUtil GetInstance()
	{
		if (instance == null) {
			instance = new MultiplayerUtil();
			instance.Init();
		}
		return instance;
	}

	private void Init()
	{
		isPlayerAuthenticated = false;
		isOnlineMultiplayer = false;

		// gameMode starts as UNKNOWN, which GetMessageTarget treats like VS.
		ResetGameData();
		gameMode = OnlineGameMode.UNKNOWN;
	}

	public void ResetGameData()
	{
		hasOpponentNameLoaded = false;
		hasOpponentInfoReceived = false;
		hasImagesDecided = false;
		hasRoundTriptimeReceived = false;
	}

	#region Getter/Setter
	/// <summary>
	/// Reads as empty and ignores writes while me is null, which is why the authenticated setter
	/// creates me before assigning.
	/// </summary>
	public string MyPlayerId {
		get {
			if (me != null) {
				return me.ID;
			}
			return string.Empty;
		}
		set {
			if (me != null) {
				me.ID = value;
			}
		}
	}

	public string MyPlayerName {
		get {
			if (me != null) {
				return me.Name;
			}
			return string.Empty;
		}
		set {
			if (me != null) {
				me.Name = value;
			}
		}
	}

	public bool IsPlayerAuthenticated {
		get {
			return isPlayerAuthenticated;
		}
		set {
			// Setting true builds a fresh local player from Game Center's identifier and alias;
			// setting false leaves me unchanged.
			isPlayerAuthenticated = value;
			if (isPlayerAuthenticated) {
				me = new Player(string.Empty, string.Empty);
				MyPlayerId = GameCenterBinding.playerIdentifier();
				MyPlayerName = GameCenterBinding.playerAlias();
				GameCenterBinding.loadProfilePhotoForLocalPlayer();
				me.InitMyStats();
			}
		}
	}
	#endregion
	
	/// <summary>
	/// Returns the first player whose ID differs from me; me must be set whenever players is.
	/// </summary>
	public Player GetOpponent() {
		if (players != null) {
			foreach (Player p in players) {
				if (!p.ID.Equals(me.ID)) {
					return p;
				}
			}
		}
		return null;
	}

	public string GetOpponentName() {
		Player p = GetOpponent();
		string name = "Opponent";
		if (p != null) {
			name = p.Name;
		}
		return name;
	}

	public bool IsOpponentReady() {
		Player p = GetOpponent();
		if (p != null && p.isReady) {
			return true;
		}
		return false;
	}

	public bool HasDataLoaded() {
		if (hasOpponentNameLoaded && hasOpponentInfoReceived && hasImagesDecided && hasRoundTriptimeReceived) {
			return true;
		}
		return false;
	}

	public double GetTimeNow() {
		// UtcNow keeps the result independent of the device time zone.
		DateTime sinceTime = new DateTime(2010, 1, 1, 8, 0, 0, DateTimeKind.Utc);
		return (DateTime.UtcNow - sinceTime).TotalMilliseconds;
	}

	public string GetMessageTarget() {
		if (gameMode == OnlineGameMode.COOP) {
			return "OnlineCoopGUI";
		}
		return "OnlineVSGameGUI";
	}
	
	public void IHavePaused() {
		PrefsUtil.SetBool("HAS_PAUSED_RECENTLY", true);
	}
	
	public void ResetPauseGameStatus() {
		PrefsUtil.SetBool("HAS_PAUSED_RECENTLY", false);
	}
	
	public bool IHavePausedGameRecently() {
		return PrefsUtil.GetBool("HAS_PAUSED_RECENTLY");
	}

	public void QuitOnline() {
		isOnlineMultiplayer = false;
		GameCenterMultiplayerBinding.disconnectFromMatch();
	}

	public void AddPlayedRounds() {
		RecordUtil recordUtil = RecordUtil.GetInstance();
		// A saved date other than today resets the count to 1; otherwise the count rises by one,
		// so the third game of a day stores 3. The date is saved every time.
		if (recordUtil.limitOnlineMP) {
			// Limited Online MP, count the times played today
			string lastPlayDate = PlayerPrefs.GetString("ONLINE_MP_PLAYED_DATE", string.Empty);
			string today = DateTime.Now.ToString("MM/dd/yyyy");
			if (lastPlayDate.Equals(string.Empty) || !lastPlayDate.Equals(today)) {
				PlayerPrefs.SetInt("ONLINE_MP_PLAYED_TIMES", 1);
			} else {
				int playedTimesToday = PlayerPrefs.GetInt("ONLINE_MP_PLAYED_TIMES", 0);
				playedTimesToday++;
				PlayerPrefs.SetInt("ONLINE_MP_PLAYED_TIMES", playedTimesToday);
			}
			PlayerPrefs.SetString("ONLINE_MP_PLAYED_DATE", today);
		}
	}

	/// <summary>
	/// Free players may start five online games a day, as AddPlayedRounds counts them.
	/// </summary>
	public bool CanPlayOnlineMultiplayer() {
		RecordUtil recordUtil = RecordUtil.GetInstance();
		if (!recordUtil.limitOnlineMP) {
			return true;
		}
		string lastPlayDate = PlayerPrefs.GetString("ONLINE_MP_PLAYED_DATE", string.Empty);
		// A saved date other than today means no games have been counted today.
		if (!lastPlayDate.Equals(DateTime.Now.ToString("MM/dd/yyyy"))) {
			return true;
		}
		return PlayerPrefs.GetInt("ONLINE_MP_PLAYED_TIMES", 0) < 5;
	}
}
