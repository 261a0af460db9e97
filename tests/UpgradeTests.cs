/*
 * Exercises the upgrade purchase and ad behaviour through a scripted game host. Each test restarts
 * the host with GameHost.Start, drives scenes with text commands through GameHost.Run, and checks
 * the returned screen text and singleton state. Store inventory and engine time are set directly,
 * so restore and ad timers are checked without real payments.
 */
using Soomla.Store;
using UnityEngine;
using Xunit;

public class UpgradeTests
{
	[Fact]
	public void UpgradeShowsThePriceAndTheUnpaidStoreLeavesTheGameNotUpgraded()
	{
		GameHost.Start();
		string screen = GameHost.Run("click SceneMainMenuManager OnButtonUpgradeClicked");
		Assert.Contains("scenes: SceneMainMenu, SceneDonate", screen);
		Assert.Contains("SceneDonateManager/TextPrice: Upgrade : $0.99", screen);

		Assert.Contains("SceneDonateManager/TextMessage: Purchase cancelled.", GameHost.Run("click SceneDonateManager OnButtonBuyClicked"));
		Assert.Contains("SceneDonateManager/TextMessage: No purchase to restore.", GameHost.Run("click SceneDonateManager OnButtonRestoreClicked"));
		// The store holds no upgrade here, so buy and restore both fail and donated stays false.
		Assert.False(XSingletonMonoObject<OptionManager>.Instance.donated);

		// Escape leaves only the donate scene open to close, and must not request quitting the
		// app.
		Assert.Equal("scenes: SceneMainMenu\n", GameHost.Run("key Escape"));
		Assert.False(Engine.QuitRequested);
	}

	[Fact]
	public void RestoringAnUpgradeTheStoreHoldsUpgradesTheGameAndClosesItsAds()
	{
		GameHost.Start();
		XSingletonMonoObject<OptionManager>.Instance.AwakeAdmob();
		GameHost.Run("click SceneMainMenuManager OnButtonUpgradeClicked");
		// Grants the product so restore finds it. The finally block takes it back so the inventory
		// is empty again whatever the assertion does.
		StoreInventory.GiveItem(TheKingStoreAssets.UPGRADE_PRODUCT_ID, 1);
		try
		{
			Assert.Contains("SceneDonateManager/TextMessage: Upgrade restored. Thank you!", GameHost.Run("click SceneDonateManager OnButtonRestoreClicked"));
		}
		finally
		{
			StoreInventory.TakeItem(TheKingStoreAssets.UPGRADE_PRODUCT_ID, 1);
		}
		Assert.True(XSingletonMonoObject<OptionManager>.Instance.donated);
		Assert.False(XSingletonMonoObject<XAdmobInterstitial>.Instance.active);

		// After restarting with Start(true), opening the upgrade screen shows the upgraded message
		// instead of the price.
		GameHost.Start(true);
		Assert.Contains("SceneDonateManager/TextMessage: Upgraded. Thank you!", GameHost.Run("click SceneMainMenuManager OnButtonUpgradeClicked"));
	}

	[Fact]
	public void InterstitialShowsOnRequestAndAfterTheIdleTimeUntilClosed()
	{
		GameHost.Start();
		XSingletonMonoObject<OptionManager>.Instance.AwakeAdmob();
		XAdmobInterstitial interstitial = XSingletonMonoObject<XAdmobInterstitial>.Instance;
		Engine.RunSeconds(3f);
		Assert.InRange(interstitial.idleTime, 2.5, 3.0);
		interstitial.ShowAd();
		Assert.Equal(0, interstitial.idleTime);

		// With a 5 second auto-show, idle reaches 4.5 without showing. At 6.0 seconds it passed 5,
		// so the ad showed, the counter reset and about 1 second remains.
		interstitial.AutoShow(true, 5);
		Engine.RunSeconds(4.5f);
		Assert.InRange(interstitial.idleTime, 4.0, 5.0);
		Engine.RunSeconds(1.5f);
		Assert.InRange(interstitial.idleTime, 0.5, 1.5);

		// Once closed, a further 6 seconds leaves the interstitial inactive and idle time
		// unchanged.
		interstitial.Close();
		Engine.RunSeconds(6f);
		Assert.False(interstitial.active);
		Assert.InRange(interstitial.idleTime, 0.5, 1.5);
	}

	[Fact]
	public void BannerLoadsWithItsSizeAndCloses()
	{
		GameHost.Start();
		XAdmobBanner banner = XAdmobBanner.Instance;
		banner.CallAwake("YOUR_ADMOB_BANNER_UNIT_ID");
		Engine.RunSeconds(0.2f);
		Assert.True(banner.loaded);
		Assert.Equal(76, banner.BannerSizeHeight());

		// Closing takes effect after a frame, when the reported banner height drops from 76 to 0.
		banner.Close();
		Engine.RunFrame();
		Assert.Equal(0, banner.BannerSizeHeight());
	}
}
