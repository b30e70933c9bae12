// Stands in for the game's plugin classes over outside services that can't be had here:
// PluginFuse (ads, analytics events, remote configuration), PluginFB (Facebook sign-in),
// PluginGameServices (Google Play Games / Game Center), PluginFlurry (analytics) and
// PluginCloudSave (cloud save). No interstitial is ever available; on-demand videos go through the
// ads stand-in (MyAdsManager) and pay their reward only when watched. No one is ever signed in, the
// cloud holds nothing, and analytics events go to the debug log.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PluginFuse
{
	/// <summary>
	/// The tutorial steps reported to analytics.
	/// </summary>
	public enum TutorialStep
	{
		Step_0001EnterGameplay = 1,
		Step_0002UpgradeFirstCar,
		Step_0003GotFirstCup,
		Step_0004UnlockedSecondCar,
		Step_0005GotSecondCup,
		Step_0006UnlockedSecondLevel
	}

	private static void log(string msg_)	{	KitDebugInfo.d("PluginFuse." + msg_);	}

	public static void initialize()					{	log("initialize");					}

	#region Remote configuration
	/// <summary>
	/// No remote values are received, so DefinesRemote keeps its defaults.
	/// </summary>
	public static Dictionary<string, string> getConfiguration()
	{
		return new Dictionary<string, string>();
	}
	#endregion

	#region Ads: no interstitial is available; on-demand videos go through MyAdsManager
	public static bool isAdAvailable_Interstitial()		{	return false;	}
	public static bool isAdAvailable_OnDemand_Coins()	{	return true;	}	// MyAdsManager can always show a video
	public static void preloadAdInterstitial()			{	log("preloadAdInterstitial: no ad network");	}
	public static void preloadAdOnDemand()				{	log("preloadAdOnDemand: no ad network");		}
	public static void showAd_Interstitial()			{	log("showAd_Interstitial: no ad available");	}
	public static void showAd_OnDemand_Coins()			{	showAdOnDemand(onWatchedCoins);	}
	public static void showAd_OnDemand_DisableAds()		{	showAdOnDemand(UIManager.pThis.moduleAds.disableAdsBecauseWatchedAd);	}

	/// <summary>
	/// Shows a video; watched_ runs only if it reports watched.
	/// </summary>
	private static void showAdOnDemand(Action watched_)
	{
		MyAdsManager.Instance.SetCallback((type_, watched) =>
		{
			log("showAdOnDemand: watched=" + watched);
			if (watched) watched_();
		});
		MyAdsManager.Instance.ShowAds(eMyAdsTypes.VIDEO);
	}

	/// <summary>
	/// The coin video's reward: given and saved, added to the result's earned count, and shown in the popup.
	/// </summary>
	private static void onWatchedCoins()
	{
		int reward = Prices.getWatchRewardAmount_OnDemand();
		ShopManager.giveReward(reward, true);
		UIManager.pThis.moduleResult.startTweenEarnedInRun(reward);
		UIManager.showPopupAdReward(reward);
	}

	public static void debug_checkAdRewarded()			{	log("debug_checkAdRewarded: " + isAdAvailable_OnDemand_Coins());	}
	public static void debug_preloadAdRewarded()		{	preloadAdOnDemand();		}
	public static void debug_showAdRewarded()			{	showAd_OnDemand_Coins();	}
	public static void debug_checkAdInterstitial()		{	log("debug_checkAdInterstitial: " + isAdAvailable_Interstitial());	}
	public static void debug_preloadAdInterstitial()	{	preloadAdInterstitial();	}
	public static void debug_showAdInterstitial()		{	showAd_Interstitial();		}
	#endregion

	#region Analytics events
	public static void event_Tutorial(TutorialStep step_, float time_)
	{
		log("event_Tutorial: step=" + step_ + ", time=" + time_);
	}

	public static void event_AdsExplained(int shown_, bool continue_, bool watch_, bool buy_, bool retry_)
	{
		log("event_AdsExplained: shown=" + shown_ + ", continue=" + continue_ + ", watch=" + watch_ + ", buy=" + buy_ + ", retry=" + retry_);
	}

	public static void event_SpendCurrency(int car_, int level_, int upgrade_, int upgrade_level_, bool customize_, int price_)
	{
		log("event_SpendCurrency: car=" + car_ + ", level=" + level_ + ", upgrade=" + upgrade_ + "/" + upgrade_level_ + ", customize=" + customize_ + ", price=" + price_);
	}

	public static void event_CurrencySpendByStage(bool car_, bool upgrade_, bool customize_, int price_)
	{
		log("event_CurrencySpendByStage: car=" + car_ + ", upgrade=" + upgrade_ + ", customize=" + customize_ + ", price=" + price_);
	}

	public static void event_CarCollection()						{	log("event_CarCollection");	}
	public static void event_CoinBoost(int level_)					{	log("event_CoinBoost: level=" + level_);	}
	public static void event_LocationCompletion(int level_, int car_)	{	log("event_LocationCompletion: level=" + level_ + ", car=" + car_);	}
	#endregion
}

