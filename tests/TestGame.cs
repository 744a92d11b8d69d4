using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs the game as the host starts it, on its own PlayerPrefs file, and plays it with
/// the host's commands.
/// </summary>
public abstract class TestGame : IDisposable
{
	protected const string Opponent = "G:2";
	private readonly string prefsFile = Path.GetTempFileName();
	protected readonly string PhotoFile = Path.GetTempFileName();

	protected TestGame()
	{
		PlayerPrefs.FilePath = prefsFile;
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetString(PrefName.REGION, "SG");
	}

	protected static GameUtil Game { get { return GameUtil.GetInstance(); } }

	protected static void SetBestScores(params int[] scores)
	{
		for (int i = 0; i < scores.Length; i++) PlayerPrefs.SetInt(PrefName.BEST_SCORE + i, scores[i]);
	}

	protected static void Start()
	{
		Host.Start();
	}

	protected static void Do(params string[] commands)
	{
		foreach (string command in commands) Host.Execute(command);
	}

	protected static void Wait(float seconds)
	{
		EngineHost.Run(seconds);
	}

	/// <summary>The game's button guards measure the wall clock.</summary>
	protected static void LetButtonsRest()
	{
		Thread.Sleep(850);
	}

	protected static T Screen<T>() where T : Component
	{
		return GameObject.Find(typeof(T).Name).GetComponent<T>();
	}

	protected static bool Active(string name)
	{
		return GameObject.Find(name) != null;
	}

	protected static bool InView(string name)
	{
		return Active(name) && GameObject.Find(name).transform.position.y == 0;
	}

	protected static string Text(string screen, string field)
	{
		return GameObject.Find(screen).GetComponentsInChildren<SpriteText>().First(t => t.gameObject.name == field).Text;
	}

	protected static string Picture()
	{
		return Game.pointLeft.renderer.material.mainTexture.name;
	}

	protected static string PeerMessage(params string[] keysAndValues)
	{
		OMMessage message = new OMMessage(Opponent);
		for (int i = 0; i < keysAndValues.Length; i += 2) message.AddString(keysAndValues[i], keysAndValues[i + 1]);
		return message.ToString();
	}

	protected static void Peer(string target, string method, params string[] keysAndValues)
	{
		GameObject.Find(target).SendMessage(method, PeerMessage(keysAndValues));
	}

	protected static GameCenterMultiplayerBinding.PeerMessage Sent(string method)
	{
		return GameCenterMultiplayerBinding.outbox.Last(m => m.method == method);
	}

	/// <summary>Signs in, finds a match with the opponent and answers the handshake; a low draw makes this side the host.</summary>
	protected static void MatchOpponent(string type, int opponentDraw)
	{
		Start();
		FindMatch(type, opponentDraw);
	}

	/// <summary>From the menu, as MatchOpponent, in the game that runs.</summary>
	protected static void FindMatch(string type, int opponentDraw)
	{
		Do("click MainGUI ClickOnlineGame", "click OnlineTypeSelectionGUI Start" + type + "Game", "match " + Opponent + " Bob");
		Peer("OnlineWaitingGUI", "PlayerInfoReceived", "game_mode", type == "Coop" ? "1" : "2", "level", "3");
		Peer("OnlineWaitingGUI", "PlayerInfoReceivedConfirmation");
		Peer("OnlineWaitingGUI", "DrawNumberReceived", "drawn_num", opponentDraw.ToString());
	}

	/// <summary>Both sides ready: the online game starts and its first round board passes.</summary>
	protected static void StartOnlineGame(string type)
	{
		MatchOpponent(type, -5);
		Do("click OnlineReadyGUI BtnReadyClicked");
		Peer("OnlineReadyGUI", "PlayerReadyReceived");
		Wait(2.1f);
	}

	public void Dispose()
	{
		EngineHost.Reset();
		GameCenterBinding.photoPath = string.Empty;
		File.Delete(prefsFile);
		File.Delete(PhotoFile);
	}
}
