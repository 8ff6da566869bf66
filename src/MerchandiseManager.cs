using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
#if PRIME31_TOOLKIT
using Prime31;
#endif

public class MerchandiseManager : ItemManager<MerchandiseManager, Merchandise> {
	
	public delegate void delegateOnMerchPurchased(Merchandise merch);
	public delegate void delegateOnMerchUpgraded(Merchandise merch, int times);
	public delegate void delegateOnMerchRestocked(Merchandise merch);
	public delegate void delegateOnMerchAdvertised(Merchandise merch);
	public delegate void delegateOnMerchOutOfStock(Merchandise merch);
	public delegate void delegateOnOfflineEarningsPresent();
	public delegate void delegateOnGlobalStockPurchased(int level);
	public delegate void delegateOnTotalCPSChanged(double cps);

	public delegateOnMerchPurchased OnMerchPurchased;
	public delegateOnMerchUpgraded OnMerchUpgraded;
	public delegateOnMerchRestocked OnMerchRestocked;
	public delegateOnMerchAdvertised OnMerchAdvertised;
	public delegateOnMerchOutOfStock OnMerchOutOfStock;
	public delegateOnOfflineEarningsPresent OnOfflineEarningsPresent;
	public delegateOnGlobalStockPurchased OnGlobalStockPurchased;
	public delegateOnTotalCPSChanged OnTotalCPSChanged;

	public List<Merchandise> merchandiseList = new List<Merchandise>();
	[SerializeField] double _offlineEarnings = 0;

	public double totalSalesThisPeriod = 0;//cash earned during this periodic save

	//not permanent
	public double saleRateMultiplier = 1;
	public double salePriceMultiplier = 1;
	public double passiveSaleRateMultiplier = 1;
	public double passiveSalePriceMultiplier = 1;
	
	double spIncreaseMultiplier = 0;//increment by this to increase sale price
	double srIncreaseMultiplier = 0;//increment by this to increase sale rate
	double srReductionMultiplier = 1;//and multiply by this to reduce sale rate
	/*passive*/
	public int stockUpgradeLevel = 0;

	public double offlineEarnings {
		get {
			return _offlineEarnings;
		}
		set {
			_offlineEarnings = value;
			if(_offlineEarnings > 0 && OnOfflineEarningsPresent != null) OnOfflineEarningsPresent();
		}
	}


	public int TotalMerchandiseLevels {
		get {
			int count = 0;
			foreach(Merchandise merch in merchandiseList) {
				if(merch.isPurchased) count += merch.upgradeLevel + 1;
			}
			return count;
		}
	}

	Merchandise _highestMerchandise = null;
	public Merchandise highestMerchandise {
		get {
			if(_highestMerchandise == null) {
				Merchandise highestMerch = null;
				foreach(Merchandise merch in merchandiseList) {
					if(merch.isPurchased) highestMerch = merch;
				}
				_highestMerchandise = highestMerch;
			}
			return _highestMerchandise;
		}
		set {
			_highestMerchandise = value;
		}
	}

	public Merchandise nextMerchandise {
		get {
			return GetNextMerchandise(1);
		}
	}

	public Merchandise GetRandomAvailableMerchandise() {
		int available_index = 0;
		if(highestMerchandise != null) available_index = GetIndex(highestMerchandise);
		int rand_index = UnityEngine.Random.Range(0, available_index + 1);
		return merchandiseList[rand_index];
	}
	/// <summary>
	/// If count = 2, and highestMerchIndex = 0, return Index of 2, aka. merchandiseList[2]
	/// </summary>
	public Merchandise GetNextMerchandise(int count) {
		int index = count - 1;
		Merchandise highestMerch = highestMerchandise;
		if(highestMerch != null) {
			index = GetIndex(highestMerch) + count;
		}
		index = Mathf.Clamp(index, 0, merchandiseList.Count-1);
		return merchandiseList[index];
	}
	public bool isAllMerchandisePurchased {
		get {
			return GetIndex(highestMerchandise) == merchandiseList.Count - 1;
		}
	}
	public List<Merchandise> GetListOfNextMerchandise(int count) {
		List<Merchandise> tempMerchandiseList = new List<Merchandise>();
		for(int i = 1; i <= count; i++) {
			Merchandise merch = GetNextMerchandise(i);
			tempMerchandiseList.Add(merch);
		}
		return tempMerchandiseList;
	}

