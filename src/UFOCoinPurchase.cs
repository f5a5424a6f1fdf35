/*
 * Runs in-app coin purchases through Google Play billing and credits bought coins to
 * StatKeeper.availableCoins. Initialize subscribes four IABAndroidManager callbacks and starts
 * billing. Only when billingSupportedEvent reports true are the four coin packs built and
 * canPurchase set, so CoinItem.Purchase does nothing before that. A successful purchase maps the
 * returned product ID back to a pack, adds and saves its coins, hides the store wait screen and
 * shows an alert. Failure and cancel also hide the wait screen. The pack array and the canPurchase
 * flag are static and shared by every instance.
 */
using UnityEngine;

public class UFOCoinPurchase : MonoBehaviour
{
	// AMAZON
	public const string AMAZON_COINS_01 = "probethehumans.coinpack1";
	public const string AMAZON_COINS_02 = "probethehumans.coinpack2";
	public const string AMAZON_COINS_03 = "probethehumans.coinpack3";
	public const string AMAZON_COINS_04 = "probethehumans.coinpack4";
	public static bool canPurchase { get { return _canPurchase; } }
	public static UFOCoinPurchase.CoinItem[] coinItems { get { return _coinItems; } }
	/// <summary>
	/// Call once per instance: each call adds another subscription, and each extra subscription
	/// runs its handler again for the same event. Handlers are attached before IABAndroid.init so
	/// they are in place for the callbacks that follow it.
	/// </summary>
	public void Initialize()
	{
		IABAndroidManager.billingSupportedEvent += OnBillingSupported;
		IABAndroidManager.purchaseSucceededEvent += OnPurchaseSuccessful;
		IABAndroidManager.purchaseFailedEvent += OnPurchaseFailed;
		IABAndroidManager.purchaseCancelledEvent += OnPurchaseCancelled;
		
		IABAndroid.init( GPLAY_KEY );
	}
	
	/// <summary>
	/// The static events hold references to this component; removing the handlers stops callbacks
	/// from reaching a destroyed object.
	/// </summary>
	void OnDestroy()
	{
		IABAndroidManager.billingSupportedEvent -= OnBillingSupported;
		IABAndroidManager.purchaseSucceededEvent -= OnPurchaseSuccessful;
		IABAndroidManager.purchaseFailedEvent -= OnPurchaseFailed;
		IABAndroidManager.purchaseCancelledEvent -= OnPurchaseCancelled;
	}
	
	void OnBillingSupported( bool supported )
	{
		// When billing is unsupported, _coinItems keeps its previous value and canPurchase stays
		// false, so Purchase calls return without effect.
		if ( !supported )
		{
			Debug.Log( "BILLING NOT SUPPORTED" );
			return;
		}
		
		// Each pack's fourth argument, 0 to 3, selects its product ID through
		// CoinItem.productIdentifier. The second argument is display text that must be kept in
		// step with the numeric amount by hand.
		_coinItems = new CoinItem[4];
		_coinItems[0] = new CoinItem(GRLanguage.GetString(GRLang.langID.COINS_STORE_PACK1), "3,000", "Buy", 0, 3000);
		_coinItems[1] = new CoinItem(GRLanguage.GetString(GRLang.langID.COINS_STORE_PACK2), "25,000", "Buy", 1, 25000);
		_coinItems[2] = new CoinItem(GRLanguage.GetString(GRLang.langID.COINS_STORE_PACK3), "80,000", "Buy", 2, 80000);
		_coinItems[3] = new CoinItem(GRLanguage.GetString(GRLang.langID.COINS_STORE_PACK4), "200,000", "Buy", 3, 200000);
		
		// Set only after the array is filled, so a pack is never bought before it exists.
		_canPurchase = true;
	}
	
