/*
 * Plays the online flow through the TestGame helpers: sign-in and the matchmaker request, the
 * handshake and draw that choose a host, the ready page, coop and VS play, and disconnects. Peer
 * sends a message from the opponent straight to a screen object. Sent returns the last outgoing
 * message for a method from the binding's outbox. Together they let each test check both what
 * arrives and what the game answers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class OnlineTest : TestGame
{
	private static MultiplayerUtil Multiplayer { get { return MultiplayerUtil.GetInstance(); } }

	[Fact]
	public void TypeSelectionAsksForSignInThenTheMatchmaker()
	{
		Start();
		// Signed out, choosing coop only shows the login message and leaves the waiting page
		// closed.
		Multiplayer.IsPlayerAuthenticated = false;
		Do("click MainGUI ClickOnlineGame", "click OnlineTypeSelectionGUI StartCoopGame");
		Assert.Equal(Language.Get("online_login"), Text("MessageGUI", "txtMessage"));
		Assert.False(Active("OnlineWaitingGUI"));

		Do("click MessageGUI BtnContinueClicked");
		// After sign-in through the binding, the same button reaches the matchmaker; coop asks for
		// player group 1 and VS for group 2.
		GameCenterBinding.authenticateLocalPlayer();
		Do("click OnlineTypeSelectionGUI StartCoopGame");
		Assert.Equal(1u, GameCenterMultiplayerBinding.requestedPlayerGroup);
		Assert.True(InView("OnlineWaitingGUI"));

		Do("click OnlineWaitingGUI ClickBackToMainGUI", "click MainGUI ClickOnlineGame", "click OnlineTypeSelectionGUI StartVSGame");
		Assert.Equal(2u, GameCenterMultiplayerBinding.requestedPlayerGroup);
		Assert.Equal(OnlineGameMode.VS, Multiplayer.gameMode);
	}

	[Fact]
	public void HandshakeLeadsToTheReadyPageAndTheHigherDrawSendsItsImages()
	{
		// The photo path points at a temp file so the ready page has an image to load; the texture
		// is named by its file URL.
		GameCenterBinding.photoPath = PhotoFile;
		// An opponent draw of -5 makes this side the host, so it sends its own image list.
		MatchOpponent("Coop", -5);
		Assert.Equal(Multiplayer.MyPlayerId, OMMessage.GetMessageObject(Sent("PlayerInfoReceived").message).sender);
		Assert.True(Multiplayer.me.isHost);
		Assert.Equal(Game.GetOnlineImageListStr(), OMMessage.GetMessageObject(Sent("ImageListReceived").message).GetString("image_list"));
		Assert.True(InView("OnlineReadyGUI"));
		Assert.Equal("Bob", Text("OnlineReadyGUI", "player2Name"));
		Assert.Equal("3", Text("OnlineReadyGUI", "player2LV"));
		// The photo loads asynchronously, so frames are pumped for about a second until the
		// texture appears.
		for (int i = 0; i < 100 && Screen<OnlineReadyGUI>().player1Img.renderer.material.mainTexture == null; i++) {
			EngineHost.Frame();
			System.Threading.Thread.Sleep(10);
		}
		Assert.Equal("file://" + PhotoFile, Screen<OnlineReadyGUI>().player1Img.renderer.material.mainTexture.name);

		// With the opponent drawing 1000000, this side is not the host. It stays on the waiting
		// page until the host's list arrives, then adopts that list.
		MatchOpponent("Coop", 1000000);
		Assert.False(Active("OnlineReadyGUI"));
		Assert.False(Multiplayer.me.isHost);
		Peer("OnlineWaitingGUI", "ImageListReceived", "image_list", "3,1,2");
		Assert.True(InView("OnlineReadyGUI"));
		Assert.Equal("3,1,2", Game.GetOnlineImageListStr());

		// The peer's draw comes before this side's own: this side draws, compares and, higher, hosts.
		Start();
		Do("click MainGUI ClickOnlineGame", "click OnlineTypeSelectionGUI StartCoopGame");
		Peer("OnlineWaitingGUI", "DrawNumberReceived", "drawn_num", "-5");
		Assert.Equal(Game.GetOnlineImageListStr(), OMMessage.GetMessageObject(Sent("ImageListReceived").message).GetString("image_list"));
	}

	[Fact]
	public void OneImageListSurvivesTheTrip()
	{
		Start();
		// A single-entry list has no comma and must still come back as it was set.
		Game.SetOnlineImageList("7");
		Assert.Equal("7", Game.GetOnlineImageListStr());
	}

	[Fact]
	public void ReadyPageStartsTheGameWhenBothAreReady()
	{
		MatchOpponent("VS", -5);
		Do("click OnlineReadyGUI BtnReadyClicked");
		// A ready message from a sender other than the matched opponent leaves the ready page up.
		GameObject.Find("OnlineReadyGUI").SendMessage("PlayerReadyReceived", new OMMessage("G:9").ToString());
		Assert.True(InView("OnlineReadyGUI"));

		Peer("OnlineReadyGUI", "PlayerReadyReceived");
		Assert.False(Active("OnlineReadyGUI"));
		Assert.True(InView("OnlineVSGameGUI"));
		Assert.Equal(GameMode.ONLINE_VS, Game.gameMode);
		// Starting the match counts one played online game toward the daily limit.
		Assert.Equal(1, PlayerPrefs.GetInt(PrefName.ONLINE_MP_PLAYED_TIMES));
	}

	[Fact]
	public void CoopGameSharesFindsTimeAndTheBestScore()
	{
		// A stored best of 50 lets the end screen first show the old best and then the new one.
		PlayerPrefs.SetInt(PrefName.ONLINE_COOP_BEST_SCORE, 50);
		StartOnlineGame("Coop");
		// A tap only sends a marker request; the score stays 0 until the peer confirms, then
		// becomes 100.
		Do("tap Diff1");
		Assert.Equal("Diff1", OMMessage.GetMessageObject(Sent("MarkerRequestReceived").message).GetString("marker_tag"));
		Assert.Equal(0, Game.GetCurrentScore());
		Peer("OnlineCoopGUI", "MarkerConfirmationReceived", "marker_tag", "Diff1");
		Assert.Equal(100, Game.GetCurrentScore());

		// After 20 seconds, the peer's add request brings the clock to 80 and its deduct request
		// takes 3 off, to 77.
		Wait(20);
		Peer("OnlineCoopGUI", "AddTimeRequestReceived");
		Assert.Equal(80f, OnlineCoopGUI.remainTime, 0.2f);
		Peer("OnlineCoopGUI", "DeductTimeRequestReceived");
		Assert.Equal(77f, OnlineCoopGUI.remainTime, 0.2f);

		float beforePause = OnlineCoopGUI.remainTime;
		Do("pause", "wait 2", "resume");
		Assert.InRange(beforePause - OnlineCoopGUI.remainTime, 1.9f, 3.2f);

		// Running past the remaining time in 0.1 s steps ends the game, and this side reports its
		// score of 100.
		EngineHost.Run(OnlineCoopGUI.remainTime + 0.1f, 0.1f);
		Assert.Equal(100, OMMessage.GetMessageObject(Sent("EndGameRequestReceived").message).GetInteger("score"));
		// The peer's end score of 900 replaces the local one and is reported to the coop board.
		Peer("OnlineCoopGUI", "EndGameRequestReceived", "score", "900");
		Assert.Equal(900, Game.GetCurrentScore());
		Assert.Equal(900, GameCenterBinding.reportedScores["findthedifference.coop_best_score"]);
		// The end screen first shows the stored best of 50. After 7 more seconds the best
		// animation plays, and 900 is shown and saved.
		Wait(2.1f);
		Assert.Equal("50", Text("OnlineCoopEndGUI", "txtBestScore"));
		Wait(7);
		Assert.True(Active("imgAnimBest"));
		Assert.Equal("900", Text("OnlineCoopEndGUI", "txtBestScore"));
		Assert.Equal(900, RecordUtil.GetInstance().OnlineCoopBestScore);
	}

	/// <summary>
	/// Claims three differences, each confirmed by the peer. It then takes the peer's change to the
	/// given round with the next image and waits out the round board.
	/// </summary>
	private static void WinVSRound(int round)
	{
		for (int i = 1; i <= 3; i++) {
			Do("tap Diff" + i);
			Peer("OnlineVSGameGUI", "MarkerConfirmationReceived", "marker_tag", "Diff" + i);
		}
		Peer("OnlineVSGameGUI", "ChangeRoundRequest", "round_id", round.ToString(), "image_id", Game.GetNextRoundImageId().ToString());
		Wait(2.1f);
	}

	[Fact]
	public void VSGameSettlesClaimsAndWinsAddExperience()
	{
		PlayerPrefs.SetInt(PrefName.ONLINE_EXPERIENCE, 6);
		StartOnlineGame("VS");
		Do("tap Diff1");
		// The peer claims Diff1 with a small click time, so the point goes to player 2 and this
		// side sends a confirmation.
		Peer("OnlineVSGameGUI", "MarkerRequestReceived", "click_time", "1", "marker_tag", "Diff1");
		Assert.Equal(1, Game.player2RoundRecord);
		Assert.Equal("Diff1", OMMessage.GetMessageObject(Sent("MarkerConfirmationReceived").message).GetString("marker_tag"));

		Do("tap Diff2");
		// With a huge click time, this side keeps Diff2 and sends a rejection instead.
		Peer("OnlineVSGameGUI", "MarkerRequestReceived", "click_time", "1e12", "marker_tag", "Diff2");
		Assert.Equal(1, Game.player1RoundRecord);
		Assert.Equal("Diff2", OMMessage.GetMessageObject(Sent("MarkerRejectionReceived").message).GetString("marker_tag"));

		Do("tap Diff3");
		Peer("OnlineVSGameGUI", "MarkerConfirmationReceived", "marker_tag", "Diff3");
		Do("tap Diff4");
		Peer("OnlineVSGameGUI", "MarkerConfirmationReceived", "marker_tag", "Diff4");
		// Four confirmed finds win round 1, so the win board shows before the next round.
		Peer("OnlineVSGameGUI", "ChangeRoundRequest", "round_id", "1", "image_id", Game.GetNextRoundImageId().ToString());
		Assert.True(Active("objRoundBoardWin"));
		Wait(2.1f);
		WinVSRound(2);
		WinVSRound(3);

		// Three round wins end the match. Experience rises from 6 to 11, and level 1 is stored and
		// reported.
		Assert.Equal(3, Game.player1WinCount);
		Assert.True(Active("OnlineVSEndGUI"));
		Assert.Equal(1, PlayerPrefs.GetInt(PrefName.ONLINE_VS_WIN_COUNT));
		Assert.Equal(11, PlayerPrefs.GetInt(PrefName.ONLINE_EXPERIENCE));
		Assert.Equal(1, PlayerPrefs.GetInt(PrefName.ONLINE_LEVELS));
		Assert.Equal(1, GameCenterBinding.reportedScores["findthedifference.levels"]);
	}

	[Fact]
	public void NonHostTakesTheHostsNextImage()
	{
		// The first match makes this side the host; the second, with a draw of 1000000, makes it
		// the non-host.
		MatchOpponent("Coop", -5);
		Do("click OnlineReadyGUI ClickBackToMainGUI");
		FindMatch("Coop", 1000000);
		Peer("OnlineWaitingGUI", "ImageListReceived", "image_list", "1,2,3");
		Do("click OnlineReadyGUI BtnReadyClicked");
		Peer("OnlineReadyGUI", "PlayerReadyReceived");
		Wait(2.1f);

		// As non-host, the next picture comes from the host's round change (id 7) and shows once
		// five finds and the round board are done.
		Peer("OnlineCoopGUI", "ChangeRoundRequest", "round_id", "1", "image_id", "7");
		for (int i = 1; i <= 5; i++) {
			Do("tap Diff" + i);
			Peer("OnlineCoopGUI", "MarkerConfirmationReceived", "marker_tag", "Diff" + i);
		}
		Wait(2.1f);
		Assert.Equal("_ImageA/7A", Picture());
	}

	[Fact]
	public void DisconnectsEndTheMatch()
	{
		MatchOpponent("VS", -5);
		// Dropping the opponent on the ready page reports a quit; a second drop after continuing
		// must not reopen any screen.
		Do("drop " + Opponent);
		Assert.Equal("Bob has quit!", Text("OnlineDisconnectGUI", "txtMessage"));
		Do("click OnlineDisconnectGUI BtnContinueClicked", "drop " + Opponent);
		Assert.True(InView("OnlineTypeSelectionGUI"));
		Assert.False(Active("OnlineReadyGUI") || Active("OnlineDisconnectGUI") || Active("imgFadeBoard"));

		// In a running game, this side's own drop pauses play and, after continuing, ends it as a
		// VS loss; the opponent's drop ends it as a win.
		StartOnlineGame("VS");
		Do("drop " + Multiplayer.MyPlayerId);
		Assert.Equal("You have disconnected!", Text("OnlineDisconnectGUI", "txtMessage"));
		Assert.Equal(GameStatus.PAUSED, Game.status);
		Do("click OnlineDisconnectGUI BtnContinueClicked");
		Wait(0.6f);
		Assert.True(Active("OnlineVSEndGUI"));
		Assert.Equal(1, PlayerPrefs.GetInt(PrefName.ONLINE_VS_LOSS_COUNT));

		StartOnlineGame("VS");
		Do("drop " + Opponent);
		Assert.Equal("Bob has disconnected!", Text("OnlineDisconnectGUI", "txtMessage"));
		Do("click OnlineDisconnectGUI BtnContinueClicked");
		Wait(0.6f);
		Assert.Equal(1, PlayerPrefs.GetInt(PrefName.ONLINE_VS_WIN_COUNT));
	}
}
