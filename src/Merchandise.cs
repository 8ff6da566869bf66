/*
 * Models one piece of merchandise that is bought, sells its stock over time for cash, and can be
 * restocked, upgraded and advertised. Sales come from a counter drained by the sale rate, either
 * every frame in Update or in fixed steps through UpdateSales; each sale takes one unit and adds
 * salePrice to cashGenerated. Upgrades raise upgradeLevel, which lifts the sale price and the
 * stock cap. When the next level reaches a locked paywall, that paywall becomes currentPaywall,
 * and Upgrade() must pay it, unlocking its bonuses and granting one free level. Prices read
 * multipliers and passive bonuses from MerchandiseManager and BonusManager at every access, and
 * the delegates report each change.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Merchandise : Item {

	public delegate void delegateOnOutOfStock( Merchandise merch );
	public delegate void delegateOnPurchase( Merchandise merch );
	public delegate void delegateOnRestock( Merchandise merch );
	/// <summary>
	/// times is the number of levels gained in one call, counting only successful purchases.
	/// </summary>
	public delegate void delegateOnUpgrade( Merchandise merch, int times );
	/// <summary>
	/// sales is the price of the single unit just sold.
	/// </summary>
	public delegate void delegateOnSold( Merchandise merch, double sales );
	public delegate void delegateOnAdvertise( Merchandise merch );

	public delegateOnOutOfStock OnOutOfStock;
	public delegateOnPurchase OnPurchase;
	public delegateOnRestock OnRestock;
	public delegateOnUpgrade OnUpgrade;
	public delegateOnSold OnSold;
	public delegateOnAdvertise OnAdvertise;

	public string title;
	public string description;
	public string icon;
	public double basePurchaseCost;
	public int baseStock;
	public double basePrice;
	public double baseUpgradeCost;
	public double upgradeCostMultiplier;
	public int upgradeStockIncrease;

	/// <summary>
	/// Purchase and restock set this to stockMax rather than adding to it; each sale takes one
	/// unit.
	/// </summary>
	public int stock;
	public int upgradeLevel;
	/// <summary>
	/// In this class the advertising level only feeds advertiseCost.
	/// </summary>
	public int advertisingLevel;
	public double cashGenerated;
	/// <summary>
	/// Paid cash paywalls are included; paywalls paid in other currencies are not.
	/// </summary>
	public double cashSpent;				// total cash user has spent on this purchase
	/// <summary>
	/// Starts at 0, so the first frame with a positive rate sells at once; after each sale it
	/// resets to 1, so sales come about every 1/saleRate seconds.
	/// </summary>
	private double saleCounter;

	/// <summary>
	/// Levels run from 0 up to 299, where isUpgradeMaxed turns true.
	/// </summary>
	private int upgradeMax = 300;
	[SerializeField] public List<MerchandisePaywall> paywalls = new List<MerchandisePaywall>();
	/// <summary>
	/// Lazy caches; only the currentPaywall setter clears them.
	/// </summary>
	private MerchandisePaywall _nextPaywall;
	private MerchandisePaywall _prevPaywall;
	private MerchandisePaywall _currentPaywall;


	#region properties
	public int stockMax
	{	get { return baseStock + upgradeLevel * upgradeStockIncrease + Singleton<MerchandiseManager>.instance.stockUpgradeLevel * (int)Singleton<GameValueManager>.instance.GetValue( GameValueManager.GameValueType.MERCH_STOCK_UPGRADE_VALUE ); } }

	public double saleRate		// sales per second
	{ 	get { return GetSaleRate( paywallSaleRateMultiplier ); } }

	public double salePrice
	{ 	get { return GetSalePrice( upgradeLevel, paywallSalePriceMultiplier ); } }

	public double upgradeCost
	{	get { return GetUpgradeCostForLevel( upgradeLevel ); } }

	public double purchaseCost
	{ get { return Math.Ceiling( basePurchaseCost * ( 1f + Singleton<BonusManager>.instance.GetPassiveValue( BonusManager.BonusType.BONUS_MERCH_DISCOUNT_PASSIVE ) ) ); } }
	
	public double restockCost		// only the first stocking is paid; restocking is free
	{	get { return ( !isPurchased ? purchaseCost : 0 ); } }

	public double advertiseCost		// priced like an upgrade at the advertising level
	{	get { return GetUpgradeCostForLevel( advertisingLevel ); } }

	public bool isOutOfStock
	{	get { return stock <= 0; } }

	public bool isMaxed
	{ get { return isUpgradeMaxed && isPaywallMaxed; } }

	public bool isUpgradeMaxed
	{	get { return upgradeLevel >= ( upgradeMax - 1 ); } }
	public bool isPaywallMaxed
	{	get {
			foreach ( MerchandisePaywall paywall in paywalls ) {
				if ( !paywall.isUnlocked ) { return false; }
			}
			return true;
		}
	}

	public bool isPurchased
	{	get { return cashSpent > 0; } }

	public float timeLeft { get; private set; }		// if sale continues how long until the stock is (theoretically) gone


	public int upgradeLevelsToMax
	{	get { return upgradeMax - 1 - upgradeLevel; } }

	public double cpsTrue
	{	get { return ( !isOutOfStock ? cps : 0 ); } }	// cps based on current out of stock state
	public double cps
	{ 	get { return GetCPS( salePrice, saleRate ); } }	// current cps regardless of out of stock state
	public double cpsNextLevelIncrease
	{	get { return GetCPSNextLevel() - cps; } }

	/// <summary>
	/// Cash paywalls get the passive adjustment and rounding, other currencies use the raw value,
	/// and the result is 0 while no paywall is pending.
	/// </summary>
	public double GetCurrentPaywallCost() {
		if ( currentPaywall != null ) {		// return cost/discount of current paywall
			MerchandisePaywall pw = currentPaywall;
			switch ( pw.currencyItem.type ) {
				case CurrencyManager.CurrencyType.CASH:
					return Math.Ceiling( pw.currencyItem.value * ( 1f + Singleton<BonusManager>.instance.GetPassiveValue( BonusManager.BonusType.BONUS_MERCH_DISCOUNT_PASSIVE ) ) );
				default:
					return pw.currencyItem.value;
			}
		} else {
			return 0;
		}
	}	
	/// Get CPS bases with next upgrade and paywall bonus
	public double GetCPSNextLevel() {
		// Previews the next level as though the pending paywall's bonus were already unlocked.
		// With price 10, that paywall doubling the price, and rate 1, the preview reads floor(20 ×
		// 1).
		double pwsp = paywallSalePriceMultiplier;
		double pwsr = paywallSaleRateMultiplier;
		
		int tLevel = upgradeLevel + 1;
		if ( currentPaywall != null && currentPaywall.bonus != null ) {
			switch ( currentPaywall.bonus.type ) {
			case BonusManager.BonusType.BONUS_MERCH_SALE_PRICE:
				pwsp *= currentPaywall.bonus.value;
				break;
			case BonusManager.BonusType.BONUS_MERCH_SALE_RATE:
				pwsr *= currentPaywall.bonus.value;
				break;
			}
		}

		return GetCPS( GetSalePrice( tLevel, pwsp ), GetSaleRate( pwsr ) );
	}

	public double GetUpgradeCostForLevels( int levels ) {
		// Sums the plain level costs from the current level onward, with no paywall costs
		// included; a count of 0 or less gives 0. With base 10, multiplier 2 and level 0, three
		// levels cost 10 + 20 + 40 = 70.
		double sum_s = 0;
		for ( int i = upgradeLevel; i < upgradeLevel + levels; i++ ) {
			sum_s += GetUpgradeCostForLevel( i );
		}
		return sum_s;
	}

	private double GetUpgradeCostForLevel( int level ) {
		return Math.Ceiling( Math.Ceiling( baseUpgradeCost * Math.Pow( upgradeCostMultiplier, level ) ) * ( 1f + Singleton<BonusManager>.instance.GetPassiveValue( BonusManager.BonusType.BONUS_MERCH_DISCOUNT_PASSIVE ) ) );
	}
	// sale price n+1
	private double GetSalePrice( int level, double pwsp ) {
		// With basePrice 1.5, level 2 and every multiplier at 1, this gives ceil(4.5) = 5; a price
		// paywall of 2 makes it 10.
		return Math.Floor( Math.Ceiling( basePrice * ( level + 1 ) ) * Singleton<MerchandiseManager>.instance.salePriceMultiplier * Singleton<MerchandiseManager>.instance.passiveSalePriceMultiplier * pwsp );
	}
	private double GetSaleRate( double pwsr ) {
		return Singleton<MerchandiseManager>.instance.saleRateMultiplier * Singleton<MerchandiseManager>.instance.passiveSaleRateMultiplier * pwsr;
	}

	private double GetCPS( double price, double rate ) {
		return Math.Floor( price * rate );
	}

	private double paywallSalePriceMultiplier {
		get {
			// The product of every unlocked paywall's sale-price bonus, accumulated as a float;
			// with none unlocked it is 1.
			float multiplier = 1f;
			foreach ( MerchandisePaywall paywall in paywalls ) {
				if ( paywall.isUnlocked && paywall.bonus != null ) { if ( paywall.bonus.type == BonusManager.BonusType.BONUS_MERCH_SALE_PRICE ) { multiplier *= paywall.bonus.value; } }
			}
			return multiplier;
		}
	}
	private double paywallSaleRateMultiplier {
		get {
			float multiplier = 1f;
			foreach ( MerchandisePaywall paywall in paywalls ) {
				if ( paywall.isUnlocked && paywall.bonus != null ) { if ( paywall.bonus.type == BonusManager.BonusType.BONUS_MERCH_SALE_RATE ) { multiplier *= paywall.bonus.value; } }
			}
			return multiplier;
		}
	}

	public MerchandisePaywall nextPaywall {
		get {
			// Returns the first locked paywall in list order. When every paywall is unlocked it
			// stays null and the list is scanned again on each read.
			if ( _nextPaywall == null ) {
				foreach ( MerchandisePaywall paywall in paywalls ) {
					if ( !paywall.isUnlocked ) {
						_nextPaywall = paywall;
						break;
					}
				}
			}
			return _nextPaywall;
		}
	}
	public MerchandisePaywall prevPaywall {
		get {
			// Returns the paywall just before the first locked one. It is null when the first
			// paywall is still locked and also when every paywall is unlocked.
			if ( _prevPaywall == null ) {
				MerchandisePaywall pPaywall = null;
				foreach ( MerchandisePaywall paywall in paywalls ) {
					if ( !paywall.isUnlocked ) {
						_prevPaywall = pPaywall;
						break;
					}
					pPaywall = paywall;
				}
			}
			return _prevPaywall;
		}
	}
	public MerchandisePaywall currentPaywall {
		get {
			return _currentPaywall;
		}
		set {
			_currentPaywall = value;
			// Clearing both caches here is what lets nextPaywall and prevPaywall move on after a
			// paywall is paid.
			_prevPaywall = _nextPaywall = null;
		}
	}
	public float currentPaywallProgress {
		get {
			MerchandisePaywall prevPw = prevPaywall;
			MerchandisePaywall nextPw = nextPaywall;
			if ( nextPw != null ) {
				// The paywall levels are floats, so this divides as a float. With the previous
				// paywall at 10, the next at 20 and level 14, it gives (15 - 10) / 10 = 0.5.
				return ( prevPw != null ? ( upgradeLevel + 1 - prevPw.level ) / ( nextPw.level - prevPw.level ) : ( upgradeLevel + 1 ) / ( nextPw.level ) );
			} else {
				return 1f;
			}
		}
	}
	public int paywallLevel {
		get {
			int level = 0;
			foreach ( MerchandisePaywall paywall in paywalls ) {
				if ( paywall.isUnlocked ) { level++; }
			}
			return level;
		}
	}
	#endregion
	
	public MerchandisePaywall AddPaywall( float level, CurrencyItem cItem, Bonus bonus) {
		// The paywall is added to this same GameObject and appended; every lookup walks the list
		// in this order.
		MerchandisePaywall paywall = gameObject.AddComponent<MerchandisePaywall>();
		paywall.level = level;
		paywall.currencyItem = cItem;
		paywall.bonus = bonus;
		paywalls.Add( paywall );
		return paywall;
	}

	// pay & unlock paywall and apply bonus' to the merch
	bool UpgradePaywall() {
		if ( currentPaywall != null ) {

			double cost = GetCurrentPaywallCost();
			// It returns false without changes when nothing is pending or the spend fails.
			if ( Singleton<CurrencyManager>.instance.SpendCurrency( currentPaywall.currencyItem.type, cost, null ) ) {
				if ( currentPaywall.currencyItem.type == CurrencyManager.CurrencyType.CASH ) { cashSpent += cost; }

				// apply passive bonuses
				foreach ( Bonus bonus in currentPaywall.passiveBonuses ) {
					bonus.Activate( 1f, 1f, false );
				}

				// apply paywall bonus
				currentPaywall.bonus.Unlock();

				// Clearing the paywall resets the caches; the helper then grants one free level
				// and looks for the next paywall.
				currentPaywall = null;
				UpgradeNormalHelper();

				if ( OnUpgrade != null ) { OnUpgrade( this, 1 ); }

				return true;
			}
		}

		return false;
	}

	// called each Update to see how much incremental profit we have accrued
	void Update() {
		// do the "sales"
		if ( !isOutOfStock ) {
			// At most one unit sells per frame. At rate 2 the counter falls by 2 each second, so a
			// sale happens about every half second.
			saleCounter -= saleRate * Time.deltaTime;
			if ( saleCounter < 0 ) {
				saleCounter = 1;
				cashGenerated += salePrice;
				stock--;
				// stock / saleRate divides as a double, giving seconds left at the current rate.
				timeLeft = (float)( stock / saleRate );
				if ( OnSold != null ) { OnSold( this, salePrice ); }

				if ( isOutOfStock && OnOutOfStock != null ) {
					OnOutOfStock( this );
				}
			}
		}
	}

	// called once to determine " sales "
	public double UpdateSales( float dt ) {
		// This returns before timeLeft is updated.
		if ( saleRate <= 0 ) {
			return 0;
		}

		// Time is simulated in 0.02-second slices, the last one shortened, so at most one sale per
		// slice, or 50 per simulated second; OnSold is not raised here.
		float stepSize = 0.02f;
		double profit = 0;

		if ( !isOutOfStock ) {
			while ( dt > 0 ) {
				if ( !isOutOfStock ) {	// to account for going out of stock in midst of this
					if ( dt < stepSize ) { stepSize = dt; }
					dt -= stepSize;

					// do the "sales"
					saleCounter -= saleRate * stepSize;
					if ( saleCounter < 0 ) {
						saleCounter = 1;
						profit += salePrice;
						cashGenerated += salePrice;
						stock--;
					}
				} else {
					// The event fires only when time is left over after the last unit sells;
					// running out on the final slice, or starting empty, raises nothing.
					if ( OnOutOfStock != null ) {
						OnOutOfStock( this );
					}
					break;
				}
			}
		}

		timeLeft = (float)( stock / saleRate );
		return profit;
	}

	// generic upgrade method
	bool UpgradeNormal( int times ) {
		// A times of 0 or less returns true with no change.
		if ( isUpgradeMaxed ) { return false; }		// skip to paywalls

		bool success = true;
		int upgrades = 0;
		for ( int i = 0; i < times && !isUpgradeMaxed; i++ ) {
			// upgradeCost is read before the level rises, so the spend and cashSpent use the same
			// amount.
			if ( Singleton<CurrencyManager>.instance.SpendCurrency( CurrencyManager.CurrencyType.CASH, upgradeCost, null ) ) {
				cashSpent += upgradeCost;
				upgrades++;
				UpgradeNormalHelper();
			} else {
				success = false;
				break;
			}
		}

		// A single event reports every level bought, even when a later spend failed.
		if ( upgrades > 0 && OnUpgrade != null ) { OnUpgrade( this, upgrades ); }

		return success;
	}
	
	void UpgradeNormalHelper() {
		if ( !isUpgradeMaxed ) {
			upgradeLevel += 1;
		}
		if ( currentPaywall == null ) {
			UpdateCurrentPaywall();
		}
	}

	public void UpdateCurrentPaywall() {
		foreach ( MerchandisePaywall paywall in paywalls ) {
			// At level 9, a locked paywall at level 10 matches, since 9 + 1 >= 10. When nothing
			// matches, currentPaywall keeps its value.
			if ( !paywall.isUnlocked && upgradeLevel + 1 >= paywall.level ) {	// find the paywall we are at or past even if haven't paid yet
				currentPaywall = paywall;
				break;
			}
		}
	}

	// upgrade route to take based on current state
	public bool Upgrade( int times ) {
		// The multi-level route always goes through the cash path, even while a paywall is
		// pending.
		return UpgradeNormal( times );
	}
	public bool Upgrade() {
		if ( currentPaywall != null ) {
			return UpgradePaywall();
		} else {
			return UpgradeNormal( 1 );
		}
	}

	// advertise: raise the advertising level of merch already bought
	public bool Advertise() {
		// Merch that was never bought cannot be advertised, and nothing is spent on it.
		if ( isPurchased && Singleton<CurrencyManager>.instance.SpendCurrency( CurrencyManager.CurrencyType.CASH, advertiseCost, null ) ) {
			advertisingLevel++;

			if ( OnAdvertise != null ) { OnAdvertise( this ); }

			return true;
		}
		return false;
	}

	// restock or purchase
	public bool Restock() {
		// The first call costs purchaseCost and raises OnPurchase. Later calls refill for free,
		// always succeed and raise OnRestock.
		if ( !isPurchased ) {
			if ( Singleton<CurrencyManager>.instance.SpendCurrency( CurrencyManager.CurrencyType.CASH, purchaseCost, null ) ) {
				cashSpent += purchaseCost;
				stock = stockMax;

				if ( OnPurchase != null ) { OnPurchase( this ); }

				return true;
			}
		} else {
			stock = stockMax;

			if ( OnRestock != null ) { OnRestock( this ); }

			return true;
		}
		return false;
	}
}
