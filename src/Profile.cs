/*
 * Holds the player's whole game state as static fields: coins, car and level items, shop
 * purchases, options, tutorial progress and analytics counters, along with the short string keys
 * used to store each one. initialize builds the item arrays and resets the fields, and it must run
 * before any other call, because most methods index mItemCar, mItemLevel or the single shop items
 * directly. save writes everything through StorageBase between saveBegin and saveEnd and then
 * records a storage version in PlayerPrefs; load reads the same keys back. A cloud copy is merged
 * by loadBestValues, which keeps the larger or already-set value per field and reports whether
 * anything changed; getBestValuesBetweenLocalAndCloudSaves runs that merge and re-saves.
 */
using System;
using UnityEngine;

/// <summary>
/// Every member is static, so there is one shared profile per process and nothing creates instances
/// of it.
/// </summary>
public class Profile
{
	/// <summary>
	/// Storage keys: save and load must pass the same key for a field, and keys must differ from
	/// one another so values are not overwritten. Changing a key's value makes data stored under
	/// the old value unreachable, and loads then fall back to their defaults.
	/// </summary>
	public const string sID_CarItem_fCustomColorSliderValue1    = "a" ;
	public const string sID_CarItem_fCustomColorSliderValue2    = "b" ;
	public const string sID_CarUpgrade_nUpgrades                = "c" ;
	public const string sID_ShopItem_bLocked                    = "d" ;
	public const string sID_CarItem_mUpgrades                   = "e" ;
	public const string sID_LevelItem_mBest                     = "f" ;
	public const string sID_LevelItem_mBestOld                  = "g" ;
	public const string sID_LevelItem_mBestDiscIndex            = "h" ;
	public const string sID_LevelItem_mRunsPerCarUntilGotCup    = "i" ;
	public const string sID_LevelItem_nCupPerCar                = "j" ;
	public const string sID_LevelItem_nRunsPlayed               = "k" ;
	public const string sID_LevelItem_nIndexChallengeActive     = "l" ;

	/// <summary>
	/// Keys for the profile's own fields; the car and level keys act as prefixes that get the array
	/// index appended when saving and loading.
	/// </summary>
	public const string sID_mItemCar				            = "m" ;
	public const string sID_mItemLevel				            = "n" ;
	public const string sID_mItemDoubleCoins		            = "o" ;
	public const string sID_Achievement_bBlocked                = "p" ;
	public const string sID_Achievement_fAmountCompleted        = "q" ;
	public const string sID_nCoins					            = "r" ;
	public const string sID_nLastValidSelectedIndexLevel	    = "s" ;
	public const string sID_nLastValidSelectedIndexCar		    = "t" ;
	public const string sID_nLastLevelLoaded		            = "u" ;
	public const string sID_fVolumeSound				        = "v" ;
	public const string sID_fVolumeMusic				        = "w" ;
	public const string sID_bTutorialShownPedals 		        = "y" ;
	public const string sID_bTutorialShownUpgrades 		        = "z" ;
	public const string sID_bTutorialShownCup 		            = "aa" ;
	public const string sID_bTutorialShownUnlockCar 	        = "ab" ;
	public const string sID_bTutorialShownUnlockLevel 	        = "ac" ;	
	public const string sID_bMinimap 	                        = "ad" ;
	public const string sID_bLikedFacebook                      = "ae" ;
	
	public const string sID_mItemNoAds				            = "af" ;
	public const string sID_mItemOfferPack			            = "ag" ;
	public const string sID_mTimerValuePack			            = "ah" ;
	
	public const string sID_mTimerValueSale			            = "ai" ;
	public const string sID_mTimerOnPack			            = "aj" ;
	public const string sID_nCurrentSalePackIndex	            = "ak" ;
	public const string sID_nCurrentSalePercentExtra 	        = "al" ;
	
	public const string sID_bRateDontShowAgain		            = "am" ;
	public const string sID_nRateNumberTimesShown	            = "an" ;
	public const string sID_nRateCupsWhenLastShown	            = "ao" ;
	public const string sID_nPackNumberTimesShown               = "ap" ;
	public const string sID_nPackRunsWhenLastShown              = "aq" ;

	public const string sID_nSessions				            = "ar" ;
	public const string sID_bAdsExplainedInProgress	            = "as" ;
	public const string sID_nAdsExplainedShown		            = "at" ;
	public const string sID_nTotalCoinsSpent		            = "au" ;
	public const string sID_fTotalTime				            = "av" ;
	public const string sID_fTotalTimeLastTutorialStep          = "aw" ;
	public const string sID_nTotalCoinsTransactioned            = "ay" ;
	public const string sID_nCoinsPurchasesTiers                = "az" ;

	public const string sID_nTimesDisplayedGarage               = "ba" ;
	public const string sID_nTimesDisplayedLevels               = "bb" ;
	public const string sID_nTimesDisplayedCustomize            = "bc" ;
	public const string sID_nTimesDisplayedResult               = "bd" ;
	public const string sID_nTimesIAPPressedGarage              = "be" ;
	public const string sID_nTimesIAPPressedLevels              = "bf" ;
	public const string sID_nTimesIAPPressedCustomize           = "bg" ;
	public const string sID_nTimesIAPPressedResult              = "bh" ;
	public const string sID_nIAPsMade                           = "bi" ;

	public const string sID_nCoinPackSaleCounter                = "bj" ;

	public const string sID_bUserChoseLogOutOfGoogle            = "bk" ;

	public const string sID_mLanguage				            = "bl" ;



	
    
	// wallet and Coins
	private static int  				nCoins ;
	/// <summary>
	/// Signed change in the balance from the latest addCoins call, measured after the clamp at
	/// zero, so it is negative for spending and can be smaller than the amount requested.
	/// </summary>
	private static int 					nLastCoinTransaction ;
	
    // Car and level item lists  -------------------
	public static CarItem  []			mItemCar ;
	/// <summary>
	/// Both arrays are created in initialize with one entry per car or level, indexed from 0, and
	/// stay null until then.
	/// </summary>
	public static LevelItem[]			mItemLevel ;
	
	// Shop items -------------------
	public  static ShopItem[]			mItemCoinPack = null ;
	/// <summary>
	/// One-off purchases; the profile treats an item as owned when its isLocked returns false, as
	/// isDoubleCoinsOn shows.
	/// </summary>
	public  static ShopItem				mItemDoubleCoins = null ;
	public  static ShopItem				mItemNoAds = null ;
	public  static ShopItem				mItemPack = null ;
	
	private static int 					nLastValidSelectedIndexLevel ;
	private static int 					nLastValidSelectedIndexCar ;
	private static int 					nLastLevelLoaded ;
	/// <summary>
	/// Set to -1 by initialize and changed only through setLastCarLoaded; it is not written by
	/// save, so it starts over on each run.
	/// </summary>
	private static int                  nLastCarLoadedIndex ;
	
