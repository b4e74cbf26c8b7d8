/*
 * Drives the game through the Play helpers and checks the resulting profile and store rows. Each
 * test starts from a new data folder and may seed gold or a server inbox message before loading.
 * It then replays clicks and waits through the menus and asserts on GameCore.core.profile. Inbox
 * messages are written to disk before Play.Load, so they are processed when Start is clicked.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using SuperPuckJam.Host;
using SuperPuckJamData;
using Xunit;

public class StoreTests
{
	/// <summary>
	/// Gold is set after Play.Load, so the value lands on the profile that was just loaded. The
	/// method then walks Start, Upgrades and the named store, and returns GameCore.core.profile as
	/// it is at that point.
	/// </summary>
	static Profile Shop(float gold, string store)
	{
		Play.Load(Play.NewDataFolder());
		GameCore.core.profile.gold = gold;
		Play.Do("click Start", "wait 0.2", "click Upgrades", "wait 0.1", "click " + store);
		return GameCore.core.profile;
	}

	[Fact]
	public void BuyingSpendsTheCostAndOwnsTheUpgradeButTooFewCoinsChangeNothing()
	{
		Profile profile = Shop(1500, "UpgradeStore");
		Play.Press(Play.Row("AddLife1").buttonBuy);
		Play.Do("click Confirm");

		// Starting from 1500 coins, AddLife1 costs 1000, leaving 500. The 1000 is also counted in
		// goldSpent.
		Assert.Equal(500, profile.gold);
		Assert.Equal(1, profile.upgrades.life);
		Assert.Equal(1000, profile.statisticsTotals.goldSpent);
		// An owned upgrade hides its buy button.
		Assert.False(Play.Row("AddLife1").buttonBuy.gameObject.activeSelf);

		// The 500 coins left are too few for AddLife2. Confirming the warning sends the player to
		// the CoinShop scene instead of buying.
		Play.Press(Play.Row("AddLife2").buttonBuy);
		Assert.Equal("NOT ENOUGH COINS", TitleScreenController.title.confirmTitleText.text);
		Play.Do("click Confirm", "wait 0.1");
		Assert.Equal("CoinShop", UnityEngine.Engine.SceneName);
		Assert.Equal(500, GameCore.core.profile.gold);
		Assert.Equal(1, GameCore.core.profile.upgrades.life);
	}

	[Fact]
	public void EquippingASecondPuckReplacesTheFirstInThePuckSlot()
	{
		Profile profile = Shop(60000, "EquipmentStore");
		Play.Press(Play.Row("Equipment-PuckBlade").buttonBuy);
		Play.Do("click Confirm");
		Play.Press(Play.Row("Equipment-PuckBlade").buttonEquip);

		// equippedEquipment is keyed by the slot cast to int.
		Assert.Equal("Equipment-PuckBlade", profile.equippedEquipment[(int)EquipmentSlot.Puck]);
		Assert.False(profile.equippedEquipment.ContainsValue("Equipment-BasicPuck"));
		// The replaced basic puck offers Equip again.
		Assert.True(Play.Row("Equipment-BasicPuck").buttonEquip.gameObject.activeSelf);
	}

	[Fact]
	public void SellingARingPaysHalfItsValueAndRemovesIt()
	{
		Play.Load(Play.NewDataFolder());
		// The ring is only placed in equippedRings, yet selling must clear it from both rings and
		// equippedRings.
		Ring ring = GameCore.core.GenerateNewRing(8);
		GameCore.core.profile.equippedRings.Add(ring.id, ring);
		Play.Do("click Start", "wait 0.2", "click Upgrades", "wait 0.1", "click EquipmentStore");

		StoreItem row = Play.Row("Ring-" + ring.id);
		Play.Press(row.buttonSell);
		Play.Do("click Confirm");

		Profile profile = GameCore.core.profile;
		// The expected gold assumes the new profile starts with none. For example, a ring costing
		// 300 should pay 150.
		Assert.Equal((float)Math.Round(ring.GetCost() / 2), profile.gold);
		Assert.False(profile.rings.ContainsKey(ring.id));
		Assert.False(profile.equippedRings.ContainsKey(ring.id));
		Assert.Equal(1, profile.statisticsTotals.equipmentSold);
		Assert.False(row.gameObject.activeSelf);
	}

	[Fact]
	public void ACoinPackPurchaseFromTheCoinShopLeavesTheCoins()
	{
		Play.Load(Play.NewDataFolder());
		GameCore.core.profile.gold = 20;
		// Choosing a coin pack and then Donate must leave gold at the seeded 20 and ads still
		// shown.
		Play.Do("click Start", "wait 0.2", "click Coins", "wait 0.1", "click LargeCoins", "click Donate");

		Assert.Equal(20, GameCore.core.profile.gold);
		Assert.False(GameCore.core.profile.hideAds);
	}

	[Fact]
	public void AWatchedRewardAdAddsItsCoins()
	{
		Play.Load(Play.NewDataFolder());
		Play.Do("click Start", "wait 0.2", "click Coins", "wait 0.1", "click RewardAd");

		Assert.Equal(GameCore.core.rewardAdCoins, GameCore.core.profile.gold);
		// Reloading from disk checks that the reward was also saved.
		Assert.Equal(GameCore.core.rewardAdCoins, ProfileLoader.Load().gold);
	}

	/// <summary>
	/// Wraps one message in brackets, making a one-element JSON array. Returns the folder so it can
	/// be passed straight to Play.Load.
	/// </summary>
	static string Inbox(string data, string json)
	{
		Directory.CreateDirectory(Path.Combine(data, "server"));
		File.WriteAllText(Path.Combine(data, "server", "inbox.json"), "[" + json + "]");
		return data;
	}

	/// <summary>
	/// objectData fields carry nested JSON as UTF-8 bytes in Base64.
	/// </summary>
	static string Base64(string json)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
	}

	[Fact]
	public void ADailyMessageAddsItsGoldOnce()
	{
		string data = Inbox(Play.NewDataFolder(), "{\"title\":\"Daily\",\"message\":\"Coins!\",\"addGold\":150,\"actionType\":\"daily\",\"actionData\":\"2\",\"active\":true,\"maxExecutions\":1,\"expirationDate\":\"2099-01-01T00:00:00\",\"cancelable\":true}");
		Play.Load(data);
		Play.Do("click Start", "wait 1", "click MessageDismiss", "wait 0.5");
		Assert.Equal(150, GameCore.core.profile.gold);
		Assert.Equal(150, GameCore.core.profile.statisticsTotals.dailyRewardGold);

		// Loading the same folder again replays the same inbox file. With maxExecutions 1, the
		// gold must stay at 150 and no message may remain active.
		Play.Load(data);
		Play.Do("click Start", "wait 1");
		Assert.Equal(150, GameCore.core.profile.gold);
		Assert.Empty(GameCore.core.profile.activeMessages);
	}

	[Fact]
	public void AMessagesNumberReadsTheSameInACommaLocale()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// de-DE writes decimals with a comma, so reading "1.5" with the current culture would give
		// a different number.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			Play.Load(Inbox(Play.NewDataFolder(), "{\"actionType\":\"difficulty\",\"actionData\":\"1.5\",\"active\":true,\"maxExecutions\":1,\"expirationDate\":\"2099-01-01T00:00:00\"}"));
			Play.Do("click Start", "wait 1");
		}
		finally
		{
			// The culture is restored in finally, so a failure cannot leak de-DE into other tests.
			// The asserts run only after it is restored.
			CultureInfo.CurrentCulture = culture;
		}
		Assert.Equal(1.5f, GameCore.core.profile.settings.difficulty);
		Assert.Empty(GameCore.core.profile.activeMessages);
	}

	[Fact]
	public void AnItemMessageAddsItsPet()
	{
		string pet = "{\"iconNumber\":42,\"imageNumber\":1,\"level\":1,\"itemLevel\":6,\"maxLevel\":3,\"modifierPrimary\":0.05,\"modifierPrimaryVariable\":\"masterGoldModifier\",\"modifierSecondary\":0,\"modifierSecondaryVariable\":null,\"modifierTertiary\":0,\"modifierTertiaryVariable\":null,\"modifierSpecialType\":\"specialMedic\",\"modifierSpecialValue\":null,\"movementType\":\"fl\",\"nameCustom\":null,\"nameName\":\"Mustard\",\"namePrefix\":\"Lucky\",\"namePrefixSecondary\":null,\"nameSuffix\":null,\"nameType\":\"Owl\"}";
		Play.Load(Inbox(Play.NewDataFolder(), "{\"actionType\":\"item\",\"objectType\":\"Pet\",\"objectData\":\"" + Base64(pet) + "\",\"active\":true,\"maxExecutions\":1,\"expirationDate\":\"2099-01-01T00:00:00\"}"));
		Play.Do("click Start", "wait 1");

		Pet added = Assert.Single(GameCore.core.profile.pets.Values);
		// The custom name part is stripped so that only the prefix and type are compared.
		Assert.Equal("Lucky Owl", added.GetTitle().Replace("Mustard the ", ""));
		// The pet's itemLevel of 6 becomes the best pet level found.
		Assert.Equal(6, GameCore.core.profile.statisticsBest.petLevelFound);
	}

	[Fact]
	public void AnEventDiscountLowersAStorePrice()
	{
		string sale = "{\"modifierPrimary\":-0.25,\"modifierPrimaryVariable\":\"masterStoreDiscount\",\"modifierSecondary\":0,\"modifierSecondaryVariable\":null,\"modifierTertiary\":0,\"modifierTertiaryVariable\":null,\"active\":true,\"eventId\":\"sale\",\"imageUrl\":null,\"linkUrl\":null,\"message\":null,\"name\":\"Sale\",\"title\":\"Sale\",\"modifierSpecialType\":null,\"modifierSpecialValue\":null,\"iconNumber\":3,\"displayMode\":\"I\",\"startDate\":\"2020-01-01T00:00:00\",\"expirationDate\":\"2099-01-01T00:00:00\"}";
		Play.Load(Inbox(Play.NewDataFolder(), "{\"actionType\":\"eventnew\",\"objectType\":\"Event\",\"objectData\":\"" + Base64(sale) + "\",\"active\":true,\"maxExecutions\":1,\"expirationDate\":\"2099-01-01T00:00:00\"}"));
		Play.Do("click Start", "wait 1", "click Upgrades", "wait 0.1", "click UpgradeStore");

		// A -0.25 store discount takes AddLife1 from its 1000-coin price, as bought in the first
		// test, down to 750.
		Assert.Equal(750, Play.Row("AddLife1").cost);
	}
}
