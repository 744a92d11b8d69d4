/*
 * Drives the main menu. It checks that each sub-screen opens and returns, games and the shop start
 * from the menu, the back key asks to exit, and a rating prompt appears after five plays. It also
 * checks that a language switch reaches texts, images and later starts, and that the rank screen
 * lists the best scores.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class MainMenuTest : TestGame
{
	/// <summary>
	/// Each InlineData pairs a MainGUI handler with the screen it must bring into view. That
	/// screen's ClickBackToMainGUI must hide it and bring MainGUI back.
	/// </summary>
	[Theory]
	[InlineData("ClickRank", "RankGUI")]
	[InlineData("ClickAboutUs", "AboutUsGUI")]
	[InlineData("ClickLanguage", "LanguageGUI")]
	[InlineData("ClickOnlineGame", "OnlineTypeSelectionGUI")]
	public void EachScreenOpensAndItsBackButtonReturns(string handler, string screen)
	{
		Start();
		Do("click MainGUI " + handler);
		Assert.True(InView(screen));
		Assert.False(Active("MainGUI"));

		Do("click " + screen + " ClickBackToMainGUI");
		Assert.False(Active(screen));
		Assert.True(InView("MainGUI"));
	}

	[Fact]
	public void GamesAndTheShopOpenFromTheMenu()
	{
		Start();
		AudioUtil.GetInstance().isAudioOn = true;
		Do("click MainGUI ClickClassicGame");
		Assert.Equal(GameMode.Classic, Game.gameMode);
		Assert.True(InView("GameGUI"));
		Wait(2.1f);
		Do("key escape", "click PauseBoardGUI ClickBackToMainGUI");
		Assert.True(InView("MainGUI"));
		Assert.Equal("menu_music", GameObject.Find("MainController").GetComponent<AudioSource>().clip.name);

		Do("click MainGUI ClickVSGame");
		Assert.True(InView("VSLocalGUI"));
		Assert.Equal(OnlineGameMode.UNKNOWN, MultiplayerUtil.GetInstance().gameMode);
		Wait(2.1f);
		Do("key escape", "click PauseBoardGUI ClickBackToMainGUI", "click MainGUI ClickShop");
		Assert.True(InView("ShopGUI"));
		// The shop opened from the menu leaves MainGUI active but out of view.
		Assert.True(Active("MainGUI") && !InView("MainGUI"));

		Do("click ShopGUI ClickBackToMainGUI");
		Assert.False(Active("ShopGUI"));
		Assert.True(InView("MainGUI"));
	}

	[Fact]
	public void BackKeyOnTheMenuAsksToExit()
	{
		Start();
		Do("key escape");
		Assert.True(Active("ExitGUI"));

		Do("click ExitGUI CancelExit");
		Assert.False(Active("ExitGUI"));
		Assert.Equal(GameStatus.PAUSED, Game.status);

		Game.StartGame();
		Do("key escape");
		// With a game running, escape must pause it while ExitGUI opens, which the next CancelExit
		// closes.
		Assert.Equal(GameStatus.PAUSED, Game.status);
		Do("click ExitGUI CancelExit");

		Do("key escape", "click ExitGUI ExitNow");
		Assert.True(EngineHost.QuitRequested);
		// ExitNow must end in a quit request and leave a nonempty LAST_LEAVE_TIME.
		Assert.NotEqual(string.Empty, PlayerPrefs.GetString(PrefName.LAST_LEAVE_TIME));
	}

	[Fact]
	public void EveryFifthPlayAsksForARating()
	{
		PlayerPrefs.SetInt(PrefName.PLAYED_TIMES, 5);
		// With five plays and a last leave one day ago, BonusGUI shows first, and the rating
		// prompt appears only after it is closed.
		PlayerPrefs.SetString(PrefName.LAST_LEAVE_TIME, DateTime.Now.AddDays(-1).ToString(CultureInfo.InvariantCulture));
		Start();
		Wait(1);
		Assert.False(Active("RateNowGUI"));
		Do("click BonusGUI ClickBackToMainGUI");
		Assert.Contains("You have played 5 games!\n\n", Text("RateNowGUI", "txtMessage"));

		Do("click RateNowGUI BtnNoClicked");
		Assert.False(Active("RateNowGUI"));
		// With no last leave time, the next start goes straight to the rating prompt within 1 s.
		PlayerPrefs.SetString(PrefName.LAST_LEAVE_TIME, string.Empty);

		Start();
		Wait(1);
		Do("click RateNowGUI BtnYesClicked", "key escape");
		Assert.True(PrefsUtil.GetBool(PrefName.HAS_RATED));
		Assert.False(Active("RateNowGUI"));
		Assert.True(Active("ExitGUI"));

		// Once HAS_RATED is set, a new start shows no prompt.
		Start();
		Wait(1);
		Assert.False(Active("RateNowGUI"));
	}

	[Fact]
	public void MessagePopupShowsTheNamedMessageUntilContinue()
	{
		Start();
		AnimUtil.GetInstance().ShowPopUpBoardAnim(Screen<IABAndroidEventListener>().messageGUI.gameObject);
		Screen<MessageGUI>().SetMessageName("online_login");
		Assert.Equal(Language.Get("online_login"), Text("MessageGUI", "txtMessage"));

		Do("click MessageGUI BtnContinueClicked");
		Assert.False(Active("MessageGUI"));
	}

	[Fact]
	public void LanguageSwitchRereadsTextsAndImagesAndHolds()
	{
		Start();
		Do("click MainGUI ClickOnlineGame", "click OnlineTypeSelectionGUI ClickBackToMainGUI", "click MainGUI ClickLanguage");
		Assert.True(Screen<LanguageGUI>().radEN.Value);
		Do("radio LanguageGUI/radZH", "click LanguageGUI btnChangeLanguage");
		Assert.Equal(LanguageCode.ZH, Language.CurrentLanguage());
		Assert.False(Screen<LanguageGUI>().radEN.Value);

		// The online screen was opened once before the switch, so it must reread its title image
		// from the ZH folder.
		Do("click LanguageGUI ClickBackToMainGUI", "click MainGUI ClickOnlineGame");
		Assert.Equal("Languages/ZH/imgOnlineTitle", Screen<OnlineTypeSelectionGUI>().imgTitle.renderer.material.mainTexture.name);

		// A fresh Start keeps ZH, both for the loading text and for the selected radio button.
		Start();
		Assert.Equal("载入中...", Host.LoadingText);
		Do("click MainGUI ClickLanguage");
		Assert.True(Screen<LanguageGUI>().radZH.Value);
	}

	[Fact]
	public void LanguageSwitchRereadsTheNamedMessage()
	{
		Start();
		MessageGUI message = GameObject.Find("IABAndroidEventListener").GetComponent<IABAndroidEventListener>().messageGUI;
		AnimUtil.GetInstance().ShowPopUpBoardAnim(message.gameObject);
		message.SetMessageName("shop_purchase_fail");
		Do("click MessageGUI BtnContinueClicked", "click MainGUI ClickLanguage", "radio LanguageGUI/radZH", "click LanguageGUI btnChangeLanguage");

		// The message was named before the switch, and showing the popup again must give its ZH
		// text.
		AnimUtil.GetInstance().ShowPopUpBoardAnim(message.gameObject);
		Assert.Equal("购买未能完成。", message.txtMessage.Text);
	}

	[Fact]
	public void RankShowsTheThreeBestScores()
	{
		// Scores are shown highest first, one per label.
		SetBestScores(900, 700, 400);
		Start();
		Do("click MainGUI ClickRank");

		Assert.Equal("900", Text("RankGUI", "txtScore1"));
		Assert.Equal("700", Text("RankGUI", "txtScore2"));
		Assert.Equal("400", Text("RankGUI", "txtScore3"));
	}

	[Fact]
	public void AButtonTakesOneClickEvery800Milliseconds()
	{
		Start();
		Do("click MainGUI ClickClassicGame");
		Wait(2.1f);
		// All three clicks come without a rest, and audio is still on after them. After
		// LetButtonsRest, one more click turns it off.
		Do("key escape", "click PauseBoardGUI AudioOnOff", "click PauseBoardGUI AudioOnOff");
		Assert.True(AudioUtil.GetInstance().GetAudioState());

		LetButtonsRest();
		Do("click PauseBoardGUI AudioOnOff");
		Assert.False(AudioUtil.GetInstance().GetAudioState());
	}
}