	void OnPurchaseSuccessful( string productID )
	{
		int coinsAdded = 0;
		// The cases are the GPLAY IDs that productIdentifier sends. For example,
		// "probethehumans.coinpack3b" credits _coinItems[2], which is 80000 coins. An unlisted ID
		// leaves coinsAdded at 0, and the save and completion alert still run.
		switch ( productID )
		{
		case GPLAY_COINS_01:
			coinsAdded = _coinItems[0].coinAmount;
			StatKeeper.availableCoins.Value += _coinItems[0].coinAmount;
			break;
		case GPLAY_COINS_02:
			coinsAdded = _coinItems[1].coinAmount;
			StatKeeper.availableCoins.Value += _coinItems[1].coinAmount;
			break;
		case GPLAY_COINS_03:
			coinsAdded = _coinItems[2].coinAmount;
			StatKeeper.availableCoins.Value += _coinItems[2].coinAmount;
			break;
		case GPLAY_COINS_04:
			coinsAdded = _coinItems[3].coinAmount;
			StatKeeper.availableCoins.Value += _coinItems[3].coinAmount;
			break;
		}
		StatKeeper.availableCoins.Save();
		MainMenuStore.instance.ShowWaitScreen( false );
		// %0 becomes the credited count without separators, for example "25000" for the second
		// pack.
		string bodyMsg = GRLanguage.GetString( GRLang.langID.COIN_PURCHASE_COMPLETE, "%0", coinsAdded.ToString() );
		EtceteraWrapper.ShowAlert( GRLanguage.GetString( GRLang.langID.COIN_PURCHASE_COMPLETE_TITLE ),
			bodyMsg,
			GRLanguage.GetString( GRLang.langID.OK ) );
	}
	
	void OnPurchaseFailed( string error )
	{
		MainMenuStore.instance.ShowWaitScreen( false );
		// The billing error text is shown unchanged as the alert body.
		EtceteraWrapper.ShowAlert( GRLanguage.GetString( GRLang.langID.COIN_PURCHASE_ERROR_TITLE ),
			error,
			GRLanguage.GetString( GRLang.langID.OK ) );
	}
	
	void OnPurchaseCancelled( string error )
	{
		// A cancel only removes the wait screen and shows no alert.
		MainMenuStore.instance.ShowWaitScreen( false );
	}
	
	// IOS (dep)
	public const string IOS_COINS_01 = "probethehumans.coinpack1";
	public const string IOS_COINS_02 = "probethehumans.coinpack2";
	public const string IOS_COINS_03 = "probethehumans.coinpack3";
	public const string IOS_COINS_04 = "probethehumans.coinpack4";
   
	// ANDROID
	public const string GPLAY_KEY = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
   
	/// <summary>
	/// Both productIdentifier and the success switch read these constants, so a change here affects
	/// sending and matching alike. The third pack uses a different ID from the AMAZON and IOS
	/// lists.
	/// </summary>
	public const string GPLAY_COINS_01 = "probethehumans.coinpack1";
	public const string GPLAY_COINS_02 = "probethehumans.coinpack2";
	public const string GPLAY_COINS_03 = "probethehumans.coinpack3b";
	public const string GPLAY_COINS_04 = "probethehumans.coinpack4";
   
	private static bool _canPurchase;
	
	private static CoinItem[] _coinItems = null;
	
	/// <summary>
	/// Holds one pack's display strings plus its index and coin amount, which are stored in
	/// GRHiddenInt and read back through Value.
	/// </summary>
	public class CoinItem
	{
		private string _name;
		private string _description;
		private string _buttonText;
		private GRHiddenInt _productIndex;
		private GRHiddenInt _coinAmount;
		
		public CoinItem(string itemName, string itemDescription, string itemButtonText,
				int index, int itemCoinAmount)
		{
			_name = itemName;
			_description = itemDescription;
			_buttonText = itemButtonText;
			_productIndex = new GRHiddenInt();
			_productIndex.Value = index;
			_coinAmount = new GRHiddenInt();
			_coinAmount.Value = itemCoinAmount;
		}
		
		/// <summary>
		/// Maps the stored index to its Google Play ID; only 0 to 3 have IDs.
		/// </summary>
		public string productIdentifier { get { switch (_productIndex.Value)
			{
			case 0:
				return GPLAY_COINS_01;
			case 1:
				return GPLAY_COINS_02;
			case 2:
				return GPLAY_COINS_03;
			case 3:
				return GPLAY_COINS_04;
			default:
				return "ass";
			}
		} }
		
		public string name { get { return _name; } }
		
		public string description { get { return _description; } }
		
		public string buttonText { get { return _buttonText; } }
		
		public int coinAmount { get { return _coinAmount.Value; } }
		
		/// <summary>
		/// The outcome arrives later through the manager events, not as a return value.
		/// </summary>
		public void Purchase(int amount = 1) {
			if ( !canPurchase ) {
				return;
			}
			IABAndroid.purchaseProduct( productIdentifier );
		}
		
	}
	
}