	public int GetIndex(Merchandise merch) {
		return merchandiseList.IndexOf(merch);
	}


	public bool isRestockAvailable {
		get {
			foreach(Merchandise merch in merchandiseList) {
				if(merch.isPurchased && merch.isOutOfStock) {
					return true;
				}
			}
			return false;
		}
	}

	public void RestockAll() {
		foreach(Merchandise merch in merchandiseList) {
			if(merch.isPurchased) merch.Restock();
		}
	}

	public void UpgradeStock() {
		if(CurrencyManager.instance.SpendCurrency(CurrencyManager.CurrencyType.PREMIUM, GameValueManager.instance.GetValue(GameValueManager.GameValueType.MERCH_STOCK_UPGRADE_COST))) {
			stockUpgradeLevel++;
			if(OnGlobalStockPurchased != null) OnGlobalStockPurchased(stockUpgradeLevel);
		}
	}

	public override void Load() {
		jArrayKey = Constants.JSON_KEY_MERCH_ARRAY;
		foreach(Dictionary<string, string> data in Macro.ReadCSVFile("Merchandise")) {

			GameObject merchObj = new GameObject();
			merchObj.transform.parent = gameObject.transform;

			Merchandise merch = merchObj.AddComponent<Merchandise>();
			string merchName = data[Constants.CSV_KEY_ITEM];
			merchObj.name = merch.itemName = merchName;

			merch.title = merch.itemName;
			merch.description = data[Constants.CSV_KEY_DESCRIPTION];
			merch.icon = data[Constants.CSV_KEY_ICON];

			merch.basePurchaseCost = Macro.TryGetDouble(data, Constants.CSV_KEY_RESTOCK_COST);

			merch.baseStock = (int)Macro.TryGetFloat(data, Constants.CSV_KEY_QUANTITY);
			merch.baseUpgradeCost = merch.basePurchaseCost;
			merch.basePrice = Macro.TryGetDouble(data, Constants.CSV_KEY_SALE_PRICE);
			merch.upgradeCostMultiplier = Macro.TryGetFloat(data, Constants.CSV_KEY_UPGRADE_COST_MULTIPLIER);
			merch.upgradeStockIncrease = (int)Macro.TryGetFloat(data, Constants.CSV_KEY_UPGRADE_QUANTITY_INC);


			merch.OnPurchase += delegate(Merchandise theItem) {
				if(highestMerchandise == null || theItem.purchaseCost > highestMerchandise.purchaseCost) {
					highestMerchandise = theItem;
				}
				if(OnMerchPurchased != null) OnMerchPurchased(theItem);
			};

			merch.OnUpgrade += delegate(Merchandise theItem, int times) {
				if(OnMerchUpgraded != null) OnMerchUpgraded(theItem, times);
			};

			merch.OnRestock += delegate(Merchandise theItem) {
				if(OnMerchRestocked != null) OnMerchRestocked(theItem);
			};

			merch.OnAdvertise += delegate(Merchandise theItem) {
				if(OnMerchAdvertised != null) OnMerchAdvertised(theItem);
			};

			merch.OnOutOfStock += delegate(Merchandise theItem) {
				if(OnMerchOutOfStock != null) OnMerchOutOfStock(theItem);
			};

			merch.OnSold += delegate(Merchandise theItem, double sales) {
				totalSalesThisPeriod += sales;
			};

			AddItem(merch);
			merchandiseList.Add(merch);
		}//end loop merch

		LoadPaywalls();

		BonusManager.instance.OnBonusTypeReceived += OnBonusReceived;
		TimeController.instance.OnClaimOfflineTime += OnOfflineEnd;
		BonusManager.instance.OnPassivesChanged += delegate(BonusManager.BonusType type) {
			updatePassiveSalePriceMultipler();
			updatePassiveSaleRateMultipler();
		};
		InvokeRepeating("UpdateMerchSales", 0.01f, 1f);//Cache the treasure from sales periodically

		MerchandiseManager.instance.OnMerchOutOfStock += delegate(Merchandise theMerch) {
			UpdateTotalCPS();
		}; 
		MerchandiseManager.instance.OnMerchPurchased += delegate(Merchandise theMerch) {
			UpdateTotalCPS();
		};
		MerchandiseManager.instance.OnMerchUpgraded += delegate(Merchandise theMerch, int times) {
			UpdateTotalCPS();
		};
		MerchandiseManager.instance.OnMerchRestocked += delegate(Merchandise theMerch) {
			UpdateTotalCPS();
		};
		BonusManager.instance.OnBonusActivate += delegate(Bonus b, float m) {
			UpdateTotalCPS();
		};
		BonusManager.instance.OnBonusDeactivate += delegate(Bonus b, float m) {
			UpdateTotalCPS();
		};
		BonusManager.instance.OnPassivesChanged += delegate(BonusManager.BonusType b) {
			UpdateTotalCPS();
		};
		base.Load();
	}

