/*
 * Exercises the record singleton: the top three best scores, the level-up threshold, and an
 * unlimited purchase that holds across restarts.
 */
using UnityEngine;
using Xunit;

public class RecordUtilTest : TestGame
{
	[Fact]
	public void BestScoresKeepTheTopThreeInOrder()
	{
		RecordUtil record = RecordUtil.GetInstance();
		record.SetBestScore(500);
		record.SetBestScore(300);
		record.SetBestScore(100);

		// 200 pushes 100 off the list; 50 is below all three, so nothing changes.
		record.SetBestScore(200);
		Assert.Equal(new[] { 500, 300, 200 }, new[] { record.GetBestScore(0), record.GetBestScore(1), record.GetBestScore(2) });

		record.SetBestScore(50);
		Assert.Equal(200, record.GetBestScore(2));
	}

	[Fact]
	public void LevelUpAtTheNextLevelsExperience()
	{
		RecordUtil record = RecordUtil.GetInstance();
		// Level 1 levels up at 20 experience, not at 19.
		Assert.False(record.IsLevelUp(1, 19));
		Assert.True(record.IsLevelUp(1, 20));
	}

	[Fact]
	public void UnlimitedPurchaseTurnsAdsAndTheLimitOffForGood()
	{
		Start();
		RecordUtil.GetInstance().PurchasedUnlimitedOnlineAndNoAds();

		// The second start reads the saved purchase, so the limit and the banner stay off.
		Start();
		Assert.False(RecordUtil.GetInstance().limitOnlineMP);
		Do("click MainGUI ClickClassicGame");
		Wait(2);
		Assert.False(AdManager.bannerShowing);
	}
}