	// game options
	public  static float				 fVolumeSound ;
	public  static float				 fVolumeMusic ;
	/// <summary>
	/// Tutorial progress is kept as ints even though the keys are named like bools; the cloud merge
	/// keeps the larger value.
	/// </summary>
	public  static int					 nTutorialShownPedals ;
	public  static int					 nTutorialShownUpgrades ;
	public  static int					 nTutorialShownCup ;
	public  static int					 nTutorialShownUnlockCar ;
	public  static int					 nTutorialShownUnlockLevel ;
	public static bool				 bMinimap ;
	
	public static bool				 bLikedFacebook ;

	// Coin packs
	public  static int					 nCurrentCoinPackSaleIndex ;
	/// <summary>
	/// Percentage added on top of a coin pack's base amount in getCurrencyAmountOnSale; 0 leaves
	/// the amount unchanged.
	/// </summary>
	public  static int					 nCurrentCoinPackSalePercentExtra ;


	// Rating the game
	public static bool 					 bRateDontShowAgain ;
	public static int 					 nRateNumberTimesShown ;
	public static int 					 nRateCupsWhenLastShown ;
	
	// promoting the offerpack
	public static int 					 nPackNumberTimesShown ;
	public static int 					 nPackRunsWhenLastShown ;

	// internal analytics and counters
	private static int					nSessions ;
	
	/// <summary>
	/// Saved and merged like the other flags; during a cloud merge this one is not read, unlike the
	/// other bools.
	/// </summary>
	public static bool				 	bAdsExplainedInProgress = false ;
	public static int				nAdsExplainedShown = 0 ;
	private static int					nTotalCoinsSpent ;
	private static float				fTotalTime ;
	private static float				fTotalTimeLastTutorialStep ;
	/// <summary>
	/// Time.time reading at the last updateTotalTime call; it is not saved, so it is always
	/// relative to the current run.
	/// </summary>
	private static float				fTimeLastUpdateTotalTime ;
	/// <summary>
	/// Sum of absolute coin changes; the cloud merge compares it to decide which copy's coin values
	/// win.
	/// </summary>
	private static int					nTotalCoinsTransactioned ;
	/// <summary>
	/// Sum of (index + 1) over the coin packs bought, as added by incCoinsPurchasesTiers.
	/// </summary>
	private static int					nCoinsPurchasesTiers ;

	public static int					nTimesDisplayedGarage ;
	public static int					nTimesDisplayedLevels ;
	public static int					nTimesDisplayedCustomize ;
	public static int					nTimesDisplayedResult ;
	public static int					nTimesIAPPressedGarage ;
	public static int					nTimesIAPPressedLevels ;
	public static int					nTimesIAPPressedCustomize ;
	public static int					nTimesIAPPressedResult ;
	public static int					nIAPsMade ;

	// counts how many time the lucky saled popup started and was not finished
	public static int nCoinPackSaleCounter ;
	
	public  static bool				     bUserChoseLogOutOfGoogle ;

	/// <summary>
	/// initialize does not reset this field; load replaces it only with a stored value other than
	/// None.
	/// </summary>
	public static Strings.GameLanguage mLanguage = Strings.GameLanguage.None ;

	//------------------------
    public static void initialize()
	{
		
		// wallet
		nCoins = 0 ;
		
		// level items
		mItemLevel = new LevelItem[ DefineConst.NUM_LEVELS ] ;
		// Each level becomes a non-consumable unlockable priced from Prices at the same index, so
		// Prices.mLevels and Prices.mLevelCurrency need at least NUM_LEVELS entries.
		for( int i= 0 ; i < DefineConst.NUM_LEVELS ; i++ )
		{
			LevelItem item = new LevelItem() ;
			
			item.setDebugID( "mItemLevel[" + i + "]" ) ;
			item.setType( ShopItem.Type.UnlockableLevel ) ;
			item.setCurrencyType( Prices.mLevelCurrency[ i ] ) ;
			item.setPriceNumeric( Prices.mLevels[ i ] ) ;
			item.setConsumable( false ) ;
			
			mItemLevel[ i ] = item ;
		}
		
		// car items
		mItemCar = new CarItem[ DefineConst.NUM_CARS ] ;
		// Cars are set up like levels, using the car price tables, which need at least NUM_CARS
		// entries.
		for( int i= 0 ; i < DefineConst.NUM_CARS ; i++ )
		{
			CarItem item = new CarItem() ;
			
			item.setDebugID( "mItemCar[" + i + "]" ) ;
			item.setType( ShopItem.Type.UnlockableCar ) ;
			item.setCurrencyType( Prices.mCarCurrency[ i ] ) ;
			item.setPriceNumeric( Prices.mCars[ i ] ) ;
			item.setConsumable( false ) ;
			// The car's own initialize runs only after its shop settings are applied.
			item.initialize() ;
			
			mItemCar[ i ] = item ;
		}
		
		// other shop items
		mItemDoubleCoins = new ShopItem() ;
		mItemDoubleCoins.setDebugID( "mItemDoubleCoins" ) ;
		mItemDoubleCoins.setType( ShopItem.Type.DoubleCoins ) ;
		mItemDoubleCoins.setCurrencyType( ShopItem.CurrencyType.Money ) ;
		mItemDoubleCoins.setConsumable( false ) ;

		mItemNoAds = new ShopItem() ;
		mItemNoAds.setDebugID( "mItemNoAds" ) ;
		mItemNoAds.setType( ShopItem.Type.NoAds ) ;
		mItemNoAds.setCurrencyType( ShopItem.CurrencyType.Money ) ;
		mItemNoAds.setConsumable( false ) ;
		
		mItemPack = new ShopItem() ;		
		mItemPack.setDebugID( "mItemOfferPack" ) ;
		mItemPack.setType( ShopItem.Type.Pack );
		mItemPack.setCurrencyType( ShopItem.CurrencyType.Money );
		mItemPack.setConsumable( false ) ;

		
		// initialize Coin packs items
		int iCount = Prices.mPackAmounts.Length ;
		mItemCoinPack = new ShopItem[iCount] ;
		for( int i= 0 ; i < iCount ; i++ )
		{
			ShopItem item = new ShopItem() ;
			
			item.setDebugID( "mItemCoinPack[" + i + "]" ) ;
			item.setType( ShopItem.Type.CurrencyPack ) ;
			item.setCurrencyType( ShopItem.CurrencyType.Money ) ;
			item.setPackCurrencyAmount( Prices.mPackAmounts[ i ] ) ;
			item.setConsumable( true ) ;
			
			mItemCoinPack[ i ] = item ;
		}
		
		// last items shown and options
		nLastValidSelectedIndexLevel 		= 0 ;
		nLastValidSelectedIndexCar			= 0 ;
		nLastLevelLoaded 					= 0 ;
		// -1 until a car is loaded into play through setLastCarLoaded.
		nLastCarLoadedIndex					= -1 ;
		
		nTutorialShownPedals				= 0 ;
		nTutorialShownUpgrades				= 0 ;
		nTutorialShownCup					= 0 ;
		nTutorialShownUnlockCar				= 0 ;
		nTutorialShownUnlockLevel			= 0 ;
		
		nRateNumberTimesShown				= 0 ;
		nRateCupsWhenLastShown				= 0 ;
		
		nPackNumberTimesShown				= 0 ;
		nPackRunsWhenLastShown				= 0 ;
		
		nSessions							= 0 ;

		

		nLastCoinTransaction				= 0 ;
		
		bAdsExplainedInProgress 			= false ;
		nAdsExplainedShown		 			=0 ;
		nTotalCoinsSpent		 			= 0 ;
		fTotalTime				 			= 0 ;
		fTotalTimeLastTutorialStep 			= 0 ;
		fTimeLastUpdateTotalTime			= 0 ;
		nTotalCoinsTransactioned			= 0;
		nCoinsPurchasesTiers				= 0 ;
		
		nTimesDisplayedGarage				= 0 ;
		nTimesDisplayedLevels				= 0 ;
		nTimesDisplayedCustomize			= 0 ;
		nTimesDisplayedResult				= 0 ;
		nTimesIAPPressedGarage				= 0 ;
		nTimesIAPPressedLevels				= 0 ;
		nTimesIAPPressedCustomize			= 0 ;
		nTimesIAPPressedResult				= 0 ;
		nIAPsMade							= 0 ;
		
		nCoinPackSaleCounter 				= -1 ;
		
		// profile internal use flags
		bUserChoseLogOutOfGoogle			= false ;
		
		
		
		// game options      
		fVolumeSound 								= 1.0f ;
		// Default options; load uses the current volume and minimap values as its fallbacks, so
		// these defaults apply when a save lacks those keys.
		fVolumeMusic 								= 0.9f ;
		bMinimap									= false ;
		bLikedFacebook								= true ;
		
		bRateDontShowAgain 							= false ;
		
		
		// Coin packs
		nCurrentCoinPackSaleIndex 					= -1 ;
		nCurrentCoinPackSalePercentExtra			= 0 ;
		
	}
	
