// Stands in for the ads manager plugin (MyAdsManager): no ad network here. Interstitials show
// nothing; a rewarded video can always be offered, but it is never watched (the callback reports
// false) unless a test's own call to test_setNextVideoWatched says the next one is.
using System;

public class MyAdsManager
{
	public static readonly MyAdsManager Instance = new MyAdsManager();

	private Action<eMyAdsTypes, bool> mCallback;
	private bool bNextVideoWatched = false;

	public void SetCallback(Action<eMyAdsTypes, bool> callback_)
	{
		mCallback = callback_;
	}

	public void ShowAds(eMyAdsTypes type_)
	{
		if (type_ != eMyAdsTypes.VIDEO) return;

		bool watched = bNextVideoWatched;
		bNextVideoWatched = false;
		if (mCallback != null) mCallback(type_, watched);
	}

	/// <summary>
	/// The interstitial after a run: shows nothing.
	/// </summary>
	public void ShowDeathAds()
	{
	}

	/// <summary>
	/// For tests only: the next rewarded video reports watched.
	/// </summary>
	public void test_setNextVideoWatched()
	{
		bNextVideoWatched = true;
	}
}