	void LoadPaywalls() {
		foreach(Dictionary<string, string> data in Macro.ReadCSVFile("MerchandisePaywalls")) {
			string merchName = data[Constants.CSV_KEY_ITEM];

			float level = Macro.TryGetFloat(data, "PAYWALL_LEVEL");
			CurrencyItem currencyItem = CurrencyManager.instance.GetCurrencyItem(data);
			Bonus bonus = BonusManager.instance.GetBonus(data, -1);

			if(level > 0) {//if there is a paywall, then add it to merch
				Merchandise merch = items[merchName];
				MerchandisePaywall paywall = merch.AddPaywall(level, currencyItem, bonus);

				//get the passive bonuses after the lock bonus
				for(int i = 0; i < 10; i++) {
					Bonus passiveBonus = BonusManager.instance.GetBonus(data, i+1);
					if(passiveBonus != null) {
						paywall.passiveBonuses.Add(passiveBonus);
					} else {
						break;
					}
				}
			}
		}
	}

	public bool GainOfflineEarnings(Vector3 worldPosition) {
		if(TimeController.instance.isOnline) {
			double cash = offlineEarnings;
			GameController.instance.ShowUrgentNews(Localization.Get("OFFLINE_EARNING").Replace("{v}", Macro.PriceString(cash, 1)));
			CurrencyManager.instance.GainCurrency(CurrencyManager.CurrencyType.CASH, cash, GameAnimationController.instance.DisplayCoinBlast(cash, worldPosition));
			_offlineEarnings = 0;
			return true;
		}
		return false;
	}

	public string GetPaywallSpriteName(MerchandisePaywall pw) {
		if(pw != null && pw.passiveBonuses.Count > 0) {//use the first passive to determine the sprite
			string bonusName = pw.passiveBonuses[0].type.ToString();
			if(bonusName.Contains("TIP")) return "cmp_tip_multiplier@sprite";
			else if(bonusName.Contains("ROCKIN")) return "cmp_rockin_multiplier@sprite";
			else if(bonusName.Contains("TAP")) return "cmp_tap_multiplier@sprite";
			else if(bonusName.Contains("MERCH_SALE_RATE")) return "cmp_sale_rate@sprite";
			else if(bonusName.Contains("MERCH_SALE_PRICE")) return "cmp_bonus_all_CPS@sprite";
			else if(bonusName.Contains("ALL")) return "cmp_all_earnings@sprite";
		}
		Debug.LogError("PW SPRITE NOT FOUND: "+(pw != null ? pw.name : "null"));
		return null;
	}