	//------------------------
	public static CarUpgrade getCarUpgrade( int car_index_ , int upgrade_index_ )
	{
		// An out-of-range car or upgrade index returns null instead of throwing; each car has four
		// upgrades, indexed 0 to 3.
		if( car_index_ < 0 || car_index_ >= DefineConst.NUM_CARS )
			return null ;
		
		if( upgrade_index_ < 0 ||  upgrade_index_ >= 4 )
			return null ;
		
		return mItemCar[ car_index_ ].mUpgrades[ upgrade_index_ ] ;
	}


	//------------------------
	public static int getRunsPlayed()
	{
		// Sums each level's own run count across all levels.
		int i, runs = 0 ;

		for( i = 0 ; i < DefineConst.NUM_LEVELS ; i++ ) {
			runs += mItemLevel[ i ].getRunsPlayed() ;
		}

		return runs ;
	}
	
	//------------------------
	public static int getCoins()
	{
		return( nCoins ) ;
	}
	
	//------------------------
	// adds or subs some coins (one transaction)
	public static void addCoins( int add_ , float animation_duration_ )
	{
		// The previous balance is kept so the animation and the transaction record both use the
		// real change.
		int nCoinsBefore = nCoins ;
		nCoins += add_ ;
		
		// The balance never drops below zero; a deduction larger than the balance is cut short.
		if( nCoins < 0 )
			nCoins = 0 ;
		
		// A duration of zero or less updates the balance without animating it.
		if( animation_duration_ > 0 )
		{
			UIAnimationCoins.animate( nCoinsBefore , nCoins , animation_duration_ ) ;
		}
		
		// count coin transaction
		nLastCoinTransaction = nCoins - nCoinsBefore ;
		
		if( nLastCoinTransaction < 0 ) {
			// it is a purchase
			nTotalCoinsSpent += -nLastCoinTransaction ;
		}
		
		// Gains and spending both count, so +100 followed by -40 adds 140.
		nTotalCoinsTransactioned += Mathf.Abs( nLastCoinTransaction ) ;
		
		KitDebugInfo.d( "Profile.addCoins: add_=" + add_ + ", nCoins=" + nCoins + ", total spent=" + nTotalCoinsSpent + ", total transaction=" + nTotalCoinsTransactioned ) ;
	}
	
	public static int getLastCoinTransaction()
	{
		return( nLastCoinTransaction ) ;
	}
	
	//------------------------
	public static bool hasCup( int level_index_ , int car_index_ )
	{
		// There is no bounds check here; both indices must be valid for mItemLevel and for the
		// level's per-car data.
		return mItemLevel[ level_index_ ].hasCup( car_index_ ) ;
	}
	//------------------------
	public static int getCarUpgrades()
	{
		int i, cars_totalupgrades ;

		cars_totalupgrades = 0 ;

		for( i = 0 ; i < DefineConst.NUM_CARS ; i++ ) {

			// Adds the upgrade levels of all four upgrades for every car.
			cars_totalupgrades += mItemCar[ i ].mUpgrades[ 0 ].getUpgrade() ;
			cars_totalupgrades += mItemCar[ i ].mUpgrades[ 1 ].getUpgrade() ;
			cars_totalupgrades += mItemCar[ i ].mUpgrades[ 2 ].getUpgrade() ;
			cars_totalupgrades += mItemCar[ i ].mUpgrades[ 3 ].getUpgrade() ;
		}

		return cars_totalupgrades ;
	}
	
	//------------------------
	public static int getCupsWon()
	{
		int i, j, cups_won ;

		cups_won = 0 ;

		for( i = 0 ; i < DefineConst.NUM_LEVELS ; i++ ) {

			for( j = 0 ; j < DefineConst.NUM_CARS ; j++ ) {

				// Counts one cup per level and car pair, so the result never exceeds getCupsTotal.
				if( hasCup( i , j ) ) {
					cups_won ++ ;	
				}

			}
		}

		return cups_won ;
	}
	
	//------------------------
	public static int getUnlockedCars()
	{
		int i, cars_unlocked ;

		cars_unlocked = 0 ;

		for( i = 0 ; i < DefineConst.NUM_CARS ; i++ ) {

			// Counts cars whose isLocked is false, owned or unlocked by any means.
			if( !mItemCar[ i ].isLocked() ) {
				cars_unlocked ++ ;
			}

		}

		return cars_unlocked ;
	}
	
	//------------------------
	public static int getUnlockedLevels()
	{
		int i, unlocked ;
		
		unlocked = 0 ;
		
		for( i = 0 ; i < DefineConst.NUM_LEVELS ; i++ ) {
			
			if( !mItemLevel[ i ].isLocked() ) {
				unlocked ++ ;
			}
			
		}
		
		return unlocked ;
	}
	
