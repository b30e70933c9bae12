/*
 * Logging helpers that prefix each message with a real-time stamp and a level tag. Each method
 * writes only while its static flag is set; e writes through LogError.
 */
using UnityEngine;
using System.Diagnostics;

public class KitDebugInfo
{
    public static string sIAPLog = string.Empty;


    public static bool bConsole_Error = true;
    /// <summary>
    /// Starts false, so d messages stay silent unless it is turned on.
    /// </summary>
    public static bool bConsole       = false;
    public static bool bConsole1      = false; //To be logged in console and excluded from optimized build
    public static bool bConsole2      = false; //To be logged in console and in optimized build
    public static bool bConsole3      = true;  //To be logged always

    /// <summary>
    /// Uses realtimeSinceStartup, which Time.timeScale does not affect, so stamps keep advancing
    /// while the game is paused.
    /// </summary>
    protected static string getTimeStamp()
    {
        return KitUtil.getTimeFormattedMinSecDec(Time.realtimeSinceStartup, true);
    }

    public static void e(string msg_)
    {
        //Always log errors
        if (bConsole_Error)
        {
            UnityEngine.Debug.LogError("[" + getTimeStamp() + "][e] " + msg_ + "\n");
        }
    }

    public static void d(string msg_)
    {
        if (bConsole)
        {
            UnityEngine.Debug.Log("[" + getTimeStamp() + "][d] " + msg_ + "\n");
        }
    }

    public static void d1(string msg_)
    {
        if (bConsole1)
        {
            UnityEngine.Debug.Log("[" + getTimeStamp() + "][d1] " + msg_ + "\n");
        }
    }
    
    public static void d2(string msg_)
    {
        if (bConsole2)
        {
            UnityEngine.Debug.Log("[" + getTimeStamp() + "][d2] " + msg_ + "\n");
        }
    }

    public static void d3(string msg_)
    {
        if (bConsole3)
        {
            UnityEngine.Debug.Log("[" + getTimeStamp() + "][d3] " + msg_ + "\n");
        }
    }
}