	void OnOfflineEnd(float dt) {
		double offlineEarnings = 0;
		float minOfflineTime = GameValueManager.instance.GetValue(GameValueManager.GameValueType.MERCH_OFFLINE_MIN_TIME);//min time before offline earnings
		if(dt > minOfflineTime) {
			updatePassiveSalePriceMultipler(isActive: false);
			float offlineMerchandiseFactor = GameValueManager.instance.GetValue(GameValueManager.GameValueType.MERCH_OFFLINE_FACTOR);
			float merchandiseOfflineBonus = 1f + Singleton<BonusManager>.instance.GetPassiveValue(BonusManager.BonusType.BONUS_OFFLINE_PASSIVE);
			foreach(Merchandise merch in items.Values) {
				offlineEarnings += merch.UpdateSales(dt * offlineMerchandiseFactor * merchandiseOfflineBonus);
			}
			updatePassiveSalePriceMultipler(isActive: true);
		}
		this.offlineEarnings += offlineEarnings;
	}

	void UpdateMerchSales() {
		if(totalSalesThisPeriod > 0) {
			CurrencyManager.instance.GainCurrency(CurrencyManager.CurrencyType.CASH, totalSalesThisPeriod, GameAnimationController.instance.DisplayMerchCoinAnimation(totalSalesThisPeriod));
			totalSalesThisPeriod = 0;
		}
	}

	void OnBonusReceived(BonusManager.BonusType type, float value) {//use ALL the time, do NOT use it upon BonusActivation
		switch(type) {
		case BonusManager.BonusType.BONUS_MERCH_SALE_PRICE:
			spIncreaseMultiplier += value;
			updateSalePriceMultiplier();
			break;
		case BonusManager.BonusType.BONUS_MERCH_SALE_RATE:
			srIncreaseMultiplier += value;
			updateSaleRateMultiplier();
			break;
		case BonusManager.BonusType.BONUS_MERCH_SALE_RATE_REDUCTION:
			srReductionMultiplier += value;
			updateSaleRateMultiplier();
			break;
		case BonusManager.BonusType.BONUS_MERCH_STOCK:
			foreach(Merchandise merch in items.Values) {
				if(merch.isPurchased) {
					int stockAdd = Mathf.RoundToInt(value*merch.stock);
					merch.stock += stockAdd;
					merch.stock = Mathf.Clamp(merch.stock, 0, merch.stockMax);
				}
			}
			break;
		default:
			break;
		}

	}

	void updatePassiveSalePriceMultipler(bool isActive = true) {
		passiveSalePriceMultiplier = 1;
		passiveSalePriceMultiplier += Singleton<BonusManager>.instance.GetPassiveValue(BonusManager.BonusType.BONUS_MERCH_SALE_PRICE_PASSIVE);
		passiveSalePriceMultiplier += Singleton<BonusManager>.instance.GetPassiveValue(BonusManager.BonusType.BONUS_ALL_PASSIVE);

		if(isActive) {
			passiveSalePriceMultiplier += Singleton<BonusManager>.instance.GetPassiveValue(BonusManager.BonusType.BONUS_MERCH_SALE_PRICE_ACTIVE_PASSIVE);
		}
		passiveSalePriceMultiplier = Macro.RoundToDecimalPlaces(Macro.Clamp(passiveSalePriceMultiplier, 1, double.MaxValue), 2);
	}

	void updatePassiveSaleRateMultipler() {
		passiveSaleRateMultiplier = 1;
		passiveSaleRateMultiplier += Singleton<BonusManager>.instance.GetPassiveValue(BonusManager.BonusType.BONUS_MERCH_SALE_RATE_PASSIVE);
		passiveSaleRateMultiplier = Macro.RoundToDecimalPlaces(Macro.Clamp(passiveSaleRateMultiplier, 1, double.MaxValue), 2);
	}

	void updateSalePriceMultiplier() {
		double result = Macro.RoundToDecimalPlaces(spIncreaseMultiplier, 2);
		salePriceMultiplier = Macro.RoundToDecimalPlaces(Macro.Clamp(result <= 0 ? 1 : result, 0, double.MaxValue), 2);
	}