	//------------------------
	// return the top most unlocked level or -1 if no; unlocked levels
	public static int getHighestUnlockedLevel()
	{
		int i;
		// Scans from the last level down and returns the first unlocked one. For example, if
		// levels 0, 1 and 3 are unlocked, it returns 3 even though level 2 is still locked.
		for( i = DefineConst.NUM_LEVELS-1 ; i >= 0 ; i-- ) {
			if( !mItemLevel[ i ].isLocked() ) {
				return i;
			}
		}
		
		// no unlocked levels
		return -1;
	}

	
	//------------------------
	public static int getCupsTotal()
	{
		// One cup is possible per level and car pair; for example, 10 levels and 5 cars give 50.
		return DefineConst.NUM_LEVELS * DefineConst.NUM_CARS ;
	}


	//------------------------
	//-----
	public static void setLastValidSelectedCar( int index_ )
	{
		// only saved at button play or car menu exit, discart feedback
		nLastValidSelectedIndexCar = index_ ;
	}

	//-----
	public static void setLastValidSelectedLevel( int level_ )
	{
		// only saved at button play or car menu exit, discart feedback
		nLastValidSelectedIndexLevel = level_ ;
	}

	//-----
	public static int getLastValidSelectedCar()
	{
		return( nLastValidSelectedIndexCar ) ;
	}
	
	//-----
	public static int getLastValidSelectedLevel()
	{
		return( nLastValidSelectedIndexLevel ) ;
	}




	//-----
	public static void setLastLevelLoaded( int level_ )
	{
		nLastLevelLoaded = level_ ;
	}
	
	//-----
	public static int getLastLevelLoaded()
	{
		return( nLastLevelLoaded ) ;
	}



	//------------------------
	//-----
	public static void setLastCarLoaded( int index_ )
	{
		// current car loaded in game
		nLastCarLoadedIndex = index_ ;
	}
	//-----
	public static int getLastCarLoaded()
	{
		return( nLastCarLoadedIndex ) ;
	}



	/// <summary>
	/// Linear search comparing entries with ==. It returns -1 for a null list or an item not in the
	/// list, which callers use to tell coin packs apart from other items.
	/// </summary>
	public static int getIndexByShopitem( ShopItem[] list_ , ShopItem item_ )
	{
		if( list_ == null )
			return -1 ;

		int i , iMax = list_.Length ;
		for( i = 0 ; i < iMax ; i++ ) {
			if( list_[ i ] == item_ )
				return i ;
		}

		return -1 ;
	}



	//------------------------
	private static void setDiskStorageVersion( int version_ )
	{
		// Written directly to PlayerPrefs, outside StorageBase's saveBegin and saveEnd block.
		PlayerPrefs.SetInt( "dsv" , version_ ) ;
	}



	//------------------------
	public static int getDiskStorageVersion()
	{
		// Returns -1 when no version has ever been written, as on a first launch.
		return PlayerPrefs.GetInt( "dsv" , -1 ) ;
	}



	//------------------------
	public static void setCarCustomColorRatio( int car_index_ , int color_index_ , float ratio_ )
	{
		// Neither index is bounds-checked; the color index must fit the car's fCustomColorRatio
		// array.
		mItemCar[ car_index_ ].fCustomColorRatio[ color_index_ ] = ratio_ ;
	}
	
	public static float getCarCustomColorSliderRatio( int car_index_ , int color_index_ )
	{
		return mItemCar[ car_index_ ].fCustomColorRatio[ color_index_ ] ;
	}



	//------------------------
	public static bool isLoadedCarLocked()
	{
		// Uses whatever index setLastCarLoaded stored last, so that must have been set to a valid
		// car before this call.
		return mItemCar[ getLastCarLoaded() ].isLocked() ;
	}

	//------------------------
	public static int getUpgradesMadeByUser( int car_index_ )
	{
		int upg = 0 ; // upgrades made by the user
		
		// The order of the four terms does not matter; the sum matches this car's share of
		// getCarUpgrades.
		upg += mItemCar[ car_index_ ].mUpgrades[ 2 ].getUpgrade() ;
		upg += mItemCar[ car_index_ ].mUpgrades[ 1 ].getUpgrade() ;
		upg += mItemCar[ car_index_ ].mUpgrades[ 0 ].getUpgrade() ;
		upg += mItemCar[ car_index_ ].mUpgrades[ 3 ].getUpgrade() ;
		
		return upg ;
	}

	//------------------------
	public static bool isDoubleCoinsOn()
	{
		// Double coins is active once its purchase item is no longer locked.
		return !mItemDoubleCoins.isLocked() ;
	}

	//------------------------
	public static bool canDisplayStaticAds()
	{
		// check the user didn't block ads
		return mItemNoAds.isLocked() ;
	}

	//------------------------
	public static int getCupsRemainingToUnlock( bool car_or_level_ , int index_ , int cups_won_ )
	{
		// Example: 5 cups required and 2 won gives 3; 7 won gives 0 rather than -2.
		int nCupsRequired = getCupsRequiredToUnlock( car_or_level_, index_ );

		int nCupsRemaining = nCupsRequired - cups_won_ ;
		if( nCupsRemaining < 0 )
			nCupsRemaining = 0 ;

		return nCupsRemaining;
	}

	//------------------------
	public static int getCupsRequiredToUnlock( bool car_or_level_ , int index_ )
	{
		// true selects a car and false a level; the thresholds come from DefinesRemote rather than
		// from Prices.
		return( car_or_level_ == true ? DefinesRemote.getRequiredCupsCar( index_ ) : DefinesRemote.getRequiredCupsLevel( index_ ) );
	}

	//------------------------
	public static int getUnlockPrice( bool car_or_level_ , int index_ )
	{
		// Same flag convention as getCupsRequiredToUnlock, reading the same tables initialize used
		// for item prices.
		return( car_or_level_ == true ? Prices.mCars[ index_ ] : Prices.mLevels[ index_ ] );
	}

	//------------------------
	public static bool isLocked( bool car_or_level_ , int index_ )
	{
		// Same flag convention; the index must be valid for the chosen array.
		return( car_or_level_ == true ? mItemCar[ index_ ].isLocked() : mItemLevel[ index_ ].isLocked() );
	}



	//------------------------
	public static bool isPackValid()
	{
		// The debug flag turns the offer off regardless of purchases.
		if( DebugInfo.bSuperPackInvalid == true )
			return false ; 

		// The pack is offered only while none of double coins, no ads or the pack itself has been
		// unlocked; owning any one of them makes it invalid.
		if( !mItemDoubleCoins.isLocked() )
			return false ;
		
		if( !mItemNoAds.isLocked() )
			return false ;
		
		if( !mItemPack.isLocked() )
			return false ;
		
		return true ;
	}



	//---------
	public static int getCurrencyAmountOnSale( ShopItem item_ )
	{
		// Only items in mItemCoinPack get a sale amount, and any other item yields 0; the found
		// index also picks the rounding step from Prices.mPackAmountsSaleRound.
		int index = getIndexByShopitem( mItemCoinPack , item_ ) ;
		if( index == -1 )
			return 0 ;

		// Example: a pack of 1000 with 25 percent extra gives 1000 * 125 / 100 = 1250 before
		// rounding, and the int cast drops any fraction.
		int pack_amount = item_.getCurrencyAmount() ;

		// apply the sale percentage
		int return_amount = ( int )( ( ( float )pack_amount * ( 100.0f + ( float )nCurrentCoinPackSalePercentExtra ) ) / 100.0f );

		// round to the pack's sale rounding step
		return_amount = KitUtil.roundModulo( return_amount , Prices.mPackAmountsSaleRound[ index ] ) ;

		return( return_amount ) ;
	}