public class PluginFB
{
	private static Action<string, bool> mOnLoginFailed;

	public static void initialize()
	{
		KitDebugInfo.d("PluginFB.initialize");
	}

	/// <summary>
	/// Never signed in, so only the login failure is ever reported.
	/// </summary>
	public static void setCallbacks(Action login_as_expected_, Action login_not_as_expected_, Action<string, bool> login_failed_,
	                                Action<string, List<string>, List<int>, List<string>> get_friends_data_,
	                                Action<string, Sprite> profile_picture_created_, Action logout_)
	{
		mOnLoginFailed = login_failed_;
	}

	public static void startGetInfoForLoggedInUser()
	{
		KitDebugInfo.d("PluginFB.startGetInfoForLoggedInUser: not signed in");
	}

	public static void startLogin()
	{
		KitDebugInfo.d("PluginFB.startLogin: Facebook not available");
		if (mOnLoginFailed != null) mOnLoginFailed("Facebook not available", false);
	}

	public static void postScore(int score_)
	{
		KitDebugInfo.d("PluginFB.postScore: not signed in, score=" + score_);
	}
}

public class PluginGameServices
{
	private static bool bInitialized = false;
	/// <summary>Achievements waiting to be unlocked once signed in.</summary>
	private static List<VRAchievement> mUnlockQueue = new List<VRAchievement>();

	private static void log(string msg_)	{	KitDebugInfo.d("PluginGameServices." + msg_);	}

	public static void initialize()					{	bInitialized = true;	}
	public static bool isInitialized()				{	return bInitialized;	}
	/// <summary>Sign-in can't be had here.</summary>
	public static bool isAuthenticated()			{	return false;			}

	/// <summary>
	/// Never signed in, so no rank, sign-in or sync is ever reported.
	/// </summary>
	public static void setCallbacks(Action<int, int> get_rank_me_, Action authenticated_, Action achievements_synched_)
	{
	}

	public static void authenticate_iOS()					{	log("authenticate_iOS: not available");	}
	public static void authenticate_Android(bool silent_)	{	log("authenticate_Android: not available");	}
	public static void logout()								{	log("logout");				}
	public static void onUserSignedOut()					{	log("onUserSignedOut");		}
	public static void getRankMe(int level_)				{	log("getRankMe: not signed in, level=" + level_);	}
	public static void postScore(int level_, int score_)	{	log("postScore: not signed in, level=" + level_ + ", score=" + score_);	}
	public static void showLeaderboard(int level_)			{	log("showLeaderboard: not signed in");	}
	public static void showAchievements()					{	log("showAchievements: not signed in");	}
	public static void requestSynchAchievements()			{	log("requestSynchAchievements: not signed in");	}
	public static void resetAchievements_iOS()				{	log("resetAchievements_iOS");	}

