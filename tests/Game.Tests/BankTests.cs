/*
 * End-to-end checks of the bank, the no-ads and restore buttons, and the subscription popups: each
 * test drives a GameSession with command lines and asserts on the printed "show" text, on the
 * Device log and on the progress singletons. Device redirects Console.Out into its log and sets
 * GAME_SERVER_URL, and its Dispose puts both back. LLStoreManager.AnswerPaid decides whether the
 * store pays. GameSession's constructor resets it to false, so tests that want paid answers set it
 * only after the session exists.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BankTests
{
	[Fact]
	public void BankPurchasesAreRefusedAndGrantNothing()
	{
		// The Device is declared outside the session, so it is disposed last and still captures
		// whatever the session prints while quitting.
		using (Device device = new Device(true))
		using (GameSession session = new GameSession())
		{
			int failed = 0;
			// Counts every refused purchase the shop reports through its static event.
			Action<StoreItem> onFailed = item => failed++;
			ShopManager.OnPurchaseFailed += onFailed;
			string bank = session.Run("tap closeButton", "wait 2", "tap coinsButton", "wait 2", "show",
				"tap buyButton", "tap buyButton 2", "tap buyButton 3", "tap backButton", "wait 2",
				"tap restorePurchaseButton", "tap noAdsButton", "wait 1");
			// The handler is removed right after the run because the event is static and would
			// otherwise keep counting into later tests.
			ShopManager.OnPurchaseFailed -= onFailed;

			Assert.Contains("screen: Bank", bank);
			Assert.Contains("itemPriceLabel: 0.99$", bank);
			Assert.Contains("itemPriceLabel: 1.99$", bank);
			// Four refusals come from the three buy buttons and the no-ads button; the restore tap
			// is checked through the log instead.
			Assert.Equal(4, failed);
			Assert.Contains("store: restore found nothing", device.Log);
			string shown = session.Run("show");
			Assert.Contains("screen: Menu", shown);
			Assert.Contains("popup: None", shown);
			Assert.Contains("coins: 0", shown);
			Assert.DoesNotContain(GunType.AWP, ProgressManager.Instance.OpenedGuns);
			Assert.DoesNotContain(GunType.P90, ProgressManager.Instance.OpenedGuns);
			Assert.False(ProgressManager.Instance.NoAdsBought);
			Assert.NotNull(Commands.FindActive<tk2dUIItem>("noAdsButton"));
		}
	}

	[Fact]
	public void PaidPurchasesGrantCoinsGunsNoAdsAndSubscription()
	{
		using (new Device(true))
		using (GameSession session = new GameSession())
		{
			// Set after the session is built, because the GameSession constructor sets AnswerPaid
			// back to false.
			LLStoreManager.AnswerPaid = true;
			AdvertisingManager.Instance.ShowBanner();
			// The first closeButton dismisses the subscription offer that an online start opens,
			// so the menu's noAdsButton can be reached.
			session.Run("tap closeButton", "wait 2", "tap noAdsButton");
			Assert.False(AdvertisingManager.Instance.IsBannerShowing);
			Assert.Null(Commands.FindActive<tk2dUIItem>("noAdsButton"));

			// buyButton adds 1000 coins and buyButton 2 is the one-time pack that unlocks the AWP
			// and shows PURCHASED.
			string bank = session.Run("tap coinsButton", "wait 2", "tap buyButton", "tap buyButton 2", "wait 1", "show");
			Assert.Contains("coins: 1000", bank);
			Assert.Contains("purchasedLabelLayout: PURCHASED", bank);
			Assert.Contains(GunType.AWP, ProgressManager.Instance.OpenedGuns);

			// Carousel item 12 is the subscription gun; its central button opens the full
			// subscription popup checked below.
			string popup = session.Run("tap backButton", "wait 2", "tap uiItem 12", "wait 2", "tap centralButton", "wait 2", "show");
			Assert.Contains("popup: AutoRenewableSubscriptionFull", popup);
			string shown = session.Run("tap oneYearButton", "wait 2", "show");
			Assert.True(SubscriptionManager.Instance.IsSubscriptionActive);
			Assert.Contains("popup: None", shown);
			Assert.Contains("weaponName: MINIGUN", shown);
			Assert.Contains("centralText: Play", shown);
		}
	}

	[Theory]
	[InlineData(9)]
	[InlineData(8)]
	public void BankOpenedForAPackGunScrollsToItsPackAndGoesBack(int carouselItem)
	{
		using (GameSession session = new GameSession())
		{
			string shown = session.Run("tap uiItem " + carouselItem, "wait 2", "tap centralButton", "wait 2", "show");
			Assert.Contains("screen: Bank", shown);
			// The sniper pack's row comes to the top; the last row's pack scrolls to the row above.
			Transform scrollView = Commands.FindActive<tk2dUIScrollView>("scrollView").transform;
			SniperPack pack = UnityEngine.Object.FindObjectsOfType<SniperPack>().Single(slot => slot.gameObject.activeInHierarchy);
			// Compared to one decimal place, so small layout rounding between the two transforms
			// does not fail the check.
			Assert.Equal(scrollView.position.y, pack.transform.position.y, 1);
			Assert.Contains("screen: Menu", session.Run("tap backButton", "wait 2", "show"));
		}
	}

	[Fact]
	public void CoinPackPaysItsCoinsOnEveryPurchase()
	{
		using (new Device(true))
		using (GameSession session = new GameSession())
		{
			LLStoreManager.AnswerPaid = true;
			string shown = session.Run("tap closeButton", "wait 2", "tap coinsButton", "wait 2", "tap buyButton", "tap buyButton", "show");
			// Two taps each pay 1000, giving 2000; because no PURCHASED label appears, the coin
			// pack stays buyable.
			Assert.Contains("coins: 2000", shown);
			Assert.DoesNotContain("PURCHASED", shown);
		}
	}

	[Theory]
	[InlineData(2, GunType.AWP)]
	[InlineData(3, GunType.P90)]
	public void OneTimePackStaysDisabledAfterPurchase(int slot, GunType gun)
	{
		// One Device spans both sessions, so the network setting and the log hold across the
		// restart.
		using (new Device(true))
		{
			string prefsFile;
			using (GameSession first = new GameSession())
			{
				prefsFile = first.PrefsFile;
				LLStoreManager.AnswerPaid = true;
				first.Run("tap closeButton", "wait 2", "tap coinsButton", "wait 2", "tap buyButton " + slot, "wait 1");
			}
			using (GameSession second = new GameSession(prefsFile))
			{
				string shown = second.Run("tap closeButton", "wait 2", "tap coinsButton", "wait 2", "show");
				Assert.Contains(gun, ProgressManager.Instance.OpenedGuns);
				// After the restart, exactly one row is marked purchased, and the other two packs
				// still show a price.
				Assert.Single(shown.Split('\n'), line => line.Contains("purchasedLabelLayout: PURCHASED"));
				Assert.Equal(2, shown.Split('\n').Count(line => line.Contains("itemPriceLabel")));
			}
		}
	}

	[Theory]
	[InlineData(0, 0)]
	[InlineData(3, 3)]
	[InlineData(8, 0)]
	public void DiamondRewardPaysEveryUnclaimedDay(int days, int count)
	{
		using (new Device(true))
		using (GameSession session = new GameSession())
		{
			LLStoreManager.AnswerPaid = true;
			// With the network on, the start opens the subscription offer; buying a week leaves
			// one reward waiting to be claimed.
			session.Run("tap oneWeekButton", "wait 2");
			Assert.Equal(1, SubscriptionManager.Instance.SubscriptionRewardCount);
			GUIManager.ShowPopup(PopupType.DiamondReward);
			Assert.Contains("coinsLabel: +100 COINS", session.Run("wait 1", "show"));
			session.Run("tap claimButton", "wait 1");
			Assert.Equal(0, SubscriptionManager.Instance.SubscriptionRewardCount);

			for (int i = 0; i < days; i++)
			{
				session.Run("gui + day");
			}
			Assert.Equal(count, SubscriptionManager.Instance.SubscriptionRewardCount);
			GUIManager.ShowPopup(PopupType.DiamondReward);
			// A claim pays 100 per unclaimed day, and at least 100 when no day is counted. For
			// example, days=3 gives count 3 and +300, so the coins reach 400; days=0 and days=8
			// leave count 0 and pay the minimum 100.
			int reward = Math.Max(count, 1) * 100;
			Assert.Contains("coinsLabel: +" + reward + " COINS", session.Run("wait 1", "show"));
			session.Run("tap claimButton", "wait 1");
			Assert.Equal(100 + reward, ProgressManager.Instance.Coins);
		}
	}

	[Theory]
	[InlineData(PopupType.AutoRenewableSubscription1st)]
	[InlineData(PopupType.AutoRenewableSubscription)]
	[InlineData(PopupType.AutoRenewableSubscriptionFull)]
	public void SubscriptionPopupShowsPricesOpensPagesAndBuysThroughTheStore(PopupType type)
	{
		// The session is started before the Device, so the log only holds what is printed after
		// the popup is opened.
		using (GameSession session = new GameSession())
		using (Device device = new Device(true))
		{
			GUIManager.ShowPopup(type);
			string shown = session.Run("wait 1", "show", "tap termsOfUseButton", "tap privacyPolicyButton",
				"tap autoRenewableSubscriptionButton", "tap oneMonthButton", "tap oneMonthButton");
			Assert.Contains("popup: " + type, shown);
			Assert.Contains("oneWeekButton: 1 week 4.99$", shown);
			Assert.Contains("oneMonthButton: 1 month 9.99$", shown);
			Assert.Contains("oneYearButton: 1 year 39.99$", shown);
			Assert.Contains("webview: http://www.studio.example/terms-of-use-mobile/", device.Log);
			Assert.Contains("webview: http://www.studio.example/privacy-policy-mobile/", device.Log);
			Assert.Contains("webview: https://www.studio.example/auto-renewable-subscription-android/", device.Log);
			// The refused purchase gives input back, so the second tap reaches the store too.
			Assert.Equal(2, device.Log.Split('\n').Count(line => line.Contains("store: diamondmonthly not paid")));
			Assert.False(SubscriptionManager.Instance.IsSubscriptionActive);
		}
	}

	[Theory]
	[InlineData(false, "restorePurchaseButton")]
	[InlineData(false, "noAdsButton")]
	[InlineData(true, "buyButton")]
	public void WithoutNetworkTheStoreIsNotAskedAndNoInternetShows(bool inBank, string button)
	{
		// Offline means GAME_SERVER_URL is cleared, so the reachability check fails before the
		// store is asked.
		using (Device device = new Device(false))
		using (GameSession session = new GameSession())
		{
			// The buy button only exists in the bank, so that case first opens the bank; the other
			// two buttons are on the menu.
			if (inBank)
			{
				session.Run("tap coinsButton", "wait 2");
			}
			string shown = session.Run("tap " + button, "wait 1", "show");
			Assert.Contains("popup: NoInternet", shown);
			Assert.DoesNotContain("store:", device.Log);
		}
	}

	/// <summary>
	/// Captures what the stand-ins print and sets the network: online points the game at an address
	/// where nothing listens, which only the reachability check needs.
	/// </summary>
	private sealed class Device : IDisposable
	{
		private readonly TextWriter console = Console.Out;
		private readonly string serverUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		private readonly StringWriter log = new StringWriter();

		public Device(bool online)
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", online ? "http://127.0.0.1:9/" : null);
			Console.SetOut(log);
		}

		public string Log
		{
			get { return log.ToString(); }
		}

		public void Dispose()
		{
			Console.SetOut(console);
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", serverUrl);
		}
	}
}