	//------------------------
	public static void incSessions( )
	{
		// Counters like this one change only in memory and are stored at the next save.
		nSessions ++ ;
	}
	public static int getSessions( )
	{
		return( nSessions ) ;
	}

	//------------------------
	public static void incAdsExplainedShown( )
	{
		nAdsExplainedShown ++ ;
	}
	//------------------------
	public static int getAdsExplainedShown( )
	{
		return( nAdsExplainedShown ) ;
	}
	


	//--------------------------
	// return number of got cup for a level and vehicle + the success
	public static int getAttemptsGetCup( int level_index_ , int car_index_ )
	{
		// Runs made before the cup was won, plus one for the winning run itself; for example, 3
		// runs before a cup gives 4, while without a cup it stays 3.
		int tries = mItemLevel[ level_index_ ].getRunsPerCarUntilGotCup( car_index_ ) ;
		
		if( hasCup( level_index_ , car_index_ ) )
			tries++ ;
		
		return( tries ) ;
	}



	public static int getTotalCoinsSpent()
	{
		return nTotalCoinsSpent ;
	}



	//---------
	// called when profile is needed to be valid for values
	private static void updateTotalTime()
	{
		// Adds the time since the previous update. Time.time counts from app start, so the first
		// call in a run adds all time since launch. Example: an update at 30 s followed by one at
		// 50 s adds 20.
		fTotalTime += Time.time - fTimeLastUpdateTotalTime ;
		fTimeLastUpdateTotalTime = Time.time ;
	}
	//---------
	public static float getTotalTime()
	{
		return fTotalTime ;
	}


	// called when a tutorial step has been completed
	public static void tutorialStepCompleted( PluginFuse.TutorialStep step_ , bool save_ = true )
	{
		// Brings the total up to date before the step's duration is measured.
		updateTotalTime();
		
		// Reports the play time since the previous step and then moves the marker; a total of 300
		// after a marker at 240 reports 60.
		PluginFuse.event_Tutorial( step_ , fTotalTime - fTotalTimeLastTutorialStep );
		fTotalTimeLastTutorialStep = fTotalTime;

		// With save_ set to false, the new marker and total exist only in memory until the next
		// save.
		if( save_ ) {
			save() ;
		}
	}
	


	//---------------------
	public static void incCoinsPurchasesTiers( ShopItem item_ )
	{
		// Only coin packs count. Each purchase adds its index plus one, so buying the third pack
		// (index 2) adds 3.
		int index = getIndexByShopitem( mItemCoinPack , item_ ) ;

		if( index != -1 )
			nCoinsPurchasesTiers += ( index + 1 ) ;	// nCoinsPurchasesTiers is analytic 
	}
	//---------------------
	public static int getCoinsPurchasesTiers( )
	{
		return nCoinsPurchasesTiers ;
	}





	//------------------------
	//------------------------
	public static void save()
	{
		KitDebugInfo.d( "Profile.save" ) ;

		// Updated first so the saved total includes the time since the last update.
		updateTotalTime() ;
		
		// --------------
		StorageBase.saveBegin() ;
		
		int i ;
		
		// Each car and level saves under its prefix with the index appended, for example car 2
		// under sID_mItemCar + 2; loadActual and loadActualBestValues build the same keys.
		for( i = 0 ; i < DefineConst.NUM_CARS ; i++ ) {
			mItemCar[ i ].save( sID_mItemCar + i ) ;
		}

		for( i = 0 ; i < DefineConst.NUM_LEVELS ; i++ ) {
			mItemLevel[ i ].save( sID_mItemLevel + i ) ;
		}
		
        mItemDoubleCoins.save( sID_mItemDoubleCoins ) ;
		mItemNoAds.save( sID_mItemNoAds ) ;
		mItemPack.save( sID_mItemOfferPack ) ;

		// The coin balance, spent total and transaction total are saved together because the cloud
		// merge replaces them as a group.
		StorageBase.saveInt( sID_nCoins					, nCoins );
		StorageBase.saveInt( sID_nTotalCoinsSpent		, nTotalCoinsSpent );
		StorageBase.saveInt( sID_nTotalCoinsTransactioned	, nTotalCoinsTransactioned );

		StorageBase.saveInt( sID_nLastValidSelectedIndexLevel	, nLastValidSelectedIndexLevel );
		StorageBase.saveInt( sID_nLastValidSelectedIndexCar		, nLastValidSelectedIndexCar );
		StorageBase.saveInt( sID_nLastLevelLoaded				, nLastLevelLoaded );


		StorageBase.saveFloat( sID_fVolumeSound	, fVolumeSound );
		StorageBase.saveFloat( sID_fVolumeMusic	, fVolumeMusic );

		StorageBase.saveBool( sID_bMinimap , bMinimap ) ;
		
		StorageBase.saveInt( sID_bTutorialShownPedals	, nTutorialShownPedals );
		StorageBase.saveInt( sID_bTutorialShownUpgrades	, nTutorialShownUpgrades );
		StorageBase.saveInt( sID_bTutorialShownCup		, nTutorialShownCup );
		StorageBase.saveInt( sID_bTutorialShownUnlockCar, nTutorialShownUnlockCar );
		StorageBase.saveInt( sID_bTutorialShownUnlockLevel	, nTutorialShownUnlockLevel );
		
		StorageBase.saveBool( sID_bLikedFacebook, bLikedFacebook ) ;
		
		StorageBase.saveInt( sID_nCurrentSalePackIndex			, nCurrentCoinPackSaleIndex );
		StorageBase.saveInt( sID_nCurrentSalePercentExtra		, nCurrentCoinPackSalePercentExtra );

		StorageBase.saveBool( sID_bRateDontShowAgain	, bRateDontShowAgain );
		StorageBase.saveInt( sID_nRateNumberTimesShown	, nRateNumberTimesShown );
		StorageBase.saveInt( sID_nRateCupsWhenLastShown	, nRateCupsWhenLastShown );
		StorageBase.saveInt( sID_nPackNumberTimesShown	, nPackNumberTimesShown );
		StorageBase.saveInt( sID_nPackRunsWhenLastShown	, nPackRunsWhenLastShown );

		StorageBase.saveInt( sID_nSessions	, nSessions );

		StorageBase.saveBool( sID_bAdsExplainedInProgress	, bAdsExplainedInProgress );
		StorageBase.saveInt( sID_nAdsExplainedShown	, nAdsExplainedShown );
		
		StorageBase.saveFloat( sID_fTotalTime				, fTotalTime );
		StorageBase.saveFloat( sID_fTotalTimeLastTutorialStep		, fTotalTimeLastTutorialStep );

		StorageBase.saveInt( sID_nCoinsPurchasesTiers	, nCoinsPurchasesTiers );
		
		StorageBase.saveInt( sID_nTimesDisplayedGarage		, nTimesDisplayedGarage );
		StorageBase.saveInt( sID_nTimesDisplayedLevels		, nTimesDisplayedLevels );
		StorageBase.saveInt( sID_nTimesDisplayedCustomize	, nTimesDisplayedCustomize );
		StorageBase.saveInt( sID_nTimesDisplayedResult		, nTimesDisplayedResult );
		StorageBase.saveInt( sID_nTimesIAPPressedGarage		, nTimesIAPPressedGarage );
		StorageBase.saveInt( sID_nTimesIAPPressedLevels		, nTimesIAPPressedLevels );
		StorageBase.saveInt( sID_nTimesIAPPressedCustomize	, nTimesIAPPressedCustomize );
		StorageBase.saveInt( sID_nTimesIAPPressedResult		, nTimesIAPPressedResult );
		StorageBase.saveInt( sID_nIAPsMade					, nIAPsMade );

		StorageBase.saveInt( sID_nCoinPackSaleCounter		, nCoinPackSaleCounter );

		StorageBase.saveBool( sID_bUserChoseLogOutOfGoogle	, bUserChoseLogOutOfGoogle );

		// The language is stored as its enum's int value and cast back when loading.
		StorageBase.saveInt( sID_mLanguage , ( int )mLanguage ) ;

		
		// timers
		Timers.save();


		// save achievements
		AchievementsManager.save() ;

		
		// --------------
		StorageBase.saveEnd();


		// The storage version is written after the storage block ends, through PlayerPrefs rather
		// than StorageBase.
		setDiskStorageVersion( Defines.nCurrentStorageVersion ) ;
	}
	