	public static void completeAchievement(string id_, bool unlock_)
	{
		log("completeAchievement: not signed in, id=" + id_);
	}

	public static void addUnlockQueue(VRAchievement a_)
	{
		mUnlockQueue.Add(a_);
	}

	/// <summary>
	/// Unlocks the queued achievements once signed in; until then they wait.
	/// </summary>
	public static void processUnlockQueue()
	{
		if (!isAuthenticated()) return;

		foreach (VRAchievement a in mUnlockQueue)
		{
			completeAchievement(a.getID(), true);
		}
		mUnlockQueue.Clear();
	}
}

public class PluginFlurry
{
	private static void log(string msg_)	{	KitDebugInfo.d("PluginFlurry." + msg_);	}

	public static void initialize()							{	log("initialize");	}
	public static void logFirstIAP(ShopItem item_)			{	log("logFirstIAP: " + item_.getIAPID());	}
	public static void logIAPSuccess(ShopItem item_)		{	log("logIAPSuccess: " + item_.getIAPID());	}
	public static void logCoinPackPurchased(ShopItem item_)	{	log("logCoinPackPurchased: " + item_.getIAPID());	}
	public static void logDoubleCoinsPurchased()			{	log("logDoubleCoinsPurchased");	}
	public static void logNoAdsPurchased()					{	log("logNoAdsPurchased");	}
	public static void logPackPurchased()					{	log("logPackPurchased");	}
	public static void logIAPButtonConversion()				{	log("logIAPButtonConversion");	}
	public static void logIAPClosed()						{	log("logIAPClosed");	}
	public static void logCustomizeClosed(bool changed_)	{	log("logCustomizeClosed: " + changed_);	}
	public static void logFBButton()						{	log("logFBButton");	}
	public static void logRateClosed(int choice_)			{	log("logRateClosed: " + choice_);	}
	public static void logSuperPackClosed(bool bought_)		{	log("logSuperPackClosed: " + bought_);	}
	public static void logMoreClosedNone()					{	log("logMoreClosedNone");	}
	public static void logRunEnded()						{	log("logRunEnded");	}
	public static void logResultClosed()					{	log("logResultClosed");	}
	public static void logAdsExplainedClosed()				{	log("logAdsExplainedClosed");	}

	/// <summary>
	/// Session details gathered for the events above.
	/// </summary>
	public static class Info
	{
		public static void saveTimeSinceStartup()			{	log("Info.saveTimeSinceStartup: " + Time.realtimeSinceStartup);	}
		public static void onIAPOpened()					{	log("Info.onIAPOpened");	}
		public static void onIAPButtonClicked()				{	log("Info.onIAPButtonClicked");	}
		public static void onIAPPackAvailable()				{	log("Info.onIAPPackAvailable");	}
		public static void onIAPPackClicked()				{	log("Info.onIAPPackClicked");	}
		public static void onCustomizeShow()				{	log("Info.onCustomizeShow");	}
		public static void onCustomizeChanged()				{	log("Info.onCustomizeChanged");	}
		public static void onResultShow()					{	log("Info.onResultShow");	}
		public static void onResultAdAvailable()			{	log("Info.onResultAdAvailable");	}
		public static void onResultClickAd()				{	log("Info.onResultClickAd");	}
		public static void onResultClickDoubleCoins()		{	log("Info.onResultClickDoubleCoins");	}
		public static void onAdsExpainedOpened()			{	log("Info.onAdsExpainedOpened");	}
		public static void onAdsExplainedAction(int action_)	{	log("Info.onAdsExplainedAction: " + action_);	}
	}
}

public class PluginCloudSave
{
	// The cloud holds nothing here, so the local profile always wins.
	public static bool readFromCloud()					{	return false;	}
	public static void updateLogic()					{	}
	public static string getCachedCloudSave()			{	return null;	}
	public static void clearCachedCloudSave()			{	}
	public static void saveToCloud(string save_)		{	}
	public static void debug_clearCloudSave()			{	}
}
