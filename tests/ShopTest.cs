/*
 * Plays purchases through the shop and the daily online limit. Billing listener events add tips or
 * remove ads and the limit, restore shows its own message, and the sixth online game of a day
 * opens a screen that leads to the shop. LetButtonsRest sits between some clicks because the
 * game's button guards measure the wall clock.
 */
using System;
using UnityEngine;
using Xunit;

public class ShopTest : TestGame
{
	[Fact]
	public void UnpaidPurchaseFailsPaidOneAddsTipsRestoreReports()
	{
		Start();
		Do("click MainGUI ClickClassicGame");
		Wait(2.1f);
		// The click fails because no store event has come. A later success event for pack 3 adds 3
		// tips, and pack 1 adds 30 more, for 33.
		Do("key escape", "click PauseBoardGUI GoToShop", "click ShopGUI Buy30Tips");
		Assert.Equal(Language.Get("shop_purchase_fail"), Text("MessageGUI", "txtMessage"));
		Do("peer IABAndroidEventListener purchaseSucceededEvent " + ShopGUI.Product_TipsPack3);
		Assert.Equal(3, RecordUtil.GetInstance().TipsItemCount);

		Do("click MessageGUI BtnContinueClicked");
		IABAndroidManager.purchaseSucceededEvent(ShopGUI.Product_TipsPack1);
		Assert.Equal(33, RecordUtil.GetInstance().TipsItemCount);
		Assert.Equal(Language.Get("shop_purchase_succeed"), Text("MessageGUI", "txtMessage"));

		Do("click MessageGUI BtnContinueClicked");
		LetButtonsRest();
		Do("click ShopGUI RestoreTransaction");
		Assert.Equal(Language.Get("shop_restore_succeed"), Text("MessageGUI", "txtMessage"));

		Do("click MessageGUI BtnContinueClicked");
		Wait(0.6f);
		LetButtonsRest();
		Do("click ShopGUI ContinueGame", "click PauseBoardGUI ClickBackToMainGUI");
		Assert.True(InView("MainGUI"));
		Assert.False(Active("PauseBoardGUI") || Active("GameGUI"));
	}

	[Fact]
	public void UnlimitedPurchaseEndsTheAds()
	{
		Start();
		IABAndroidManager.purchaseSucceededEvent(ShopGUI.Product_UnlimitedOnline);
		Do("click MessageGUI BtnContinueClicked", "click MainGUI ClickClassicGame");
		Wait(5);
		Assert.False(AdManager.bannerShowing);
		// After the unlimited purchase, no banner shows and no interstitial is cached, even after
		// five seconds of play.
		Assert.False(AdManager.interstitialCached);
	}

	[Fact]
	public void SixthOnlineGameOfADayOffersTheShop()
	{
		Start();
		MultiplayerUtil multiplayer = MultiplayerUtil.GetInstance();
		// Four played games still allow play; the fifth uses up the free count.
		for (int i = 0; i < 4; i++) multiplayer.AddPlayedRounds();
		Assert.True(multiplayer.CanPlayOnlineMultiplayer());
		multiplayer.AddPlayedRounds();

		Do("click MainGUI ClickOnlineGame");
		Assert.False(Active("OnlineTypeSelectionGUI"));
		Assert.StartsWith("Free players can play five online games a day.\n\n", Text("ExceedOnlineTimesGUI", "txtMessage"));
		Do("click ExceedOnlineTimesGUI BtnNoClicked");
		Assert.False(Active("ExceedOnlineTimesGUI"));

		LetButtonsRest();
		Do("click MainGUI ClickOnlineGame", "click ExceedOnlineTimesGUI BtnYesClicked");
		Assert.True(InView("ShopGUI"));
		Assert.False(Active("ExceedOnlineTimesGUI") || InView("MainGUI") || Active("btnContinue"));
		Do("click ShopGUI ClickBackToMainGUI");
		Assert.True(InView("MainGUI"));
		Assert.False(Active("imgFadeBoard"));

		// A played date of yesterday resets the count, so the next game counts as 1.
		PlayerPrefs.SetString(PrefName.ONLINE_MP_PLAYED_DATE, DateTime.Now.AddDays(-1).ToString("MM/dd/yyyy"));
		Assert.True(multiplayer.CanPlayOnlineMultiplayer());
		multiplayer.AddPlayedRounds();
		Assert.Equal(1, PlayerPrefs.GetInt(PrefName.ONLINE_MP_PLAYED_TIMES));

		// Buying unlimited lifts the limit even after five games.
		PlayerPrefs.SetInt(PrefName.ONLINE_MP_PLAYED_TIMES, 5);
		IABAndroidManager.purchaseSucceededEvent(ShopGUI.Product_UnlimitedOnline);
		Assert.True(multiplayer.CanPlayOnlineMultiplayer());
	}
}