	//------------------------
	public static void load()
	{
		KitDebugInfo.d( "Profile.load" ) ;
		
		// loadBegin must come before any StorageBase load call and loadEnd after, and loadActual
		// relies on this bracket; this overload reads the default stored data.
		StorageBase.loadBegin();
		loadActual() ;
		StorageBase.loadEnd();
	}

	public static void load( string save_data_ )
	{
		// Null or empty data returns early and leaves the profile unchanged.
		if( string.IsNullOrEmpty( save_data_ ) == true )
			return ;
		
		KitDebugInfo.d( "Profile.load: from save_data" ) ;

		// The same key reads as the plain load, but taken from the given string.
		StorageBase.loadBegin( save_data_ ) ;
		loadActual() ;
		StorageBase.loadEnd() ;
	}



	//------------------------
	public static bool loadBestValues( string save_data_ )
	{
		// Returns whether any local value was replaced; null or empty data returns false without
		// touching the profile.
		if( string.IsNullOrEmpty( save_data_ ) == true )
			return false ;
		
		KitDebugInfo.d( "Profile.loadBestValues" ) ;

		StorageBase.loadBegin( save_data_ ) ;
		bool changed = loadActualBestValues() ;
		StorageBase.loadEnd() ;

		return changed ;
	}
	
	
	
