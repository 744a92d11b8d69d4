/*
 * Plays classic mode through the menu and checks rounds, score bands, wrong-click penalties,
 * items, the pause board, audio, the end board and the banner. Each test starts the game with the
 * TestGame helpers, sends scripted actions and waits, then asserts on screen visibility, labels
 * and static game state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ClassicGameTest : TestGame
{
	/// <summary>
	/// The 2.1 s wait is long enough for RoundGUI to leave and the status to turn STARTED, as the
	/// first test checks.
	/// </summary>
	private static void StartClassicGame()
	{
		Start();
		Do("click MainGUI ClickClassicGame");
		Wait(2.1f);
	}

	private static void FindAll()
	{
		for (int i = 1; i <= 5; i++) Do("tap Diff" + i);
	}

	[Fact]
	public void RoundsScoreWrongTapsAndTimeUp()
	{
		Start();
		Do("click MainGUI ClickClassicGame");
		Assert.True(InView("RoundGUI"));
		Assert.Equal("1", Text("RoundGUI", "roundNum"));
		Assert.Equal(GameStatus.PAUSED, Game.status);
		Wait(2.1f);
		Assert.False(InView("RoundGUI"));
		Assert.Equal(GameStatus.STARTED, Game.status);
		string firstPicture = Picture();

		Do("tap Diff1");
		Wait(10);
		Do("tap Diff2 right", "tap Diff2", "tap Diff3", "tap Diff4", "tap Diff5");
		// Diff1 is found before 10 s and scores 100. The other four come after Wait(10) and score
		// 90 each, as in the band test: 100 + 4 × 90 = 460.
		Assert.Equal(100 + 90 * 4, Game.GetCurrentScore());
		Assert.Equal("2", Text("RoundGUI", "roundNum"));
		Wait(2.1f);
		Assert.Equal(85f, GameGUI.remainTime, 0.5f);
		Assert.NotEqual(firstPicture, Picture());

		float time = GameGUI.remainTime;
		Do("mouse 100 100", "click GameGUI WrongClick");
		Assert.Equal(time - 3, GameGUI.remainTime, 0.1f);
		Do("touches 100 100 800 500", "click GameGUI WrongClick");
		// The first wrong click, at the mouse position, cost 3 s. The one made with two touches
		// costs 6 s more, 9 in all.
		Assert.Equal(time - 9, GameGUI.remainTime, 0.2f);

		// Runs 0.1 s frames until just past the remaining time, so the countdown runs out.
		EngineHost.Run(GameGUI.remainTime + 0.1f, 0.1f);
		Assert.Equal(GameStatus.PAUSED, Game.status);
		// The end board is expected after more than 2.3 s and no more than 2.6 s of waiting.
		Wait(2.3f);
		Assert.False(Active("EndBoardGUI"));
		Wait(0.3f);
		Assert.True(Active("EndBoardGUI"));
	}

	[Fact]
	public void ScoreBandsFollowTheElapsedTime()
	{
		StartClassicGame();
		GameGUI.countDownSecond = 90;
		int[] scores = new int[6];
		float[] elapsed = { 9.9f, 10, 20, 30, 39.9f, 40 };
		for (int i = 0; i < elapsed.Length; i++) {
			// Setting remainTime against a fixed 90 s countdown gives an exact elapsed time. The
			// pairs 9.9/10 and 39.9/40 test both edges of a band: at 10 s the score has already
			// dropped to 90, and at 39.9 s it is still 70.
			GameGUI.remainTime = 90 - elapsed[i];
			scores[i] = Game.CountScore();
		}
		Assert.Equal(new[] { 100, 90, 80, 70, 70, 60 }, scores);
	}

	[Fact]
	public void TipAndClockItemsThenTheShopWhenNoneAreLeft()
	{
		// With one clock item, the first ClickAddTime adds time, and the second finds none left
		// and opens the shop.
		PlayerPrefs.SetInt(PrefName.ITEM_CLOCK_AMOUNT, 1);
		StartClassicGame();
		Do("click GameGUI ClickTips");
		Assert.Single(Game.pointLeft.GetComponentsInChildren<Marker>(), m => m.isTouched);
		Assert.Equal(100, Game.GetCurrentScore());
		Assert.Equal(2, RecordUtil.GetInstance().TipsItemCount);
		Assert.Equal("x2", Text("GameGUI", "txtTip"));

		Wait(15);
		LetButtonsRest();
		Do("click GameGUI ClickAddTime");
		Assert.Equal(85f, GameGUI.remainTime, 0.2f);
		Wait(1);
		LetButtonsRest();
		Do("click GameGUI ClickAddTime");
		Assert.True(InView("ShopGUI"));
		Assert.False(InView("GameGUI"));
		Assert.Equal(GameStatus.PAUSED, Game.status);

		Wait(0.6f);
		Do("click ShopGUI ContinueGame");
		Assert.False(Active("ShopGUI"));
		Assert.True(InView("GameGUI"));
		Assert.Equal(GameStatus.STARTED, Game.status);
	}

	[Fact]
	public void PauseBoardResumesTogglesAudioAndLeads()
	{
		StartClassicGame();
		Do("tap Diff1", "key escape");
		Assert.Equal("1", Text("PauseBoardGUI", "roundNum"));
		Assert.Equal("100", Text("PauseBoardGUI", "scoreTotal"));
		Assert.Equal(GameStatus.PAUSED, Game.status);
		Do("click PauseBoardGUI ClickContinueGame");
		Assert.False(Active("PauseBoardGUI"));
		Assert.Equal(GameStatus.STARTED, Game.status);

		LetButtonsRest();
		Do("key escape", "click PauseBoardGUI GoToShop");
		Assert.True(InView("ShopGUI"));
		Assert.False(Active("PauseBoardGUI"));
		Wait(0.6f);
		Do("click ShopGUI ContinueGame");
		Assert.True(Active("PauseBoardGUI"));

		LetButtonsRest();
		Do("click PauseBoardGUI ClickBackToMainGUI");
		Assert.True(InView("MainGUI"));
		Assert.False(Active("GameGUI"));
		Assert.False(Active("PauseBoardGUI"));
	}

	[Fact]
	public void AudioOnPlaysMusicAndClicksOffPausesBoth()
	{
		StartClassicGame();
		AudioSource music = GameObject.Find("MainController").GetComponent<AudioSource>();
		AudioSource sounds = GameObject.Find("_Audio").GetComponent<AudioSource>();
		Do("key escape", "click PauseBoardGUI AudioOnOff");
		Assert.Equal(0, Screen<PauseBoardGUI>().btnAudio.State);
		Assert.True(music.isPlaying && sounds.isPlaying);

		Do("click PauseBoardGUI ClickContinueGame");
		LetButtonsRest();
		Do("key escape", "click PauseBoardGUI AudioOnOff");
		Assert.Equal(1, Screen<PauseBoardGUI>().btnAudio.State);
		Assert.False(music.isPlaying || sounds.isPlaying);
	}

	[Fact]
	public void EndBoardCountsUpToTheScoreKeepsTheBestAndReplays()
	{
		SetBestScores(400, 300, 100);
		StartClassicGame();
		// All five differences found at once score 5 × 100 = 500.
		FindAll();
		Wait(2.1f);
		EngineHost.Run(90, 0.1f);
		Assert.True(Active("EndBoardGUI"));
		Assert.Equal("0", Text("EndBoardGUI", "txtScore"));

		Wait(6);
		Assert.Equal("500", Text("EndBoardGUI", "txtScore"));
		Assert.Equal("500", Text("EndBoardGUI", "txtBestScore"));
		RecordUtil record = RecordUtil.GetInstance();
		// 500 enters at the top, pushing 100 out of the three kept scores.
		Assert.Equal(new[] { 500, 400, 300 }, new[] { record.GetBestScore(0), record.GetBestScore(1), record.GetBestScore(2) });

		Do("click EndBoardGUI ClickReplayGame");
		Assert.False(Active("EndBoardGUI"));
		Assert.Equal(0, Game.GetCurrentScore());
		Assert.Equal("1", Text("RoundGUI", "roundNum"));
		Wait(2.1f);
		Assert.Equal(GameStatus.STARTED, Game.status);
	}

	[Fact]
	public void BannerShowsInPlayAndHidesInTheShop()
	{
		StartClassicGame();
		Assert.True(AdManager.bannerShowing);

		Do("key escape", "click PauseBoardGUI GoToShop");
		Assert.False(AdManager.bannerShowing);
		Wait(0.6f);
		Do("click ShopGUI ContinueGame");
		Assert.True(AdManager.bannerShowing);
	}
}
