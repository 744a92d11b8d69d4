// Stand-in for the Game Center plug-in. Sign-in takes the machine's user at once; scores are printed
// and kept per board; messages to peers go to an outbox that the host prints and the tests read.
// The host and the tests play the network and the opponent through the Raise calls.
using System;
using System.Collections.Generic;

public static class GameCenterBinding
{
	/// <summary>The local player's photo file, where the host has one.</summary>
	public static string photoPath = string.Empty;
	public static readonly Dictionary<string, long> reportedScores = new Dictionary<string, long>();

	public static void authenticateLocalPlayer()
	{
		GameCenterManager.playerAuthenticated?.Invoke();
	}

	public static string playerIdentifier() { return "G:" + Environment.UserName; }

	public static string playerAlias() { return Environment.UserName; }

	public static void loadProfilePhotoForLocalPlayer()
	{
		if (!string.IsNullOrEmpty(photoPath)) GameCenterManager.profilePhotoLoaded?.Invoke(photoPath);
	}

	public static void reportScore(long score, string leaderboardId)
	{
		Console.WriteLine("[score] " + leaderboardId + " = " + score);
		reportedScores[leaderboardId] = score;
	}
}

public static class GameCenterManager
{
	public static Action playerAuthenticated;
	/// <summary>The local player's photo, by its file path.</summary>
	public static Action<string> profilePhotoLoaded;
}

public static class GameCenterMultiplayerBinding
{
	public struct PeerMessage
	{
		public string target, method, message;
	}

	public static readonly List<PeerMessage> outbox = new List<PeerMessage>();
	/// <summary>The player group of the last matchmaker request, 0 before any.</summary>
	public static uint requestedPlayerGroup;

	public static void showMatchmakerWithFilters(int minPlayers, int maxPlayers, uint playerGroup, uint playerAttributes)
	{
		Console.WriteLine("[match] looking for " + minPlayers + " to " + maxPlayers + " players, group " + playerGroup);
		requestedPlayerGroup = playerGroup;
	}

	public static void sendMessageToAllPeers(string target, string method, string message, bool reliable)
	{
		Console.WriteLine("[peer] " + target + " " + method + " " + message);
		outbox.Add(new PeerMessage { target = target, method = method, message = message });
	}

	public static void disconnectFromMatch()
	{
		Console.WriteLine("[match] disconnected");
	}
}

public static class GameCenterMultiplayerManager
{
	/// <summary>A match is found: the other players' ids and aliases.</summary>
	public static Action<string[], string[]> matchFound;
	/// <summary>A player, by id, left the match.</summary>
	public static Action<string> playerDisconnected;
}