	//------------------------
	private static void loadActual()
	{
		int i ;
		
		// Items load first, with the same key scheme that save uses.
		for( i = 0 ; i < DefineConst.NUM_CARS ; i++) {
			mItemCar[ i ].load( sID_mItemCar + i ) ;
		}

		for( i = 0 ; i < DefineConst.NUM_LEVELS ; i++) {
			mItemLevel[ i ].load( sID_mItemLevel + i ) ;
		}
		
        mItemDoubleCoins.load( sID_mItemDoubleCoins ) ;
		mItemNoAds.load( sID_mItemNoAds ) ;
		mItemPack.load( sID_mItemOfferPack ) ;
		
		// A missing key falls back to the default given, 0 for most counters, which overwrites the
		// values set by initialize.
		nCoins = StorageBase.loadInt( sID_nCoins					, 0 );
		nTotalCoinsSpent = StorageBase.loadInt( sID_nTotalCoinsSpent	, 0 );
		nTotalCoinsTransactioned = StorageBase.loadInt( sID_nTotalCoinsTransactioned	, 0 );

		nLastValidSelectedIndexLevel = StorageBase.loadInt( sID_nLastValidSelectedIndexLevel , 0 );
		nLastValidSelectedIndexCar = StorageBase.loadInt( sID_nLastValidSelectedIndexCar , 0 );
		nLastLevelLoaded = StorageBase.loadInt( sID_nLastLevelLoaded , 0 );
		
		// Volumes and minimap fall back to their current values, so the defaults from initialize
		// survive a save that lacks these keys.
		fVolumeSound = StorageBase.loadFloat( sID_fVolumeSound , fVolumeSound );
		fVolumeMusic = StorageBase.loadFloat( sID_fVolumeMusic , fVolumeMusic );

		bMinimap = StorageBase.loadBool( sID_bMinimap , bMinimap );

		nTutorialShownPedals = StorageBase.loadInt( sID_bTutorialShownPedals , 0 );
		nTutorialShownUpgrades = StorageBase.loadInt( sID_bTutorialShownUpgrades , 0 );
		nTutorialShownCup = StorageBase.loadInt( sID_bTutorialShownCup , 0 );
		nTutorialShownUnlockCar = StorageBase.loadInt( sID_bTutorialShownUnlockCar , 0 );
		nTutorialShownUnlockLevel = StorageBase.loadInt( sID_bTutorialShownUnlockLevel , 0 );
		
		bLikedFacebook = StorageBase.loadBool( sID_bLikedFacebook, false ) ;
		
		nCurrentCoinPackSaleIndex = StorageBase.loadInt( sID_nCurrentSalePackIndex , 0 );
		nCurrentCoinPackSalePercentExtra = StorageBase.loadInt( sID_nCurrentSalePercentExtra , 0 );

		bRateDontShowAgain = StorageBase.loadBool( sID_bRateDontShowAgain , false );
		nRateNumberTimesShown = StorageBase.loadInt( sID_nRateNumberTimesShown , 0 );
		nRateCupsWhenLastShown = StorageBase.loadInt( sID_nRateCupsWhenLastShown , 0 );

		nPackNumberTimesShown = StorageBase.loadInt( sID_nPackNumberTimesShown , 0 );
		nPackRunsWhenLastShown = StorageBase.loadInt( sID_nPackRunsWhenLastShown , 0 );

		nSessions = StorageBase.loadInt( sID_nSessions , 0 );

		bAdsExplainedInProgress = StorageBase.loadBool( sID_bAdsExplainedInProgress , false );
		nAdsExplainedShown = StorageBase.loadInt( sID_nAdsExplainedShown , 0 );
		fTotalTime = StorageBase.loadFloat( sID_fTotalTime , 0 );
		fTotalTimeLastTutorialStep = StorageBase.loadFloat( sID_fTotalTimeLastTutorialStep , 0 );
		
		nCoinsPurchasesTiers = StorageBase.loadInt( sID_nCoinsPurchasesTiers , 0 );

		nTimesDisplayedGarage = StorageBase.loadInt( sID_nTimesDisplayedGarage , 0 );
		nTimesDisplayedLevels = StorageBase.loadInt( sID_nTimesDisplayedLevels , 0 );
		nTimesDisplayedCustomize = StorageBase.loadInt( sID_nTimesDisplayedCustomize , 0 );
		nTimesDisplayedResult = StorageBase.loadInt( sID_nTimesDisplayedResult , 0 );
		nTimesIAPPressedGarage = StorageBase.loadInt( sID_nTimesIAPPressedGarage , 0 );
		nTimesIAPPressedLevels = StorageBase.loadInt( sID_nTimesIAPPressedLevels , 0 );
		nTimesIAPPressedCustomize = StorageBase.loadInt( sID_nTimesIAPPressedCustomize , 0 );
		nTimesIAPPressedResult = StorageBase.loadInt( sID_nTimesIAPPressedResult , 0 );
		nIAPsMade = StorageBase.loadInt( sID_nIAPsMade , 0 );

		nCoinPackSaleCounter = StorageBase.loadInt( sID_nCoinPackSaleCounter , 0 );

		bUserChoseLogOutOfGoogle = StorageBase.loadBool( sID_bUserChoseLogOutOfGoogle, false ) ;
		

		
		// The stored int is cast back to the language enum; a value equal to None leaves mLanguage
		// as it was.
		Strings.GameLanguage loaded_lang = ( Strings.GameLanguage )StorageBase.loadInt( sID_mLanguage , -1 ) ;
		KitDebugInfo.d( "Profile.loadActual: loaded lang: " + loaded_lang + ", mLanguage=" + mLanguage ) ;
		if( loaded_lang != Strings.GameLanguage.None )
		{
			// if it has been retrieved actually from save
			mLanguage = loaded_lang ;
		}
		


		// timers
		Timers.load();


		
		// achievements
		AchievementsManager.load() ;
	}
	//------------------------
	private static bool loadActualBestValues()
	{
		// changed turns true as soon as any step replaces a local value and never goes back to
		// false.
		bool changed = false ;
		bool lChanged ;
		
		
		int i ;
		
		for( i = 0 ; i < DefineConst.NUM_CARS ; i++) {
			// Each item merges its own values against the cloud data under the same key and
			// reports whether it changed.
			lChanged = mItemCar[ i ].loadBestValues( sID_mItemCar + i ) ;
			changed = ( changed || lChanged );
		}

		for( i = 0 ; i < DefineConst.NUM_LEVELS ; i++) {
			lChanged = mItemLevel[ i ].loadBestValues( sID_mItemLevel + i ) ;
			changed = ( changed || lChanged );
		}
		
        lChanged = mItemDoubleCoins.loadBestValues( sID_mItemDoubleCoins ) ;
		changed = ( changed || lChanged );
		lChanged = mItemNoAds.loadBestValues( sID_mItemNoAds ) ;
		changed = ( changed || lChanged );
		lChanged = mItemPack.loadBestValues( sID_mItemOfferPack ) ;
		changed = ( changed || lChanged );





		// coins are a little bit special
		int nTotalCoinsTransactioned_cloud = StorageBase.loadInt( sID_nTotalCoinsTransactioned	, 0 );
		// Example: local transactioned 500 and cloud 800 takes all of the cloud's coin values;
		// equal totals keep the local values.
		if( nTotalCoinsTransactioned < nTotalCoinsTransactioned_cloud ) {

			// cloud wins, all coins values are exchanged
			nCoins = StorageBase.loadInt( sID_nCoins					, 0 );
			nTotalCoinsSpent = StorageBase.loadInt( sID_nTotalCoinsSpent	, 0 );
			nTotalCoinsTransactioned = nTotalCoinsTransactioned_cloud;
			nCoinsPurchasesTiers = StorageBase.loadInt( sID_nCoinsPurchasesTiers			, 0 );
			changed = true ;

			KitDebugInfo.d3( "Profile.loadActualBestValues: COINS CHANGED FROM CLOUD" ) ;
		}
		else {
			// local wins, just keep its values
			KitDebugInfo.d3( "Profile.loadActualBestValues: COINS KEPT TO LOCAL" ) ;
		}
		
		// Counters keep the larger of the local and cloud values, so a count recorded on either
		// copy is never lowered by the merge.
		int nCloud = StorageBase.loadInt( sID_bTutorialShownPedals , 0 );
		if( nTutorialShownPedals < nCloud ) {
			nTutorialShownPedals = nCloud ;
			changed = true ;
		}
		nCloud = StorageBase.loadInt( sID_bTutorialShownUpgrades , 0 );
		if( nTutorialShownUpgrades < nCloud ){
			nTutorialShownUpgrades = nCloud ;
			changed = true ;
		}
		nCloud = StorageBase.loadInt( sID_bTutorialShownCup , 0 ) ;
		if( nTutorialShownCup < nCloud ){
			nTutorialShownCup = nCloud ;
			changed = true ;
		}
        nCloud = StorageBase.loadInt( sID_bTutorialShownUnlockCar , 0 );
		if( nTutorialShownUnlockCar < nCloud ){
			nTutorialShownUnlockCar = nCloud ;
			changed = true ;
		}
		nCloud = StorageBase.loadInt( sID_bTutorialShownUnlockLevel , 0 );
		if( nTutorialShownUnlockLevel < nCloud ){
			nTutorialShownUnlockLevel = nCloud ;
			changed = true ;
		}
		// Flags can only go from false to true: if the local flag is already set, the cloud value
		// is not read.
		bool bBefore = bLikedFacebook;
		if( !bLikedFacebook )
		{
			bLikedFacebook = StorageBase.loadBool( sID_bLikedFacebook, false ) ;
		}
		if( bBefore != bLikedFacebook ){
			changed = true ;
		}


		bBefore = bRateDontShowAgain;
		if( !bRateDontShowAgain )
		{
			bRateDontShowAgain = StorageBase.loadBool( sID_bRateDontShowAgain , false );
		}
		if( bBefore != bRateDontShowAgain ){
			changed = true ;
		}
		nCloud = StorageBase.loadInt( sID_nRateNumberTimesShown , 0 );
		if( nRateNumberTimesShown < nCloud ){
			nRateNumberTimesShown = nCloud ;
			changed = true ;
		}
		nCloud = StorageBase.loadInt( sID_nRateCupsWhenLastShown , 0 );
		if( nRateCupsWhenLastShown < nCloud ){
			nRateCupsWhenLastShown = nCloud ;
			changed = true ;
		}

		nCloud = StorageBase.loadInt( sID_nPackNumberTimesShown , 0 );
		if( nPackNumberTimesShown < nCloud ){
			nPackNumberTimesShown = nCloud ;
			changed = true ;
		}
		nCloud = StorageBase.loadInt( sID_nPackRunsWhenLastShown , 0 );
		if( nPackRunsWhenLastShown < nCloud ){
			nPackRunsWhenLastShown = nCloud ;
			changed = true ;
		}

		nCloud = StorageBase.loadInt( sID_nSessions , 0 );
		if( nSessions < nCloud ){
			nSessions = nCloud ;
			changed = true ;
		}
		nCloud = StorageBase.loadInt( sID_nAdsExplainedShown , 0 );
		if( nAdsExplainedShown < nCloud ){
			nAdsExplainedShown = nCloud ;
			changed = true ;
		}
		// The float totals follow the same larger-wins rule as the int counters.
		float fCloud = StorageBase.loadFloat( sID_fTotalTime , 0 );
		if( fTotalTime < fCloud ){
			fTotalTime = fCloud ;
			changed = true ;
		}
		fCloud = StorageBase.loadFloat( sID_fTotalTimeLastTutorialStep , 0 );
		if( fTotalTimeLastTutorialStep < fCloud ){
			fTotalTimeLastTutorialStep = fCloud ;
			changed = true ;
		}

		nCloud = StorageBase.loadInt( sID_nTimesDisplayedGarage , 0 );
		if( nTimesDisplayedGarage < nCloud ){
			nTimesDisplayedGarage = nCloud ;
			changed = true ;
		}
		nCloud = StorageBase.loadInt( sID_nTimesDisplayedLevels , 0 );
		if( nTimesDisplayedLevels < nCloud ){
			nTimesDisplayedLevels = nCloud ;
			changed = true ;
		}
		nCloud = StorageBase.loadInt( sID_nTimesDisplayedCustomize , 0 );
		if( nTimesDisplayedCustomize < nCloud ){
			nTimesDisplayedCustomize = nCloud ;
			changed = true ;
		}
		nCloud = StorageBase.loadInt( sID_nTimesDisplayedResult , 0 );
		if( nTimesDisplayedResult < nCloud ){
			nTimesDisplayedResult = nCloud ;
			changed = true ;
		}
		nCloud = StorageBase.loadInt( sID_nTimesIAPPressedGarage , 0 );
		if( nTimesIAPPressedGarage < nCloud ){
			nTimesIAPPressedGarage = nCloud ;
			changed = true ;
		}
		nCloud = StorageBase.loadInt( sID_nTimesIAPPressedLevels , 0 );
		if( nTimesIAPPressedLevels < nCloud ){
			nTimesIAPPressedLevels = nCloud ;
			changed = true ;
		}
		nCloud = StorageBase.loadInt( sID_nTimesIAPPressedCustomize , 0 );
		if( nTimesIAPPressedCustomize < nCloud ){
			nTimesIAPPressedCustomize = nCloud ;
			changed = true ;
		}
		nCloud = StorageBase.loadInt( sID_nTimesIAPPressedResult , 0 );
		if( nTimesIAPPressedResult < nCloud ){
			nTimesIAPPressedResult = nCloud ;
			changed = true ;
		}
		nCloud = StorageBase.loadInt( sID_nIAPsMade , 0 );
		if( nIAPsMade < nCloud ){
			nIAPsMade = nCloud ;
			changed = true ;
		}

		// The sale counter also takes the larger value.
		nCloud = StorageBase.loadInt( sID_nCoinPackSaleCounter , 0 );
		if( nCoinPackSaleCounter < nCloud )
		{
			nCoinPackSaleCounter = nCloud ;
			changed = true ;
		}
		


		// Same false-to-true rule as the other flags.
		bBefore = bUserChoseLogOutOfGoogle;
		if( !bUserChoseLogOutOfGoogle ) {
			bUserChoseLogOutOfGoogle = StorageBase.loadBool( sID_bUserChoseLogOutOfGoogle, false ) ;
		}
		if( bBefore != bUserChoseLogOutOfGoogle ) {
			changed = true ;
		}

		
		// achievements
		lChanged = AchievementsManager.loadBestValues() ;
		changed = ( changed || lChanged );
		
		
		return( changed ) ;
	}

