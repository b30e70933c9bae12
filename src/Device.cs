/*
 * Provides static device queries for Unity code: the screen's pixel size, a way to set the
 * resolution with an optional width cap, a coarse performance tier, aspect-ratio threshold tests
 * and the game language matching the system language. The size comes from Android's display
 * metrics when that works and from Screen otherwise. The ratio tests share getRatio, and
 * getDeviceType uses isRatio4_iPad.
 */
using UnityEngine;

public class Device
{
	public enum Performance
	{
		High,
		Mid,
		Low
	}

	public enum PostProcessing
	{
		Yes,
		No
	}

	public Device()
	{
	}

	// ------------------------------------------------------------
	//  RESOLUTION CONIG
	// ------------------------------------------------------------

	// Native Resolution
	private static bool getResolutionNative_Android(ref int out_width_, ref int out_height_)
	{
		try
		{
			AndroidJavaClass jcUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			
			if (jcUnityPlayer == null)
			{
				return false;
			}
			
			AndroidJavaObject joDisplayMetrics = new AndroidJavaObject("android.util.DisplayMetrics");
			
			if (joDisplayMetrics == null)
			{
				return false;
			}
			
			AndroidJavaObject joCurrentActivity = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			
			if (joCurrentActivity == null)
			{
				return false;
			}
			
			AndroidJavaObject joWindowManager = joCurrentActivity.Call<AndroidJavaObject>("getWindowManager");
			
			if (joWindowManager == null)
			{
				return false;
			}
			
			AndroidJavaObject joDefaultDisplay = joWindowManager.Call<AndroidJavaObject>("getDefaultDisplay");
			
			if (joDefaultDisplay == null)
			{
				return false;
			}
			
			joDefaultDisplay.Call("getRealMetrics", joDisplayMetrics);
			
			out_width_ = joDisplayMetrics.Get<int>("widthPixels");
			if (out_width_ <= 0)
			{
				return false;
			}
			
			out_height_ = joDisplayMetrics.Get<int>("heightPixels");
			if (out_height_ <= 0)
			{
				return false;
			}
		}
		catch (System.Exception e)
		{
			KitDebugInfo.d("Device.getResolutionNative_Android: EXCEPTION: " + e.Message);
			return false;
		}

		KitDebugInfo.d("Device.getResolutionNative_Android: " + "w=" + out_width_ + ", h=" + out_height_);

		return true;
	}

	/// <summary>
	/// Width over height of the current Unity screen: 1920x1080 gives about 1.78, and a portrait
	/// screen gives less than 1.
	/// </summary>
	private static float getRatio()
	{
		return (float) Screen.width / (float) Screen.height;
	}

	/// <summary>
	/// If the native attempt fails, Screen's values replace anything it partly wrote.
	/// </summary>
	public static void getResolution(ref int out_width_, ref int out_height_)
	{
		// Try native
		if (getResolutionNative_Android(ref out_width_, ref out_height_))
		{
			return;
		}

		// Try default
		out_width_ = Screen.width;
		out_height_ = Screen.height;
	}

	/// <summary>
	/// Inputs below 1 return without touching the outputs or the screen. With limit_max_ and a
	/// width above Defines.nMaxScreenWidth, the height keeps the aspect ratio and is truncated: a
	/// cap of 1280 on 2560x1440 gives 1280x720. The result is applied fullscreen.
	/// </summary>
	public static void forceResolution(int width_in_, int height_in_, bool limit_max_, ref int width_out_, ref int height_out_, string debug_)
	{
		// Sanity check
		if (width_in_ < 1) { return; }
		if (height_in_ < 1) { return; }

		// Limit max
		if (limit_max_ && width_in_ > Defines.nMaxScreenWidth)
		{
			float aspect_ = (float) width_in_ / (float) height_in_;

			width_out_ = Defines.nMaxScreenWidth;
			height_out_ = (int)(width_out_ / aspect_);
		}
		else
		{
			// Don't limit anything
			width_out_ = width_in_;
			height_out_ = height_in_;
		}

		// Apply
		Screen.SetResolution(width_out_, height_out_, true);

		KitDebugInfo.d("Device.forceResolution[" + debug_ + "]: width_in=" + width_in_ + ", height_in=" + height_in_ + ", width_out=" + width_out_ + ", height_out=" + height_out_);
	}

	/// <summary>
	/// Starts at High and Yes, and post_ stays Yes on every path. Mid is chosen for exactly four
	/// processors on a screen wider than 2400 with ratio at most 1.48, or for fewer than four
	/// processors.
	/// </summary>
	public static void getDeviceType(out Performance perf_, out PostProcessing post_)
	{
		perf_ = Performance.High;
		post_ = PostProcessing.Yes;

		// iPad 1
		if (SystemInfo.processorCount == 4 && Screen.width > 2400 && isRatio4_iPad())
		{
			perf_ = Performance.Mid;
		}
		// iPhone 4
		if (SystemInfo.processorCount < 4)
		{
			perf_ = Performance.Mid;
		}
	}

	/// <summary>
	/// The thresholds nest, 1.75 &gt; 1.64 &gt; 1.48, so a 1.78 screen passes the first three
	/// tests. A 1024x768 screen (1.33) passes only isRatio4_iPad, which is the exact complement of
	/// isRatio3_iPhone4.
	/// </summary>
	public static bool isRatio1_iPhone5()
	{
		return getRatio() > 1.75f;
	}

	public static bool isRatio2_GS2()
	{
		return getRatio() > 1.64f;
	}

	public static bool isRatio3_iPhone4()
	{
		return getRatio() > 1.48f;
	}

	public static bool isRatio4_iPad()
	{
		return getRatio() <= 1.48f;
	}

	public static string debug_getInfo()
	{
		return "Device.debug_getInfo: processorCount=" + SystemInfo.processorCount
			+ ", systemMemorySize=" + SystemInfo.systemMemorySize
				+ ", graphicsMemorySize=" + SystemInfo.graphicsMemorySize;
	}

	/// <summary>
	/// Only the listed system languages map to a game language; Portuguese maps to Brazilian, and
	/// every other value falls back to English.
	/// </summary>
	public static Strings.GameLanguage detectDeviceLanguage()
	{
		switch (Application.systemLanguage)
		{
		case SystemLanguage.Chinese:
			return Strings.GameLanguage.ChineseSimplified;
			
		case SystemLanguage.Korean:
			return Strings.GameLanguage.Korean;
			
		case SystemLanguage.Japanese:
			return Strings.GameLanguage.Japanese;
			
		case SystemLanguage.French:
			return Strings.GameLanguage.French;
			
		case SystemLanguage.Spanish:
			return Strings.GameLanguage.Spanish;
			
		case SystemLanguage.Italian:
			return Strings.GameLanguage.Italian;
			
		case SystemLanguage.German:
			return Strings.GameLanguage.German;
			
		case SystemLanguage.Portuguese:
			return Strings.GameLanguage.Brazilian;
			
		default:
			return Strings.GameLanguage.English;
		}
	}
}