	void updateSaleRateMultiplier() {
		double result1 = Macro.RoundToDecimalPlaces(srIncreaseMultiplier, 2);
		double result2 = Macro.RoundToDecimalPlaces(srReductionMultiplier, 2);
		double result3 = (result1 <= 0 ? 1 : result1) * result2;

		saleRateMultiplier = Macro.RoundToDecimalPlaces(Macro.Clamp(result3, 0, double.MaxValue), 2);
	}

	public double totalCPS { get; private set; }
	void UpdateTotalCPS() {
		double t = 0;
		foreach(Merchandise m in MerchandiseManager.instance.items.Values) {
			t+= m.cpsTrue;
		}
		totalCPS = t;
		if(OnTotalCPSChanged != null) OnTotalCPSChanged(totalCPS);
	}

	public float TimeLeft(bool isOffline) {
		float maxTime = 0;
		foreach(Merchandise m in items.Values) {
			maxTime = Mathf.Max(m.timeLeft, maxTime);
		}
		return maxTime;
	}
	

	//SAVED

	public override void Save() {
		base.Save();
		ESHelper.SaveValue(Constants.JSON_KEY_MERCH_OFFLINE_CASH, _offlineEarnings.ToString());
		ESHelper.SaveValue("STOCK_UPGRADE_LEVEL", stockUpgradeLevel.ToString());
	}

	public override void Restore() {
		base.Restore();
		double tempOfflineEarnings = 0; int tempStockUpgradeLevel = 0;
		double.TryParse(ESHelper.ReadValue(Constants.JSON_KEY_MERCH_OFFLINE_CASH), out tempOfflineEarnings);
		int.TryParse(ESHelper.ReadValue("STOCK_UPGRADE_LEVEL"), out tempStockUpgradeLevel);
		offlineEarnings += tempOfflineEarnings;
		stockUpgradeLevel = tempStockUpgradeLevel;
		UpdateTotalCPS();//the restored merchandise sells before any merchandise or bonus event
	}

	protected override void SaveItem(Merchandise item, ItemSavingWrapper itemWrapper) {
		Dictionary<string, string> items = new Dictionary<string, string> ();
		items[Constants.JSON_KEY_MERCH_CASH_GENERATED] = item.cashGenerated.ToString();
		items[Constants.JSON_KEY_MERCH_CASH_SPENT] = item.cashSpent.ToString();
		items[Constants.JSON_KEY_MERCH_UPGRADE_LEVEL] = item.upgradeLevel.ToString();
		items[Constants.JSON_KEY_MERCH_STOCK] = item.stock.ToString();
		items[Constants.JSON_KEY_MERCH_ADVERTISING_LEVEL] = item.advertisingLevel.ToString();
		itemWrapper.items = items;
	}
	protected override void RestoreItem(Merchandise item, ItemSavingWrapper itemWrapper) {
		Dictionary<string, string> items = itemWrapper.items;
        double tempCashGenerated = 0; double tempCashSpent = 0; int tempUpgradeLevel = 0; int tempStock = 0;
        double.TryParse(items[Constants.JSON_KEY_MERCH_CASH_GENERATED], out tempCashGenerated);
        double.TryParse(items[Constants.JSON_KEY_MERCH_CASH_SPENT], out tempCashSpent);
        int.TryParse(items[Constants.JSON_KEY_MERCH_UPGRADE_LEVEL], out tempUpgradeLevel);
        int.TryParse(items[Constants.JSON_KEY_MERCH_STOCK], out tempStock);
		item.cashGenerated = tempCashGenerated;
		item.cashSpent = tempCashSpent;
		item.upgradeLevel = tempUpgradeLevel;
		item.stock = tempStock;
		string tempAdvertisingLevel;
		if(items.TryGetValue(Constants.JSON_KEY_MERCH_ADVERTISING_LEVEL, out tempAdvertisingLevel)) int.TryParse(tempAdvertisingLevel, out item.advertisingLevel);
		item.UpdateCurrentPaywall();
	}

	public override void Reset() {
		base.Reset();
		ESHelper.SaveValue("STOCK_UPGRADE_LEVEL", stockUpgradeLevel.ToString());
	}
}//end MerchandiseManager