	/// <summary>
	/// Merges the cached cloud save into the live profile, keeping the best value per field, then
	/// persists the result and notifies the UI if anything changed.
	/// </summary>
	public static void getBestValuesBetweenLocalAndCloudSaves()
	{
		KitDebugInfo.d3( "Profile.getBestValuesBetweenLocalAndCloudSaves BEGIN" ) ;
		
		string sSaveCloudCache = PluginCloudSave.getCachedCloudSave();
		// With no cached cloud copy, there is nothing to merge.
		if( string.IsNullOrEmpty( sSaveCloudCache ) ) {
			KitDebugInfo.d3( "Profile.getBestValuesBetweenLocalAndCloudSaves END: no cloud save" ) ;
			return;
		}

		// if both saves are identical => nothing to merge
		if( StorageBase.getLocalSave() == sSaveCloudCache ) {
			KitDebugInfo.d3( "Profile.getBestValuesBetweenLocalAndCloudSaves END: local and cloud saves are identical" );
			return ;
		}
		
		// The checksum is only written to the debug log.
		KitDebugInfo.d3( "Profile.getBestValuesBetweenLocalAndCloudSaves: found save_cloud_cached sum=[" + StorageBase.makeSum( sSaveCloudCache ) + "]" );
			
		bool changed = loadBestValues( sSaveCloudCache );
		// The cache is cleared after the merge, whether or not anything changed.
		PluginCloudSave.clearCachedCloudSave();
			
		// Only a merge that changed something triggers a save, so merged values reach local
		// storage, and the UI is told about the cloud update.
		if( changed ) {
			save();
			UIManager.handleCloudMessage() ;
		}

		KitDebugInfo.d3( "Profile.getBestValuesBetweenLocalAndCloudSaves END: changed=" + changed ) ;
	}



	//-------------
	public static int getIAPsMade()
	{
		return nIAPsMade ;
	}

	//-------------
	public static void incIAPsMade()
	{
		// Purchase count, saved at the next save and merged by maximum with the cloud copy.
		nIAPsMade ++ ;
	}

	//-------------
	public static void incDisplayedGarage()
	{
		// Screen display and IAP-press counters are kept per screen, saved by save and merged by
		// maximum.
		nTimesDisplayedGarage ++ ;
	}

	//-------------
	public static void incDisplayedLevels()
	{
		nTimesDisplayedLevels ++ ;
	}

	//-------------
	public static void incDisplayedResult()
	{
		nTimesDisplayedResult ++ ;
	}

	//-------------
	public static void incDisplayedCustomize()
	{
		nTimesDisplayedCustomize ++ ;
	}

	//-------------
	public static void incPressedGarage()
	{
		nTimesIAPPressedGarage ++ ;
	}

	//-------------
	public static void incPressedLevels()
	{
		nTimesIAPPressedLevels ++ ;
	}

	//-------------
	public static void incPressedCustomize()
	{
		nTimesIAPPressedCustomize ++ ;
	}

	//-------------
	public static void incPressedResult()
	{
		nTimesIAPPressedResult ++ ;
	}
}
