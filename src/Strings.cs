/*
 * Holds the game's user-facing text as public static string fields and arrays, fills them for one
 * language when changeLanguage is called, and offers helpers that build display messages from
 * them. changeLanguage first writes a block of texts that get English wording whatever the
 * language, then runs one branch per GameLanguage value to overwrite the translated fields and
 * record the choice in Profile.mLanguage. After that it builds the car-colour achievement texts
 * from the new car names and calls AchievementsManager.onLanguageUpdate. Before the first call
 * most fields read as string.Empty and sNewBest as null. The helpers read the fields each time
 * they run, filling numbered placeholders such as <1> and <2> with String.Replace or joining
 * fields with spaces, colons and newlines, so their output follows the most recent changeLanguage
 * call.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every member is static, so there is one shared set of texts for the whole program, and a
/// language change is seen at once by every reader. Nothing stops code from reading a field halfway
/// through a changeLanguage call, when some fields already hold the new language and others still
/// hold the old one.
/// </summary>
public class Strings
{
    /// <summary>
    /// Selects the language passed to changeLanguage and stored in Profile.mLanguage. The helpers
    /// in this class compare against these members by exact value, never by range.
    /// </summary>
    public enum GameLanguage
    {
        /// <summary>
        /// Sits outside the run of real languages. changeLanguage matches it in no branch, so it
        /// reaches the final else, which records English without loading English text.
        /// getLanguageName returns an empty string for it.
        /// </summary>
        None = -1,
        /// <summary>
        /// The members after English take 1 to 9 in declaration order: ChineseSimplified is 1,
        /// ChineseTraditional 2, Korean 3, Japanese 4, Brazilian 5, Spanish 6, German 7, French 8
        /// and Italian 9. Inserting a member in the middle renumbers every member after it. The
        /// branches in changeLanguage follow a different order, which has no effect because each
        /// branch tests one exact value.
        /// </summary>
        English = 0,
        ChineseSimplified,
        ChineseTraditional,
        Korean,
        Japanese,
        Brazilian,
        Spanish,
        German,
        French,
        Italian
    };

    /// <summary>
    /// Has no initializer, so it is null rather than empty until a language branch assigns it. A
    /// first changeLanguage call with an unrecognized value leaves it null, so code that
    /// concatenates or measures it before a real language is set sees null.
    /// </summary>
    public static string sNewBest;
    /// <summary>
    /// Fields initialized to string.Empty show nothing until changeLanguage assigns them. Only sOk,
    /// sCloudSynched_iOS and sPackDiscount have visible text from their initializers, so only those
    /// three read as real words before the first call.
    /// </summary>
    public static string sMoreTitle = string.Empty;
    public static string sPurchased = string.Empty;
    public static string s2XCoins = string.Empty;
    public static string sEarn2XCoinsForever = string.Empty;
    public static string sNoAds = string.Empty;
    public static string sRemoveAdsForever = string.Empty;
    public static string sYouHave = string.Empty;
    public static string sYouNeed = string.Empty;
    public static string sMoreToUnlockCar = string.Empty;
    public static string sMoreToUnlockLevel = string.Empty;
    public static string sMoreToUpgrade = string.Empty;
    public static string sMoreToChangeColor = string.Empty;
    public static string sThankYouWatchRewardCoins = string.Empty;
    public static string sSuccess = string.Empty;
    public static string sThankYou = string.Empty;
    public static string sDoubleCoinsOn = string.Empty;
    public static string sNoAdsOn = string.Empty;
    public static string sYouGotCoins = string.Empty;
    public static string sPackOn = string.Empty;
    public static string sBest = string.Empty;
    /// <summary>
    /// Four upgrade titles, indexed 0 to 3. Each language branch assigns a fresh four-element array
    /// instead of editing this one. Because of that, any code that kept a reference to an earlier
    /// array keeps the old language's titles after a change.
    /// </summary>
    public static string[] sCarUpgradeTitles = new string[] { string.Empty, string.Empty, string.Empty, string.Empty };
    public static string sAccelerationShort = string.Empty;
    public static string sBrake = string.Empty;
    public static string sLevel = string.Empty;
    public static string sCar = string.Empty;
    public static string sSale = string.Empty;
    public static string sRank = string.Empty;
    /// <summary>
    /// Ten level names, indexed by level index 0 to 9. getLevelName, getLevelNameShort and
    /// getLeaderboardTitle index it with no bounds check. An index outside 0..9, including -1
    /// passed straight to getLevelName, throws IndexOutOfRangeException.
    /// </summary>
    public static string[] sLevelNames = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
    public static string sFull = string.Empty;
    public static string sGames = string.Empty;
    public static string sSound = string.Empty;
    public static string sMusic = string.Empty;
    public static string sLegal = string.Empty;
    public static string sMinimap = string.Empty;
    public static string sWhoMade = string.Empty;
    public static string sRestore = string.Empty;
    public static string sLegalMessage = string.Empty;
    public static string sLegalUser = string.Empty;
    public static string sLegalPrivacy = string.Empty;
    public static string sLegalTerms = string.Empty;
    public static string sAttribution = string.Empty;
    public static string sDetails = string.Empty;
    /// <summary>
    /// Ten car names, indexed by car index 0 to 9. getCarName and getCarNameShort read it, and so
    /// does the tail of changeLanguage, after the branch has swapped in the new array.
    /// </summary>
    public static string[] sCarNames = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
    public static string sTutorialBrake = string.Empty;
    public static string sTutorialGas = string.Empty;
    public static string sTutorialUpgrades = string.Empty;
    public static string sTutorialCup = string.Empty;
    public static string sTutorialUnlockCar = string.Empty;
    public static string sTutorialUnlockLevel = string.Empty;
    public static string sUnlock = string.Empty;
    public static string sYes = string.Empty;
    public static string sNo = string.Empty;
    public static string sOk = "OK";
    public static string sCups = string.Empty;
    public static string sCreditsInfo = string.Empty;
    public static string sOpenBrowser = string.Empty;
    public static string sExit = string.Empty;
    public static string sProgressMid = string.Empty;
    public static string sProgressEnd = string.Empty;
    public static string sYourFirstCup = string.Empty;
    public static string sNewCup = string.Empty;
    public static string sWinThisCup = string.Empty;
    public static string sCupAlreadyWon = string.Empty;
    public static string sYourBest = string.Empty;
    public static string sIAPInfo = string.Empty;
    public static string sGet = string.Empty;
    public static string sCancel = string.Empty;
    public static string sChangeColor = string.Empty;
    public static string sTapToChoose = string.Empty;
    public static string sAdsInfoBottom = string.Empty;
    public static string sWatchTitle = string.Empty;
    public static string sWatchPrice = string.Empty;
    public static string sYouReached = string.Empty;
    public static string sYouEarned = string.Empty;
    public static string sOn = string.Empty;
    public static string sFriends = string.Empty;
    public static string sGlobal = string.Empty;
    public static string sInvite = string.Empty;
    public static string sOff = string.Empty;
    public static string sWatchToGet = string.Empty;
    public static string sGetPermanent = string.Empty;
    public static string sWatchNotAvailable = string.Empty;
    /// <summary>
    /// The eight unlock-by-cups templates cover every combination of car or level, first or more,
    /// and one or many. getCupsMessage picks one of them and returns it with its &lt;1&gt;
    /// placeholder still in place.
    /// </summary>
    public static string sUnlockCupsCarMoreMany = string.Empty;
    public static string sUnlockCupsCarMoreOne = string.Empty;
    public static string sUnlockCupsCarFirstMany = string.Empty;
    public static string sUnlockCupsCarFirstOne = string.Empty;
    public static string sUnlockCupsLevelMoreMany = string.Empty;
    public static string sUnlockCupsLevelMoreOne = string.Empty;
    public static string sUnlockCupsLevelFirstMany = string.Empty;
    public static string sUnlockCupsLevelFirstOne = string.Empty;
    /// <summary>
    /// Upgrade, Unlock and Cups each carry one &lt;1&gt; placeholder. Drift and Jump carry both
    /// &lt;1&gt; and &lt;2&gt;, and some translations put them in the opposite order; the Chinese
    /// texts place &lt;2&gt; first. Any code that fills them must replace by placeholder number,
    /// not by position.
    /// </summary>
    public static string sAchievementDescriptionUpgrade = string.Empty;
    public static string sAchievementDescriptionUnlock = string.Empty;
    public static string sAchievementDescriptionCups = string.Empty;
    public static string sAchievementDescriptionDrift = string.Empty;
    public static string sAchievementDescriptionJump = string.Empty;
    public static string sAchievementDescriptionChangeCarColor = string.Empty;
    /// <summary>
    /// No language branch assigns these three colour-car descriptions. changeLanguage builds them
    /// after the branch by joining an English prefix with an entry of the new sCarNames.
    /// </summary>
    public static string sAchievementDescriptionBlackCar = string.Empty;
    public static string sAchievementDescriptionWhiteCar = string.Empty;
    public static string sAchievementDescriptionRedCar = string.Empty;
    /// <summary>
    /// These short labels and the challenge template are assigned by every language branch, so they
    /// stay empty until a recognized language is set.
    /// </summary>
    public static string sDrift = string.Empty;
    public static string sJump = string.Empty;
    public static string sTipChallenge = string.Empty;
    public static string sCompleted = string.Empty;
    public static string sAchievements = string.Empty;
    public static string sReward = string.Empty;
    public static string sSave = string.Empty;
    public static string sGetAllNowFor = string.Empty;
    public static string sStarterPack = string.Empty;
    public static string sLimited = string.Empty;
    public static string sAutoSelectMessageCombo = string.Empty;
    public static string sAutoSelectMessageCar = string.Empty;
    public static string sAutoSelectMessageLevel = string.Empty;
    public static string sRewardMessageWonCup = string.Empty;
    public static string sRateMessage = string.Empty;
    public static string sRateYes = string.Empty;
    public static string sRateNo = string.Empty;
    public static string sRateAgain = string.Empty;
    /// <summary>
    /// The store, purchasing and ad-wait texts are shown by code outside this class. Of them,
    /// sShowingAd gets its English text before the language test and so is English in every
    /// language.
    /// </summary>
    public static string sIAPFailure = string.Empty;
    public static string sPurchasing = string.Empty;
    public static string sShowingAd = string.Empty;
    /// <summary>
    /// The Facebook texts are assigned before the language test, so every language shows them in
    /// English.
    /// </summary>
    public static string sFacebookResultLoginInfo = string.Empty;
    public static string sFacebookLoginInfo2 = string.Empty;
    public static string sFacebookResultInviteInfo = string.Empty;
    public static string sFacebookLoginButton1 = string.Empty;
    public static string sFacebookLoginButton2 = string.Empty;
    public static string sFacebookLoginFailed = string.Empty;
    public static string sFacebookDetailsMessage1 = string.Empty;
    public static string sFacebookDetailsMessage2 = string.Empty;
    public static string sFacebookDetailsNotNow = string.Empty;
    public static string sFacebookLogout = string.Empty;
    public static string sFacebookLogoutConfirm = string.Empty;
    public static string sGoogleLogoutConfirm = string.Empty;
    public static string sLogoutSuccess = string.Empty;
    /// <summary>
    /// One of the three fields with visible text from its initializer. changeLanguage writes the
    /// same sentence to it again. getCloudSynchMessage returns the Android field, not this one.
    /// </summary>
    public static string sCloudSynched_iOS = "Game save loaded from iCloud.";
    public static string sCloudSynched_Android = string.Empty;
    public static string sLeaderboardTitleWorldRankYes = string.Empty;
    public static string sLeaderboardTitleWorldRankNo = string.Empty;
    public static string sLeaderboardTitleFB = string.Empty;
    /// <summary>
    /// Ten track descriptions. changeLanguage assigns English texts before the language branch and
    /// no branch replaces them, so the entries read the same in every language.
    /// </summary>
    public static string[] sLevelsTrackInfo = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
    public static string sLoading = string.Empty;
    public static string sGoogleLogout = string.Empty;
    public static string sGoogleLogin = string.Empty;
    public static string sCoins = string.Empty;
    public static string sCredits11 = string.Empty;
    public static string sCredits21 = string.Empty;
    /// <summary>
    /// Assigned by every language branch, so it is empty until a recognized language has been set.
    /// </summary>
    public static string sSubscriptionsCoinsMessage = string.Empty;
    public static string sShow = string.Empty;
    /// <summary>
    /// changeLanguage never reassigns this field, so it keeps its initial text in every language
    /// and for the whole run.
    /// </summary>
    public static string sPackDiscount = "-20%";

    /// <summary>
    /// Rebuilds the text for lang_ in four fixed steps: shared English texts, then one language
    /// branch, then the colour-car achievement texts, then AchievementsManager.onLanguageUpdate.
    /// The order matters: the achievement texts read sCarNames, so they must come after the branch
    /// that replaces it, and the manager call comes last so it sees finished strings. Calling the
    /// method again with another language overwrites the fields in place. An unrecognized value
    /// overwrites only the shared block.
    /// </summary>
    public static void changeLanguage(GameLanguage lang_)
    {
        KitDebugInfo.d3("[FromUnity] Strings.changeLanguage: " + lang_);

        // Every assignment from here down to the language test runs whatever lang_ is, unknown
        // values included, so these texts are English in all languages. If a field were set both
        // here and in a branch, the branch value would win because the branch runs later.
        sNoAds = "No Ads";
        sRemoveAdsForever = "Stop Ads Forever";
        sThankYouWatchRewardCoins = "Reward for watching video";
        sNoAdsOn = "Ads are now disabled.";
        // getMessagePurchaseSuccessPack replaces <1> with the formatted coin amount of the first
        // coin pack. For 5000 coins the English result reads "...and you got " followed by the
        // formatted 5000 and " coins.".
        sPackOn = "Ads are now disabled, Double Coins is activated and you got <1> coins.";

        sAdsInfoBottom = "If you stop ads you can still choose to watch videos to get extra coins!";
        // getAdsExplainedWatchTitle replaces <1> with the number from
        // DefinesRemote.getAdsExplainedWithoutAds. If that number were 30, the title would read
        // "Stop Ads for 30 Min".
        sWatchTitle = "Stop Ads for <1> Min";
        sWatchPrice = "video";

        sFriends = "Friends";
        sGlobal = "World";
        sInvite = "Invite!";

        sWatchToGet = "watch to get";
        sWatchNotAvailable = "Ad not available to watch, try later!";

        sAchievementDescriptionChangeCarColor = "Change the color of your car";

        sAchievements = "Achievements";

        // The rating dialog texts are set here only, so they are English for every language.
        sRateMessage = "If you like Vertigo Racing you can help us by rating on the App Store.";
        sRateYes = "Yes, rate now";
        sRateNo = "Not now";
        sRateAgain = "Don't show again";

        sShowingAd = "...please wait...";

        sFacebookLoginButton1 = "Facebook";
        sFacebookLoginButton2 = "Log In";
        sFacebookLoginFailed = "Error logging in – please try again!";
        sFacebookDetailsMessage1 = "Log into Facebook to invite your friends to play, then see and share progress!";
        sFacebookDetailsMessage2 = "You can log out via the Settings menu anytime.";
        sFacebookResultInviteInfo = "None of your friends are playing yet - invite them now!";
        sFacebookResultLoginInfo = "Compare progress with your friends!";
        sFacebookDetailsNotNow = "Not Now";
        sFacebookLogout = "Facebook Log Out";
        sFacebookLogoutConfirm = "Log out of Facebook?";

        sGoogleLogoutConfirm = "Log out of GPGS?";

        sLogoutSuccess = "You logged out.";

        // Writes the same sentence the field's initializer already holds. The Android field on the
        // next line gets its only non-empty value here.
        sCloudSynched_iOS = "Game save loaded from iCloud.";
        sCloudSynched_Android = "Game save loaded from Cloud.";

        // getLeaderboardTitle replaces <1> with the short level name. For level index 1 in English
        // the title becomes "Your World Rank on Botanica". The No and FB variants below are
        // assigned only here.
        sLeaderboardTitleWorldRankYes = "Your World Rank on <1>";
        sLeaderboardTitleWorldRankNo = "World Ranks on <1>";
        sLeaderboardTitleFB = "Facebook friends Cups won";

        sGoogleLogout = "Log Out of GPGS";
        sGoogleLogin = "You logged in.";
        sMoreTitle = "Try this free game";
		sLoading = "Loading...";

        // Each of these achievement templates has a <1> placeholder, and they stay English in
        // every language. Upgrade and Unlock take a name and Cups takes a count, all filled
        // outside this class.
        sAchievementDescriptionUpgrade = "Fully upgrade <1>";
        sAchievementDescriptionUnlock = "Unlock <1>";
        sAchievementDescriptionCups = "Win <1> Cups";

        // A new ten-element array of English descriptions. Its index matches sLevelNames by
        // position only; nothing here checks that the two stay aligned.
        sLevelsTrackInfo = new string[]
        {
            "Small Hills, Stone",
            "Long Hills, Stone",
            "Plateaus, Snow",
            "Hills and Flat, Tarmac",
            "Mountains, Dirt",
            "Hills and Flat, Dirt",
            "Mountains, Dirt",
            "Valleys and Flat, Stone",
            "Hills, Snow",
            "Flat and Hills, Stone"
        };

        sRestore = "Restore Purchases";

        // The starter-pack texts, together with sRestore, are set here for every language.
        sStarterPack = "Starter Pack";
        sSave = "Save";
        sGetAllNowFor = "Buy now";
        sLimited = "Available for a limited time:";

        // Each branch tests one exact enum value and starts by storing it in Profile.mLanguage,
        // which isChinese reads later. A value that matches no branch falls through to the final
        // else.
        if(lang_ == GameLanguage.English)
        {
            Profile.mLanguage = lang_;

            sPurchased = "Purchased";
            s2XCoins = "Double Coins";
            sEarn2XCoinsForever = "Double Your Coins Forever";

            // getYouNeedInfo returns sYouNeed as the label and one of the four sMoreTo texts as
            // the purpose. It supplies the formatted coin amount separately, so these texts carry
            // no placeholder.
            sYouHave = "You have";
            sYouNeed = "You need";
            sMoreToUnlockCar = "to unlock the car";
            sMoreToUnlockLevel = "to unlock the level";
            sMoreToUpgrade = "to upgrade";
            sMoreToChangeColor = "to change the color";

            sSuccess = "Success!";
            sThankYou = "Thank you!";
            sDoubleCoinsOn = "Double Coins activated.";
            // The English text has no <1>. getMessagePurchaseSuccessCoins replaces a placeholder
            // only when isChinese is true, and for English it shows this sentence between sSuccess
            // and sThankYou.
            sYouGotCoins = "You received the coins.";
            sBest = "Best";
            sNewBest = "New Best!";

            // The titles map to upgrade slots 0 to 3 by position. Every translated array below
            // keeps the same slot order, so changing the order here without changing it in every
            // branch would mislabel slots in the other languages.
            sCarUpgradeTitles = new string[]
            {
                "Speed",
                "Fuel",
                "Acceleration",
                "Damage"
            };

            sAccelerationShort = "Acc";
            sBrake = "Brake";

            sLevel = "Level";
            sCar = "Car";

            sSale = "Bonus";

            sRank = "Rank";

            // Entry i is shown after the 1-based number i+1 by getLevelName. For example, index 2
            // gives "Level 3: Nordpeaks" with every flag set.
            sLevelNames = new string[]
            {
                "Mediterana",
                "Botanica",
                "Nordpeaks",
                "Dusklane",
                "Evergreen",
                "Desertpass",
                "Moonroad",
                "Riviera",
                "Glacier",
                "Palmvale"
            };

            sFull = "Full";
            sGames = "Games";

            // <1> stands for a volume percentage that code outside this class fills in. The
            // English sound text with 80 gives "Sound 80%".
            sSound = "Sound <1>%";
            sMusic = "Music <1>%";

            sLegal = "Legal";
			// <1> is filled outside this class with an on/off word or a similar value.
			sMinimap = "Minimap: <1>";
            sWhoMade = "Who Made Vertigo Racing?";
            sLegalMessage = "By purchasing and/or using this application, you agree to the terms of the following:";
            sLegalUser = "End User License Agreement";
            sLegalPrivacy = "Privacy and Cookie";
            sLegalTerms = "Terms of Service";
            sAttribution = "Some assets used with attribution";
            sDetails = "Details";
            
            // Car names are indexed by car index from 0 to 9. Indices 4, 6 and 9 are also used by
            // the colour achievements after the language branches.
            sCarNames = new string[]
            {
                "Voyage",
                "Peggy Sue",
                "Siciliana",
                "Oliva",
                "Royale",
                "Ruby",
                "Prestige",
                "Piccola",
                "Aqua",
                "Fantasma"
            };

            // The tutorial control labels are separate fields from sBrake, even where the words
            // match, so each can be translated on its own.
            sTutorialBrake = "Brake";

            sTutorialGas = "Gas";

            sTutorialUpgrades = "Upgrade Your Car";

            sTutorialCup = "\u200BReach <1> to win the first Cup!";

            sTutorialUnlockCar = "\u200BUnlock new cars and levels to win Cups!";

            sTutorialUnlockLevel = "\u200BUnlock new levels and cars to win Cups!";

            sUnlock = "\u200BUnlock";

            sYes = "\u200BYes";

            sNo = "\u200BNo";

            sOk = "\u200BOK";

            sCups = "\u200BCups";

            sCreditsInfo = "Developed by Kestrel Forge";

            sOpenBrowser = "Open in browser?";

            sExit = "Exit Vertigo Racing?";

            sProgressMid = "Win all Cups to become the Champion!";

            sProgressEnd = "You are the Champion!";

            sYourFirstCup = "Your first Cup!";

            sNewCup = "New Cup!";

            // getCupMessage replaces <1> with the distance formatted by
            // Util.getDistanceFormattedKM.
            sWinThisCup = "Win this Cup at <1>";

            sCupAlreadyWon = "Already won this Cup!";

            sYourBest = "Your Best";

            sIAPInfo = "You can earn coins by playing or you can buy some here";

            // Ends with a space, so text joined straight after it stays apart from the word. The
            // Japanese version ends with two spaces.
            sGet = "Get ";

            sCancel = "Cancel";

            sChangeColor = "Change Color";

            sTapToChoose = "Tap to choose color";

            sYouReached = "You Reached";

            sYouEarned = "You Earned";

            // sOn and sOff are plain labels with no placeholder. In some languages they have the
            // same wording as sYes and sNo.
            sOn = "On";

            sOff = "Off";

            sGetPermanent = "permanent";

            // getCupsMessage returns the One variant only when cups_ is exactly 1. For 2 cups it
            // returns this Many text, and the caller's count replaces <1>, giving "Win 2 more Cups
            // to unlock this car".
            sUnlockCupsCarMoreMany = "Win <1> more Cups to unlock this car";

            sUnlockCupsCarMoreOne = "Win <1> more Cup to unlock this car";

            sUnlockCupsCarFirstMany = "Win <1> Cups to unlock this car";

            sUnlockCupsCarFirstOne = "Win <1> Cup to unlock this car";

            sUnlockCupsLevelMoreMany = "Win <1> more Cups to unlock this level";

            sUnlockCupsLevelMoreOne = "Win <1> more Cup to unlock this level";

            sUnlockCupsLevelFirstMany = "Win <1> Cups to unlock this level";

            sUnlockCupsLevelFirstOne = "Win <1> Cup to unlock this level";

            // <1> is a number of seconds, from the "s" that follows it, and <2> is placed after
            // "in". Other languages reorder the two.
            sAchievementDescriptionDrift = "Drift for <1>s in <2>";

            sAchievementDescriptionJump = "Jump for <1>s in <2>";

            sDrift = "Drift";

            sJump = "Jump";

            // Two placeholders: <1> before "for" and <2> before "s". The Korean and German
            // versions put <2> first.
            sTipChallenge = "Challenge: <1> for <2>s";

            sCompleted = "Completed";

            sReward = "Reward";

            sAutoSelectMessageCombo = "Win a new Cup with another car and level";

            sAutoSelectMessageCar = "Win new Cups with a new car";

            sAutoSelectMessageLevel = "Win new Cups on a new level";

            // Used by getRewardMessageCupWon when first_ is false, after the "Completed: " prefix.
            sRewardMessageWonCup = "You won a new Cup";

            sIAPFailure = "Unable to connect to store - please try again!";

            sPurchasing = "One moment, please...";

            sCoins = "Coins";

            sCredits11 = "Game Design, Programming, Art Direction";

            sCredits21 = "Car Design & Modelling";

            sSubscriptionsCoinsMessage = "Here are your subscription coins";

            // Assigned in every branch with a language-specific word and not read by any method in
            // this class.
            sShow = "show";
        }
        else if(lang_ == GameLanguage.ChineseTraditional)
        {
            // The Traditional Chinese branch. isChinese returns true after this assignment, which
            // changes how getMessagePurchaseSuccessCoins builds its text.
            Profile.mLanguage = lang_;

            sPurchased = "購買";
            s2XCoins = "獲得雙倍金幣";
            sEarn2XCoinsForever = "永久獲得雙倍金幣";

            sYouHave = "金幣";
            sYouNeed = "你需要";
            sMoreToUnlockCar = "解鎖車輛";
            sMoreToUnlockLevel = "解鎖等級";
            sMoreToUpgrade = "去升級";
            sMoreToChangeColor = "更換顏色";

            sSuccess = "恭喜獲勝";
            sThankYou = "感謝";
            sDoubleCoinsOn = "啟動雙倍金幣";
            // Unlike the non-Chinese texts, this one contains <1>. getMessagePurchaseSuccessCoins
            // replaces it with the formatted coin count and returns this single line without
            // sSuccess or sThankYou.
            sYouGotCoins = "恭喜你獲得<1>金幣";
            sBest = "記錄";
            sNewBest = "新記錄";

            sCarUpgradeTitles = new string[]
            {
                "速度",
                "燃料",
                "加速度",
                "堅固"
            };

            sAccelerationShort = "加速度";
            sBrake = "刹車";

            sLevel = "等級";
            sCar = "車";

            sSale = "獎金";

            sRank = "排名";

            sLevelNames = new string[]
            {
                "地中海",
                "波塔尼卡",
                "北部山峰",
                "黃昏公路",
                "綠林地帶",
                "沙漠地區",
                "暗黑道",
                "裏維埃拉",
                "冰川峽",
                "棕櫚穀"
            };

            sFull = "滿的";

            sSound = "聲音 <1>%";
            sMusic = "音樂 <1>%";

            sLegal = "合法";
			sMinimap = "迷你地圖: <1>";
            sWhoMade = "Vertigo Racing 製作組";
            sLegalMessage = "購買或者使用這個APP,需同意以下條款";
            sLegalUser = "最終用戶許可協議";
            sLegalPrivacy = "隱私和Cookie";
            sLegalTerms = "服務條款";
            sAttribution = "授權使用";
            sDetails = "細節";
            

            // Index 4, 6 and 9 entries here feed the colour-car achievement texts. With this
            // language the black-car description becomes "Own a black " followed by the index 9
            // name.
            sCarNames = new string[]
            {
                "航行",
                "佩吉",
                "綠色舞曲",
                "奧利維亞",
                "皇家",
                "紅寶石",
                "珍寶",
                "迷你",
                "藍精靈",
                "幻影"
            };

            sTutorialBrake = "刹車";

            sTutorialGas = "油門";

            sTutorialUpgrades = "升級你的車輛";

            sTutorialCup = "\u200B參加<1>去贏得第一個比賽";

            sTutorialUnlockCar = "\u200B恭喜你解鎖了新車型並升級，將獲得獎盃!";

            sTutorialUnlockLevel = "\u200B恭喜你解鎖了新車型並升級，將獲得獎盃!";

            sUnlock = "\u200B解鎖";

            sYes = "是";

            sNo = "否";

            sOk = "\u200B確認";

            sCups = "\u200B賽事";

            sCreditsInfo = "Kestrel Forge 製作";

            sOpenBrowser = "是否在流覽器打開？";

            sExit = "退出？";

            sProgressMid = "贏取所有獎盃成為總冠軍";

            sProgressEnd = "你是冠軍！";

            sYourFirstCup = "你的第一個獎盃";

            sNewCup = "新的獎盃";

            sWinThisCup = "在<1>比賽中獲取勝利";

            sCupAlreadyWon = "做好贏取這個獎盃的準備";

            sYourBest = "你的記錄";

            sIAPInfo = "可以通過遊戲或者購買來獲得金幣";

            sGet = "獲得 ";

            sCancel = "取消";

            sChangeColor = "更換顏色";

            sTapToChoose = "點擊選擇顏色";

            sYouReached = "你到達了";

            sYouEarned = "你賺取了";

            sOn = "打開";

            sOff = "關閉";

            sGetPermanent = "獲得永久";

            // The One and Many variants have identical text in this branch, so the cups_ == 1 test
            // in getCupsMessage changes nothing visible.
            sUnlockCupsCarMoreMany = "贏得<1>獎杯去解鎖這個車輛";

            sUnlockCupsCarMoreOne = "贏得<1>獎杯去解鎖這個車輛";

            sUnlockCupsCarFirstMany = "贏得<1>獎杯去解鎖這個車輛";

            sUnlockCupsCarFirstOne = "贏得<1>獎杯去解鎖這個車輛";

            sUnlockCupsLevelMoreMany = "贏得<1>獎杯去解鎖這個等級";

            sUnlockCupsLevelMoreOne = "贏得<1>獎杯去解鎖這個等級";

            sUnlockCupsLevelFirstMany = "贏得<1>獎杯去解鎖這個等級";

            sUnlockCupsLevelFirstOne = "贏得<1>獎杯去解鎖這個等級";

            // <2> comes before <1> in this template, which is why the placeholders must be
            // replaced by number.
            sAchievementDescriptionDrift = "在<2>中漂移<1>秒";

            sAchievementDescriptionJump = "在<2>中跳躍<1>秒";

            sDrift = "漂移";

            sJump = "跳躍";

            sTipChallenge = "挑戰: <1> <2>s";

            sCompleted = "完成";

            sReward = "獎勵";

            sAutoSelectMessageCombo = "在另一個等級贏得獎盃並且使用另一個輛車";

            sAutoSelectMessageCar = "用新車贏得一個新的獎盃";

            sAutoSelectMessageLevel = "在新等級贏得一個新的獎盃";

            sRewardMessageWonCup = "你贏得了新的獎盃";

            sIAPFailure = "無法連接商店—請再次嘗試！";

            sPurchasing = "請稍等...";

            sCoins = "金幣";

            sCredits11 = "遊戲策劃/程式設計/美術設計";

            sCredits21 = "車型設計";

            sSubscriptionsCoinsMessage = "金幣贈送成功";

            sGames = "遊戲";

            sShow = "打開它";
        }
        else if(lang_ == GameLanguage.Korean)
        {
            // The Korean branch. isChinese returns false for it, so coin purchase messages use the
            // three-line form.
            Profile.mLanguage = lang_;

            sPurchased = "구매함";
            s2XCoins = "더블 코인";
            sEarn2XCoinsForever = "획득 코인을 영구적으로 두 배로 늘려줍니다";

            sYouHave = "현재 보유";
            sYouNeed = "필요";
            sMoreToUnlockCar = "(자동차 잠금 해제)";
            sMoreToUnlockLevel = "(레벨 잠금 해제)";
            sMoreToUpgrade = "(업그레이드)";
            sMoreToChangeColor = "(색상 변경)";

            sSuccess = "성공!";
            sThankYou = "감사합니다!";
            sDoubleCoinsOn = "더블 코인이 적용되었습니다.";
            sYouGotCoins = "코인을 받았습니다.";
            sBest = "최고";
            sNewBest = ("최고 신기록!");

            sCarUpgradeTitles = new string[]
            {
                "속도",
                "연료",
                "가속",
                "대미지"
            };

            sAccelerationShort = "가속";
            sBrake = "브레이크";

            sLevel = "레벨";
            sCar = "자동차";

            sSale = "보너스";

            sRank = "랭크";

            sLevelNames = new string[]
            {
                "메디테라나",
                "보타니카",
                "노드피크",
                "더스크레인",
                "에버그린",
                "데저트 패스",
                "문로드",
                "리비에라",
                "글래시어",
                "팜베일"
            };

            sFull = "최대";

            sSound = "사운드 <1>%";
            sMusic = "음악 <1>%";

            sLegal = "법적 정보";
			sMinimap = "미니맵: <1>";
            sWhoMade = "Vertigo Racing의 제작자는 누구인가요?";
            sLegalMessage = "이 애플리케이션을 구매 및 사용하면 다음 약관에 동의하는 것으로 간주됩니다:";
            sLegalUser = "최종 사용자 사용권 계약";
            sLegalPrivacy = "개인정보 및 쿠키";
            sLegalTerms = "서비스 약관";
            sAttribution = "일부 데이터는 권한을 취득해 사용합니다.";
            sDetails = "세부 정보";

            sCarNames = new string[]
            {
                "보이지",
                "페기 수",
                "시칠리아나",
                "올리바",
                "로얄",
                "루비",
                "프레스티지",
                "피콜라",
                "아쿠아",
                "판타즈마"
            };

            sTutorialBrake = "브레이크";

            sTutorialGas = "가속";

            sTutorialUpgrades = "자동차 업그레이드";

            sTutorialCup = "\u200B<1>에 도달해 첫 번째 컵을 차지하세요!";

            sTutorialUnlockCar = "\u200B새 자동차와 레벨을 잠금 해제해 컵을 차지하세요!";

            sTutorialUnlockLevel = "\u200B새 레벨과 차를 잠금 해제해 컵을 차지하세요!";

            sUnlock = "\u200B잠금 해제";

            sYes = "예";

            sNo = "아니요";

            sOk = "\u200B확인";

            sCups = "\u200B컵";

            sCreditsInfo = "Developed by Kestrel Forge";

            sOpenBrowser = "브라우저에서 여시겠습니까?";

            sExit = "종료할까요?";

            sProgressMid = "모든 컵을 획득해 챔피언이 되세요!";

            sProgressEnd = "당신은 챔피언입니다!";

            sYourFirstCup = "첫 번째 컵을 차지했습니다!";

            sNewCup = "새 컵입니다!";

            sWinThisCup = "이 컵 획득: <1>";

            sCupAlreadyWon = "이미 이 컵을 획득했습니다!";

            sYourBest = "내 최고 기록";

            sIAPInfo = "게임 플레이로 코인을 얻거나 여기에서 구매할 수 있습니다.";

            sGet = "구매 ";

            sCancel = "취소";

            sChangeColor = "색상 변경";

            sTapToChoose = "터치하여 색상 선택";

            sYouReached = "달성 거리:";

            sYouEarned = "획득 코인:";

            sOn = "켜기";

            sOff = "끄기";

            sGetPermanent = "영구 획득";

            sUnlockCupsCarMoreMany = "컵 <1>개를 더 획득해 이 자동차 잠금 해제";

            sUnlockCupsCarMoreOne = "컵 <1>개를 더 획득해 이 자동차 잠금 해제";

            sUnlockCupsCarFirstMany = "컵 <1>개를 획득해 이 자동차 잠금 해제";

            sUnlockCupsCarFirstOne = "컵 <1>개를 획득해 이 자동차 잠금 해제";

            sUnlockCupsLevelMoreMany = "컵 <1>개를 더 획득해 이 레벨 잠금 해제";

            sUnlockCupsLevelMoreOne = "컵 <1>개를 더 획득해 이 레벨 잠금 해제";

            sUnlockCupsLevelFirstMany = "컵 <1>개를 획득해 이 레벨 잠금 해제";

            sUnlockCupsLevelFirstOne = "컵 <1>개를 획득해 이 레벨 잠금 해제";

            sAchievementDescriptionDrift = "다음에서 <1>초 동안 드리프트: <2>";

            sAchievementDescriptionJump = "다음에서 <1>초 동안 점프: <2>";

            sDrift = "드리프트";

            sJump = "점프";

            // <2> is placed before <1> here. Replacing by number still puts each value in the
            // right place.
            sTipChallenge = "챌린지: <2>s: <1>";

            sCompleted = "완료";

            sReward = "보상";

            sAutoSelectMessageCombo = "다른 자동차와 레벨로 새 컵 획득";

            sAutoSelectMessageCar = "새 자동차로 새 컵 획득";

            sAutoSelectMessageLevel = "새 레벨에서 새 컵 획득";

            sRewardMessageWonCup = "새 컵을 획득했습니다.";

            sIAPFailure = "상점에 연결할 수 없습니다. 다시 시도하세요!";

            sPurchasing = "잠시만 기다려 주세요.";

            sCoins = "코인";

            sCredits11 = "게임 디자인, 프로그래밍, 아트 디렉터";

            sCredits21 = "자동차 디자인 & 모델링";

            sSubscriptionsCoinsMessage = "코인을 받으세요";

            sGames = "계략";

            sShow = "열어 봐";
        }
        else if(lang_ == GameLanguage.Japanese)
        {
            // The Japanese branch. Its sMoreTo texts begin with a particle instead of a full
            // phrase.
            Profile.mLanguage = lang_;

            sPurchased = "購入済み";
            s2XCoins = "コイン2倍";
            sEarn2XCoinsForever = "永続的にコイン獲得量が2倍";

            sYouHave = "所有";
            sYouNeed = "必須";
            sMoreToUnlockCar = "で車のアンロック";
            sMoreToUnlockLevel = "でレベルのアンロック";
            sMoreToUpgrade = "でアップグレード";
            sMoreToChangeColor = "で色の変更";

            sSuccess = "成功！";
            sThankYou = "ありがとう！";
            sDoubleCoinsOn = "コイン2倍が有効になりました。";
            sYouGotCoins = "コインをか受け取りました。";
            sBest = "最高記録";
            sNewBest = "新最高記録！";

            sCarUpgradeTitles = new string[]
            {
                "スピード",
                "燃料",
                "加速",
                "耐久力"
            };

            sAccelerationShort = "加速";
            sBrake = "ブレーキ";

            sLevel = "レベル";
            sCar = "車";

            sSale = "ボーナス";

            sRank = "ランク";

            sLevelNames = new string[]
            {
                "メディトラーナ",
                "ボタニカ",
                "ノースピーク",
                "ダスクレーン",
                "エバーグリーン",
                "デザートパス",
                "ムーンロード",
                "リヴィエラ",
                "氷河",
                "パームヴェール"
            };

            sFull = "最大";

            sSound = "サウンド <1>%";
            sMusic = "音楽 <1>%";

            sLegal = "法的条件";
			sMinimap = "ミニマップ: <1>";
            sWhoMade = "Vertigo Racingの製作者";
            sLegalMessage = "本アプリを購入および/または使用することでユーザーは以下の規約に同意します：";
            sLegalUser = "使用許諾契約";
            sLegalPrivacy = "プライバシーとクッキー";
            sLegalTerms = "サービス利用規約";
            sAttribution = "アトリビューションと使用されるいくつかのアセット";
            sDetails = "詳細";
            

            sCarNames = new string[]
            {
                "ヴォヤージュ",
                "ペギー・スー",
                "シシリアーナ",
                "オリヴィア",
                "ロワイヤル",
                "ルビー",
                "プレステージ",
                "ピッコラ",
                "アクア",
                "ファンタズマ"
            };

            sTutorialBrake = "ブレーキ";

            sTutorialGas = "アクセル";

            sTutorialUpgrades = "車をアップグレードしよう";

            sTutorialCup = "\u200B<1>に到達して最初のカップに勝利しよう！";

            sTutorialUnlockCar = "\u200B新しい車とレベルをアンロックしてカップに勝利しよう！";

            sTutorialUnlockLevel = "\u200B新しいレベルと車をアンロックしてカップに勝利しよう！!";

            sUnlock = "\u200Bアンロック";

            sYes = "はい";

            sNo = "いいえ";

            sOk = "\u200BOK";

            sCups = "\u200Bカップ";

            sCreditsInfo = "開発：Kestrel Forge";

            sOpenBrowser = "ブラウザで開きますか？";

            sExit = "終了";

            sProgressMid = "すべてのカップに勝利してチャンピオンになろう！";

            sProgressEnd = "君がチャンピオンだ！";

            sYourFirstCup = "最初のカップ！";

            sNewCup = "新しいカップ！";

            sWinThisCup = "このカップに<1>で勝利しよう";

            sCupAlreadyWon = "すでにこのカップに勝利している！";

            sYourBest = "自己最高記録";

            sIAPInfo = "コインはプレイするか、ここで購入することで入手できる";

            // Ends with two spaces rather than the one used in the other branches.
            sGet = "入手  ";

            sCancel = "キャンセル";

            sChangeColor = "色の変更";

            sTapToChoose = "タップして色を選択";

            sYouReached = "到達";

            sYouEarned = "獲得";

            sOn = "On";

            sOff = "Off";

            sGetPermanent = "ゲット：永続";

            sUnlockCupsCarMoreMany = "あと<1>個カップに勝利してこの車をアンロックしよう";

            sUnlockCupsCarMoreOne = "あと<1>個カップに勝利してこの車をアンロックしよう";

            sUnlockCupsCarFirstMany = "<1>個カップに勝利してこの車をアンロックしよう";

            sUnlockCupsCarFirstOne = "<1>個カップに勝利してこの車をアンロックしよう";

            sUnlockCupsLevelMoreMany = "あと<1>個カップに勝利してこのレベルをアンロックしよう";

            sUnlockCupsLevelMoreOne = "あと<1>個カップに勝利してこのレベルをアンロックしよう";

            sUnlockCupsLevelFirstMany = "<1>個カップに勝利してこのレベルをアンロックしよう";

            sUnlockCupsLevelFirstOne = "<1>個カップに勝利してこのレベルをアンロックしよう";

            sAchievementDescriptionDrift = "<2>で<1>秒ドリフトしよう";

            sAchievementDescriptionJump = "<2>で<1>秒ジャンプしよう";

            sDrift = "ドリフト";

            sJump = "ジャンプ";

            sTipChallenge = "チャレンジ: <1> <2>s";

            sCompleted = "完了";

            sReward = "報酬";

            sAutoSelectMessageCombo = "異なる車とレベルで新しいカップに勝利しよう";

            sAutoSelectMessageCar = "新車で新しいカップに勝利しよう";

            sAutoSelectMessageLevel = "新しいレベルで新しいカップに勝利しよう";

            sRewardMessageWonCup = "新しいカップに勝利した";

            sIAPFailure = "ストアに接続できません。再試行してください。";

            sPurchasing = "少々お待ちください…";

            sCoins = "コイン";

            sCredits11 = "ゲームデザイン、プログラミング、アートディレクション";

            sCredits21 = "車のデザイン&モデリング";

            sSubscriptionsCoinsMessage = "このコインをお受け取りください";

            sGames = "ゲーム";

            sShow = "それを開く";
        }
        else if(lang_ == GameLanguage.Brazilian)
        {
            // The Brazilian Portuguese branch. It assigns the same set of arrays as the English
            // branch.
            Profile.mLanguage = lang_;

            sPurchased = "Comprado";
            s2XCoins = "2X Moedas";
            sEarn2XCoinsForever = "Dobre as suas moedas para sempre";

            sYouHave = "Você tem";
            sYouNeed = "Você precisa";
            sMoreToUnlockCar = "para desbloquear o carro";
            sMoreToUnlockLevel = "para desbloquear o nível";
            sMoreToUpgrade = "para melhorar";
            sMoreToChangeColor = "para trocar a cor";

            sSuccess = "Sucesso!";
            sThankYou = "Obrigado!";
            sDoubleCoinsOn = "2X Moedas ativado.";
            sYouGotCoins = "Você recebeu as moedas.";
            sBest = "Melhor";
            sNewBest = "Novo melhor!";

            sCarUpgradeTitles = new string[]
            {
                "Velocidade",
                "Combustível",
                "Aceleração",
                "Saúde"
            };

            sAccelerationShort = "Acel.";
            sBrake = "Freio";

            sLevel = "Nível";
            sCar = "Carro";

            sSale = "Bônus";

            sRank = "Classe";

            sLevelNames = new string[]
            {
                "Mediterrâneo",
                "Botânica",
                "Picos Nórdicos",
                "Via do Ocaso",
                "Sempre Verde",
                "Viela do Deserto",
                "Estrada da Lua",
                "Riviera",
                "Glaciar",
                "Vale das Palmeiras"
            };

            sFull = "Completo";

            sSound = "Som <1>%";
            sMusic = "Música <1>%";

            sLegal = "Legal";
			sMinimap = "Minimapa: <1>";
            sWhoMade = "Quem criou o Vertigo Racing?";
            sLegalMessage = "Ao comprar e/ou usar este aplicativo, você concorda com os termos dos seguintes documentos:";
            sLegalUser = "Acordo de Licença de Usuário Final";
            sLegalPrivacy = "Privacidade e Cookie";
            sLegalTerms = "Termos de Serviço";
            sAttribution = "Alguns recursos usados com atribuição";
            sDetails = "Detalhes";
            
            // Entries 4 and 6 differ from the English names. The colour-car texts therefore read,
            // for example, "Own a white Realeza" and "Own a red Prestígio" with this language.
            sCarNames = new string[]
            {
                "Voyage",
                "Peggy Sue",
                "Siciliana",
                "Oliva",
                "Realeza",
                "Rubi",
                "Prestígio",
                "Piccola",
                "Aqua",
                "Fantasma"
            };

            sTutorialBrake = "Freio";

            sTutorialGas = "Acelerador";

            sTutorialUpgrades = "Melhore o seu carro";

            sTutorialCup = "\u200BAlcance <1> para vencer a primeira Copa!";

            sTutorialUnlockCar = "\u200BDesbloqueie novos carros e níveis para vencer Copas!";

            sTutorialUnlockLevel = "\u200BDesbloqueie novos níveis e carros para vencer Copas!";

            sUnlock = "\u200BDesbloquear";

            sYes = "Sim";

            sNo = "Não";

            sOk = "\u200BOK";

            sCups = "\u200BCopas";

            sCreditsInfo = "Criado por Kestrel Forge";

            sOpenBrowser = "Abrir no navegador?";

            sExit = "Sair?";

            sProgressMid = "Canhe todas as Copas para virar Campeão!";

            sProgressEnd = "Você é o Campeão!";

            sYourFirstCup = "A sua primeira Copa!";

            sNewCup = "Nova Copa!";

            sWinThisCup = "Vença esta Copa em <1>";

            sCupAlreadyWon = "Já venceu esta Copa!";

            sYourBest = "Seu melhor";

            sIAPInfo = "Você pode ganhar moedas jogando ou pode comprar algumas aqui";

            sGet = "Obter ";

            sCancel = "Cancelar";

            sChangeColor = "Trocar cor";

            sTapToChoose = "Tocar para escolher a cor";

            sYouReached = "Você alcançou";

            sYouEarned = "Você ganhou";

            sOn = "Ligado";

            sOff = "Desligado";

            sGetPermanent = "permanente";

            sUnlockCupsCarMoreMany = "Ganhe mais <1> Copas para desbloquear este carro";

            sUnlockCupsCarMoreOne = "Ganhe mais <1> Copa para desbloquear este carro";

            sUnlockCupsCarFirstMany = "Ganhe <1> Copas para desbloquear este carro";

            sUnlockCupsCarFirstOne = "Ganhe <1> Copa para desbloquear este carro";

            sUnlockCupsLevelMoreMany = "Ganhe mais <1> Copas para desbloquear este nível";

            sUnlockCupsLevelMoreOne = "Ganhe mais <1> Copa para desbloquear este nível";

            sUnlockCupsLevelFirstMany = "Ganhe <1> Copas para desbloquear este nível";

            sUnlockCupsLevelFirstOne = "Ganhe <1> Copa para desbloquear este nível";

            sAchievementDescriptionDrift = "Derrape durante <1>s em <2>";

            sAchievementDescriptionJump = "Salte durante <1>s em <2>";

            sDrift = "Derrapagem";

            sJump = "Salto";

            sTipChallenge = "Desafio: <1> <2>s";

            sCompleted = "Concluído";

            sReward = "Recompensa";

            sAutoSelectMessageCombo = "Ganhe uma nova Copa com outro carro e nível";

            sAutoSelectMessageCar = "Ganhe novas Copas com um novo carro";

            sAutoSelectMessageLevel = "Ganhe novas Copas em um novo nível";

            sRewardMessageWonCup = "Você venceu uma nova Copa";

            sIAPFailure = "Não foi possível conectar com a loja - tente novamente!";

            sPurchasing = "Um momento, por favor...";

            sCoins = "Moedas";

            sCredits11 = "Criação de Jogo, Programação, Direção Artística";

            sCredits21 = "Criação de Carros e Modelos";

            sSubscriptionsCoinsMessage = "Aqui estão as suas moedas";

            sGames = "Jogos";

            sShow = "abra";
        }
        else if(lang_ == GameLanguage.Italian)
        {
            // The Italian branch. It assigns its own sOn and sOff words.
            Profile.mLanguage = lang_;

            sPurchased = "Acquistato";
            s2XCoins = "Monete doppie";
            sEarn2XCoinsForever = "Raddoppia le tue monete permanentemente";

            sYouHave = "Hai";
            sYouNeed = "Ti serve";
            sMoreToUnlockCar = "sblocca l’auto";
            sMoreToUnlockLevel = "sblocca il livello";
            sMoreToUpgrade = "per migliorare";
            sMoreToChangeColor = "per modificare il colore";

            sSuccess = "Riuscito!";
            sThankYou = "Grazie!";
            sDoubleCoinsOn = "Monete doppie attivate.";
            sYouGotCoins = "Hai ricevuto le monete.";
            sBest = "Record";
            sNewBest = "Nuovo record!";

            sCarUpgradeTitles = new string[]
            {
                "Velocità",
                "Carburante",
                "Accelerazione",
                "Danni"
            };

            sAccelerationShort = "Acc";
            sBrake = "Freno";

            sLevel = "Livello";
            sCar = "Auto";

            sSale = "Bonus";

            sRank = "Rango";

            sLevelNames = new string[]
            {
                "Mediterraneo",
                "Botanica",
                "Nordico",
                "Ombra",
                "Sempreverde",
                "Passo nel deserto",
                "Strada lunare",
                "Riviera",
                "Ghiacciaio",
                "Valle delle palme"
            };

            sFull = "Completato";

            sSound = "Suoni <1>%";
            sMusic = "Musica <1>%";

            sLegal = "Note legali";
			sMinimap = "Mini mappa: <1>";
            sWhoMade = "Chi ha creato Vertigo Racing?";
            sLegalMessage = "Acquistando e/o utilizzando questa applicazione accetti le condizioni di quanto segue:";
            sLegalUser = "Contratto di licenza con l'utilizzatore finale";
            sLegalPrivacy = "Privacy e cookie";
            sLegalTerms = "Condizioni di servizio";
            sAttribution = "Alcune risorse sono utilizzate con attribuzione";
            sDetails = "Dettagli";
            

            sCarNames = new string[]
            {
                "Viaggio",
                "Marenero",
                "Siciliana",
                "Oliva",
                "Regale",
                "Rubino",
                "Prestige",
                "Piccola",
                "Aqua",
                "Fantasma"
            };

            sTutorialBrake = "Freno";

            sTutorialGas = "Acceleratore";

            sTutorialUpgrades = "Migliora la tua auto";

            sTutorialCup = "\u200BRaggiungi <1> per vincere la prima coppa!";

            sTutorialUnlockCar = "\u200BSblocca nuove auto e livelli per vincere delle coppe!";

            sTutorialUnlockLevel = "\u200BSblocca nuovi livelli e auto per vincere delle coppe!";

            sUnlock = "\u200BSblocca";

            sYes = "Si";

            sNo = "No";

            sOk = "\u200BOK";

            sCups = "\u200BCoppe";

            sCreditsInfo = "Sviluppato da Kestrel Forge";

            sOpenBrowser = "Aprire nel browser?";

            sExit = "Uscire?";

            sProgressMid = "Vinci tutte le coppe per diventare un campione!";

            sProgressEnd = "Sei il campione!";

            sYourFirstCup = "La tua prima coppa!";

            sNewCup = "Nuova coppa!";

            sWinThisCup = "Vinci questa coppa a <1>";

            sCupAlreadyWon = "Hai già vinto questa coppa!";

            sYourBest = "Il tuo record";

            sIAPInfo = "Puoi ottenere monete giocando o acquistandole qui";

            sGet = "Ottieni ";

            sCancel = "Annulla";

            sChangeColor = "Cambia colore";

            sTapToChoose = "Tocca per scegliere il colore";

            sYouReached = "Hai raggiunto";

            sYouEarned = "Hai ottenuto";

            // sOn and sOff hold the same words as sYes and sNo in this branch.
            sOn = "Si";

            sOff = "No";

            sGetPermanent = "permanente";

            sUnlockCupsCarMoreMany = "Vinci altre <1> coppe per sbloccare quest’auto";

            sUnlockCupsCarMoreOne = "Vinci ancora <1> coppa per sbloccare quest’auto";

            sUnlockCupsCarFirstMany = "Vinci <1> coppe per sbloccare quest’auto";

            sUnlockCupsCarFirstOne = "Vinci <1> coppa per sbloccare quest’auto";

            sUnlockCupsLevelMoreMany = "Vinci altre <1> coppe per sbloccare questo livello";

            sUnlockCupsLevelMoreOne = "Vinci ancora <1> coppa per sbloccare questo livello";

            sUnlockCupsLevelFirstMany = "Vinci <1> coppe per sbloccare questo livello";

            sUnlockCupsLevelFirstOne = "Vinci <1> coppa per sbloccare questo livello";

            sAchievementDescriptionDrift = "Derapa per <1>s in <2>";

            sAchievementDescriptionJump = "Salta per <1>s in <2>";

            sDrift = "Derapa";

            sJump = "Salta";

            sTipChallenge = "Sfida: <1> <2>s";

            sCompleted = "Completato";

            sReward = "Ricompensa";

            sAutoSelectMessageCombo = "Vinci una nuova coppa con un’altra auto e un altro livello";

            sAutoSelectMessageCar = "Vinci nuove coppe con una nuova auto";

            sAutoSelectMessageLevel = "Vinci nuove coppe in un nuovo livello";

            sRewardMessageWonCup = "Hai vinto una nuova coppa";

            sIAPFailure = "Impossibile connettersi al negozio, riprova più tardi!";

            sPurchasing = "Attendere, prego...";

            sCoins = "Monete";

            sCredits11 = "Progettazione gioco, programmazione, direzione artistica";

            sCredits21 = "Progettazione e realizzazione auto";

            sSubscriptionsCoinsMessage = "Ecco le tue monete";

            sGames = "Giochi";

            sShow = "aprila";
        }
        else if(lang_ == GameLanguage.French)
        {
            // The French branch. Its unlock-by-cups templates use a non-breaking space.
            Profile.mLanguage = lang_;

            sPurchased = "Acheté";
            s2XCoins = "Pièces doublées";
            sEarn2XCoinsForever = "Doublez vos pièces pour toujours";

            sYouHave = "Vous avez";
            sYouNeed = "Il vous faut";
            sMoreToUnlockCar = "pour débloquer la voiture";
            sMoreToUnlockLevel = "pour débloquer le niveau";
            sMoreToUpgrade = "pour améliorer";
            sMoreToChangeColor = "pour changer de couleur";

            sSuccess = "Bravo!";
            sThankYou = "Merci!";
            sDoubleCoinsOn = "Pièces doublées activées.";
            sYouGotCoins = "Vous avez reçu les pièces.";
            sBest = "Record";
            sNewBest = "Nouveau record!";

            sCarUpgradeTitles = new string[]
            {
                "Vitesse",
                "Carburant",
                "Accélération",
                "État"
            };

            sAccelerationShort = "Acc";
            sBrake = "Frein";

            sLevel = "Niveau";
            sCar = "Voiture";

            sSale = "Bonus";

            sRank = "Rang";

            sLevelNames = new string[]
            {
                "Méditerranea",
                "Botanica",
                "Nordica",
                "Crépuscula",
                "Printanica",
                "Désertica",
                "Alaluna",
                "Riviera",
                "Aglagla",
                "Palmiera"
            };

            sFull = "Max.";

            sSound = "Son <1>%";
            sMusic = "Musique <1>%";

            sLegal = "Mentions légales";
			sMinimap = "Mini-carte: <1>";
            sWhoMade = "Qui a conçu Vertigo Racing?";
            sLegalMessage = "En achetant et/ou en utilisant cette application, vous acceptez les conditions suivantes:";
            sLegalUser = "Contrat de Licence Utilisateur Final";
            sLegalPrivacy = "Confidentialité et cookies";
            sLegalTerms = "Conditions d'utilisation";
            sAttribution = "Éléments liés à l'attribution";
            sDetails = "Détails";
            

            sCarNames = new string[]
            {
                "Voyage",
                "Peggy Sue",
                "Siciliana",
                "Oliva",
                "Royale",
                "Rubis",
                "Prestige",
                "Piccola",
                "Aqua",
                "Fantasma"
            };

            sTutorialBrake = "Frein";

            sTutorialGas = "Accélérateur";

            sTutorialUpgrades = "Améliorez votre voiture";

            sTutorialCup = "\u200BParcourez <1> pour gagner la première coupe!";

            sTutorialUnlockCar = "\u200BDébloquez des voitures et des niveaux pour gagner des coupes!";

            sTutorialUnlockLevel = "Débloquez des niveaux et des voitures pour gagner des coupes!";

            sUnlock = "\u200BDébloquer";

            sYes = "\u200BOui";

            sNo = "\u200BNon";

            sOk = "\u200BOK";

            sCups = "\u200BCoupes";

            sCreditsInfo = "Développé par Kestrel Forge";

            sOpenBrowser = "Ouvrir dans le navigateur?";

            sExit = "Quitter?";

            sProgressMid = "Remportez les coupes pour devenir le champion!";

            sProgressEnd = "Vous voilà champion!";

            sYourFirstCup = "Votre première coupe!";

            sNewCup = "Nouvelle coupe!";

            sWinThisCup = "Remportez cette coupe à <1>";

            sCupAlreadyWon = "Vous avez déjà gagné cette coupe!";

            sYourBest = "Votre record";

            sIAPInfo = "Vous pouvez gagner des pièces en jouant ou en acheter ici";

            sGet = "Recevoir ";

            sCancel = "Annuler";

            sChangeColor = "Changer de couleur";

            sTapToChoose = "Touchez pour changer de couleur";

            sYouReached = "Vous avez parcouru";

            sYouEarned = "Vous avez gagné";

            sOn = "Oui";

            sOff = "Non";

            sGetPermanent = "permanent";

            sUnlockCupsCarMoreMany = "Remportez <1>\u00A0autres coupes pour débloquer cette voiture";

            sUnlockCupsCarMoreOne = "Remportez <1>\u00A0autre coupe pour débloquer cette voiture";

            sUnlockCupsCarFirstMany = "Remportez <1>\u00A0coupes pour débloquer cette voiture";

            sUnlockCupsCarFirstOne = "Remportez <1>\u00A0coupe pour débloquer cette voiture";

            sUnlockCupsLevelMoreMany = "Remportez <1>\u00A0autres coupes pour débloquer ce niveau";

            sUnlockCupsLevelMoreOne = "Remportez <1>\u00A0autre coupe pour débloquer ce niveau";

            sUnlockCupsLevelFirstMany = "Remportez <1>\u00A0coupes pour débloquer ce niveau";

            sUnlockCupsLevelFirstOne = "Remportez <1>\u00A0coupe pour débloquer ce niveau";

            sAchievementDescriptionDrift = "Dérapez pendant <1>s dans <2>";

            sAchievementDescriptionJump = "Sautez pendant <1>s dans <2>";

            sDrift = "Dérapage";

            sJump = "Saut";

            sTipChallenge = "Défi: <1> <2>s";

            sCompleted = "Terminé";

            sReward = "Récompense";

            sAutoSelectMessageCombo = "Remportez une nouvelle coupe avec une autre voiture et un autre niveau";

            sAutoSelectMessageCar = "Remportez d'autres coupes avec une nouvelle voiture";

            sAutoSelectMessageLevel = "Remportez d'autres coupes avec un nouveau niveau";

            sRewardMessageWonCup = "Vous avez remporté une nouvelle coupe";

            sIAPFailure = "Impossible de se connecter à la boutique. Veuillez réessayer!";

            sPurchasing = "Veuillez patienter...";

            sCoins = "Pièces";

            sCredits11 = "Conception du jeu, programmation, direction artistique";

            sCredits21 = "Conception et modélisation des voitures";

            sSubscriptionsCoinsMessage = "Voici vos pièces";

            sGames = "Jeux";

            sShow = "ouvrez";
        }
        else if(lang_ == GameLanguage.Spanish)
        {
            // The Spanish branch. Several texts here end with a period or colon.
            Profile.mLanguage = lang_;

            sPurchased = "Comprado";
            s2XCoins = "2X Monedas";
            sEarn2XCoinsForever = "Gana el doble de monedas para siempre";

            sYouHave = "Tienes";
            // Ends with a colon, unlike the English label. getYouNeedInfo returns it unchanged, so
            // any separator code outside this class adds comes after the colon.
            sYouNeed = "Necesitas:";
            sMoreToUnlockCar = "para desbloquear el coche.";
            sMoreToUnlockLevel = "para desbloquear el nivel.";
            sMoreToUpgrade = "para mejorar.";
            sMoreToChangeColor = "para cambiar el color.";

            sSuccess = "¡Muy bien!";
            sThankYou = "¡Gracias!";
            sDoubleCoinsOn = "Se ha activado la opción del doble de monedas.";
            sYouGotCoins = "Has recibido las monedas.";
            sBest = "Récord";
            sNewBest = "¡Nuevo récord!";

            sCarUpgradeTitles = new string[]
            {
                "Velocidad",
                "Combustible",
                "Aceleración",
                "Daño"
            };

            sAccelerationShort = "Acel.";
            sBrake = "Frenar";

            sLevel = "Nivel";
            sCar = "Coche";

            sSale = "Bonificación";

            sRank = "Posición";

            sLevelNames = new string[]
            {
                "Mediterráneo",
                "Botánica",
                "Colinas de nieve",
                "Crepúsculo",
                "Verdor",
                "Paso desértico",
                "Camino a la luna",
                "Riviera",
                "Glaciar",
                "Palmeras"
            };

            sFull = "Máx.";

            sSound = "Sonido <1>%";
            sMusic = "Música <1>%";

            sLegal = "Legal";
			sMinimap = "Minimapa: <1>";
            sWhoMade = "¿Quién ha creado Vertigo Racing?";
            sLegalMessage = "Al comprar o usar esta aplicación, aceptas las condiciones de los siguientes documentos:";
            sLegalUser = "Contrato de licencia de usuario final";
            sLegalPrivacy = "Política de privacidad y de cookies";
            sLegalTerms = "Condiciones de uso";
            sAttribution = "Algunos elementos se usan con atribución.";
            sDetails = "Detalles";
            
            sCarNames = new string[]
            {
                "Voyage",
                "Peggy Sue",
                "Siciliana",
                "Oliva",
                "Royale",
                "Ruby",
                "Prestige",
                "Piccola",
                "Aqua",
                "Fantasma"
            };

            sTutorialBrake = "Frenar";

            sTutorialGas = "Acelerar";

            sTutorialUpgrades = "Mejora tu coche.";

            sTutorialCup = "\u200B¡Alcanza <1> para ganar la primera copa!";

            sTutorialUnlockCar = "\u200B¡Desbloquea nuevos coches y niveles para ganar copas!";

            sTutorialUnlockLevel = "\u200B¡Desbloquea nuevos niveles y coches para ganar copas!";

            sUnlock = "\u200BDesbloquear";

            sYes = "\u200BSí";

            sNo = "\u200BNo";

            sOk = "\u200BOK";

            sCups = "\u200BCopas";

            sCreditsInfo = "Desarrollado por Kestrel Forge.";

            sOpenBrowser = "¿Quieres abrirlo en el navegador?";

            sExit = "¿Quieres salir?";

            sProgressMid = "¡Gana todas las copas para ser el campeón!";

            sProgressEnd = "¡Eres el campeón!";

            sYourFirstCup = "¡Tu primera copa!";

            sNewCup = "¡Nueva copa!";

            sWinThisCup = "Gana esta copa en <1>";

            sCupAlreadyWon = "¡Ya has ganado esta copa!";

            sYourBest = "Tu récord";

            sIAPInfo = "Puedes ganar monedas jugando o puedes comprar más aquí.";

            sGet = "Obtener ";

            sCancel = "Cancelar";

            sChangeColor = "Cambiar de color";

            sTapToChoose = "Toca para elegir un color.";

            sYouReached = "Has alcanzado";

            sYouEarned = "Has ganado";

            sOn = "Sí";

            sOff = "No";

            sGetPermanent = "para siempre";

            sUnlockCupsCarMoreMany = "Gana <1> copas más para desbloquear este coche.";

            sUnlockCupsCarMoreOne = "Gana <1> copa más para desbloquear este coche.";

            sUnlockCupsCarFirstMany = "Gana <1> copas para desbloquear este coche.";

            sUnlockCupsCarFirstOne = "Gana <1> copa para desbloquear este coche.";

            sUnlockCupsLevelMoreMany = "Gana <1> copas más para desbloquear este nivel.";

            sUnlockCupsLevelMoreOne = "Gana <1> copa más para desbloquear este nivel.";

            sUnlockCupsLevelFirstMany = "Gana <1> copas para desbloquear este nivel.";

            sUnlockCupsLevelFirstOne = "Gana <1> copa para desbloquear este nivel.";

            sAchievementDescriptionDrift = "Derrapa durante <1>s en <2>";

            sAchievementDescriptionJump = "Salta durante <1>s en <2>";

            sDrift = "Derrapar";

            sJump = "Saltar";

            sTipChallenge = "Desafío: <1> <2>s";

            sCompleted = "Completado";

            sReward = "Recompensa";

            sAutoSelectMessageCombo = "Gana una copa nueva con otro coche y nivel.";

            sAutoSelectMessageCar = "Gana copas nuevas con un nuevo coche.";

            sAutoSelectMessageLevel = "Gana copas nuevas en un nuevo nivel.";

            sRewardMessageWonCup = "Has ganado una copa nueva.";

            sIAPFailure = "No se ha podido conectar con la tienda. ¡Vuelve a intentarlo!";

            sPurchasing = "Un momento, por favor...";

            sCoins = "Monedas";

            sCredits11 = "Diseño del juego, programación, dirección artística";

            sCredits21 = "Diseño y modelado de coches";

            sSubscriptionsCoinsMessage = "Aquí tienes tus monedas:";

            sGames = "Juegos";

            sShow = "abrelo";
        }
        else if(lang_ == GameLanguage.ChineseSimplified)
        {
            // The Simplified Chinese branch. Like the Traditional one, it makes isChinese true.
            Profile.mLanguage = lang_;

            sPurchased = "购买";
            s2XCoins = "获得双倍金币";
            sEarn2XCoinsForever = "永久获得双倍金币";

            sYouHave = "金币";
            sYouNeed = "你需要";
            sMoreToUnlockCar = "解锁车辆";
            sMoreToUnlockLevel = "解锁等级";
            sMoreToUpgrade = "去升级";
            sMoreToChangeColor = "更换颜色";

            sSuccess = "恭喜获胜";
            sThankYou = "感谢";
            sDoubleCoinsOn = "激活双倍金币";
            // Contains <1> for the coin amount, filled by getMessagePurchaseSuccessCoins on the
            // Chinese path.
            sYouGotCoins = "恭喜你获得<1>金币";
            sBest = "记录";
            sNewBest = "新记录";

            sCarUpgradeTitles = new string[]
            {
                "速度",
                "燃料",
                "加速度",
                "坚固"
            };

            sAccelerationShort = "加速度";
            sBrake = "刹车";

            sLevel = "等级";
            sCar = "车";

            sSale = "奖金";

            sRank = "排名";

            sLevelNames = new string[]
            {
                "地中海",
                "波塔尼卡",
                "北部山峰",
                "黄昏公路",
                "绿林地带",
                "沙漠地区",
                "暗黑道",
                "里维埃拉",
                "冰川峡",
                "棕榈谷"
            };

            sFull = "满的";

            sSound = "声音 <1>%";
            sMusic = "音乐 <1>%";

            sLegal = "合法";
			sMinimap = "迷你地图: <1>";
            sWhoMade = "Vertigo Racing 制作组";
            sLegalMessage = "购买或者使用这个APP,需同意以下条款:";
            sLegalUser = "最终用户许可协议";
            sLegalPrivacy = "隐私和Cookie";
            sLegalTerms = "服务条款";
            sAttribution = "授权使用";
            sDetails = "细节";
            

            sCarNames = new string[]
            {
                "航行",
                "佩吉",
                "绿色舞曲",
                "奥利维亚",
                "皇家",
                "红宝石",
                "珍宝",
                "迷你",
                "蓝精灵",
                "幻影"
            };

            sTutorialBrake = "刹车";

            sTutorialGas = "油门";

            sTutorialUpgrades = "升级你的车辆";

            sTutorialCup = "\u200B参加<1>去赢得第一个比赛";

            sTutorialUnlockCar = "\u200B恭喜你解锁了新车型并升级，将获得奖杯!";

            sTutorialUnlockLevel = "\u200B恭喜你解锁了新车型并升级，将获得奖杯!";

            sUnlock = "\u200B解锁";

            sYes = "\u200B是";

            sNo = "\u200B否";

            sOk = "\u200B确认";

            sCups = "\u200B赛事";

            sCreditsInfo = "Kestrel Forge 制作";

            sOpenBrowser = "是否在浏览器打开？";

            sExit = "退出？";

            sProgressMid = "赢取所有奖杯成为总冠军";

            sProgressEnd = "你是冠军！";

            sYourFirstCup = "你的第一个奖杯";

            sNewCup = "新的奖杯";

            sWinThisCup = "在<1>比赛中获取胜利";

            sCupAlreadyWon = "做好赢取这个奖杯的准备";

            sYourBest = "你的记录";

            sIAPInfo = "可以通过游戏或者购买来获得金币";

            sGet = "获得 ";

            sCancel = "取消";

            sChangeColor = "更换颜色";

            sTapToChoose = "点击选择颜色";

            sYouReached = "你到达了";

            sYouEarned = "你赚取了";

            sOn = "打开";

            sOff = "关闭";

            sGetPermanent = "获得永久";

            sUnlockCupsCarMoreMany = "赢得<1>奖杯去解锁这个车辆";

            sUnlockCupsCarMoreOne = "赢得<1>奖杯去解锁这个车辆";

            sUnlockCupsCarFirstMany = "赢得<1>奖杯去解锁这个车辆";

            sUnlockCupsCarFirstOne = "赢得<1>奖杯去解锁这个车辆";

            sUnlockCupsLevelMoreMany = "赢得<1>奖杯去解锁这个等级";

            sUnlockCupsLevelMoreOne = "赢得<1>奖杯去解锁这个等级";

            sUnlockCupsLevelFirstMany = "赢得<1>奖杯去解锁这个等级";

            sUnlockCupsLevelFirstOne = "赢得<1>奖杯去解锁这个等级";

            sAchievementDescriptionDrift = "在<2>中漂移<1>秒";

            sAchievementDescriptionJump = "在<2>中跳跃<1>秒";

            sDrift = "漂移";

            sJump = "跳跃";

            sTipChallenge = "挑战： <1> <2>s";

            sCompleted = "完成";

            sReward = "奖励";

            sAutoSelectMessageCombo = "在另一个等级赢得奖杯并且使用另一个辆车";

            sAutoSelectMessageCar = "用新车赢得一个新的奖杯";

            sAutoSelectMessageLevel = "在新等级赢得一个新的奖杯";

            sRewardMessageWonCup = "你赢得了新的奖杯";

            sIAPFailure = "无法连接商店—请再次尝试！";

            sPurchasing = "请稍等...";

            sCoins = "金币";

            sCredits11 = "游戏设计、程序设计、美术设计";

            sCredits21 = "车型设计";

            sSubscriptionsCoinsMessage = "金币赠送成功";

            sGames = "游戏";

            sShow = "打开它";
        }
        else if(lang_ == GameLanguage.German)
        {
            // The German branch. Its level names are the same as the English ones.
            Profile.mLanguage = lang_;

            sPurchased = "Gekauft";
            s2XCoins = "Doppelte Münzen";
            sEarn2XCoinsForever = "Verdopple für immer deine Münzen";

            sYouHave = "Du hast";
            sYouNeed = "Du benötigst";
            sMoreToUnlockCar = "zum Freischalten des Wagens";
            sMoreToUnlockLevel = "zum Freischalten des Levels";
            sMoreToUpgrade = "für das Upgrade";
            sMoreToChangeColor = "für einen Farbwechsel";

            sSuccess = "Erfolg!";
            sThankYou = "Vielen Dank!";
            sDoubleCoinsOn = "Doppelte Münzen aktiviert.";
            sYouGotCoins = "Du hast die Münzen erhalten.";
            sBest = "Beste";
            sNewBest = "Neue Beste!";

            sCarUpgradeTitles = new string[]
            {
                "Geschwind.",
                "Treibstoff",
                "Beschleunigung",
                "Schaden"
            };

            sAccelerationShort = "Besch.";
            sBrake = "Bremse";

            sLevel = "Level";
            sCar = "Wagen";

            sSale = "Bonus";

            sRank = "Rang";

            sLevelNames = new string[]
            {
                "Mediterana",
                "Botanica",
                "Nordpeaks",
                "Dusklane",
                "Evergreen",
                "Desertpass",
                "Moonroad",
                "Riviera",
                "Glacier",
                "Palmvale"
            };

            sFull = "Voll";

            sSound = "Sound <1>%";
            sMusic = "Musik <1>%";

            sLegal = "Rechtliche Hinweise";
			sMinimap = "Minimap: <1>";
            sWhoMade = "Wer sind die Spiel-Entwickler?";
            sLegalMessage = "Durch den Kauf und/oder die Verwendung dieser App stimmst du folgenden Dokumenten zu:";
            sLegalUser = "Endbenutzer-Lizenzvereinbarung";
            sLegalPrivacy = "Datenschutz- und Cookie-Richtlinie";
            sLegalTerms = "Nutzungsbedingungen";
            sAttribution = "Inhalte werden teilweise mit Genehmigung verwendet";
            sDetails = "Einzelheiten";

            sCarNames = new string[]
            {
                "Voyage",
                "Peggy Sue",
                "Siciliana",
                "Oliva",
                "Royale",
                "Ruby",
                "Prestige",
                "Piccola",
                "Aqua",
                "Fantasma"
            };

            sTutorialBrake = "Bremse";

            sTutorialGas = "Gas";

            sTutorialUpgrades = "Upgrade deinen Wagen";

            sTutorialCup = "\u200BErreiche <1>, um den ersten Cup zu gewinnen!";

            sTutorialUnlockCar = "\u200BSchalte neue Wagen und Level frei, um Cups zu gewinnen!";

            sTutorialUnlockLevel = "\u200BSchalte neue Level und Wagen frei, um Cups zu gewinnen!";

            sUnlock = "\u200BFreischalten";

            sYes = "\u200BJa";

            sNo = "\u200BNein";

            sOk = "\u200BOK";

            sCups = "\u200BCups";

            sCreditsInfo = "Entwickelt von Kestrel Forge";

            sOpenBrowser = "Im Browser öffnen?";

            sExit = "Beenden?";

            sProgressMid = "Gewinne alle Cups, um zum Champion zu werden!";

            sProgressEnd = "Du bist der Champion!";

            sYourFirstCup = "Dein erster Cup!";

            sNewCup = "Neuer Cup!";

            sWinThisCup = "Gewinne diesen Cup auf <1>";

            sCupAlreadyWon = "Cup bereits gewonnen!";

            sYourBest = "Deine Beste";

            sIAPInfo = "Du kannst dir Münzen im Spiel verdienen oder dir hier welche kaufen";

            sGet = "Holen ";

            sCancel = "Abbruch";

            sChangeColor = "Farbwechsel";

            sTapToChoose = "Antippen, um die Farbe zu wählen";

            sYouReached = "Erreicht";

            sYouEarned = "Verdient";

            sOn = "Ein";

            sOff = "Aus";

            sGetPermanent = "permanente";

            sUnlockCupsCarMoreMany = "Gewinne <1> weitere Cups, um diesen Wagen freizuschalten";

            sUnlockCupsCarMoreOne = "Gewinne <1> weiteren Cup, um diesen Wagen freizuschalten";

            sUnlockCupsCarFirstMany = "Gewinne <1> Cups, um diesen Wagen freizuschalten";

            sUnlockCupsCarFirstOne = "Gewinne <1> Cup, um diesen Wagen freizuschalten";

            sUnlockCupsLevelMoreMany = "Gewinne <1> weitere Cups, um dieses Level freizuschalten";

            sUnlockCupsLevelMoreOne = "Gewinne <1> weiteren Cup, um dieses Level freizuschalten";

            sUnlockCupsLevelFirstMany = "Gewinne <1> Cups, um dieses Level freizuschalten";

            sUnlockCupsLevelFirstOne = "Gewinne <1> Cup, um dieses Level freizuschalten";

            sAchievementDescriptionDrift = "Drifte <1>s lang in <2>";

            sAchievementDescriptionJump = "Springe <1>s lang in <2>";

            sDrift = "driften";

            sJump = "springen";

            // <2> comes first here. Replacing by number still places the seconds and the name
            // correctly.
            sTipChallenge = "Herausforderung: <2>s <1>";

            sCompleted = "Gemeistert";

            sReward = "Bonus";

            sAutoSelectMessageCombo = "Gewinne einen neuen Cup mit einem anderen Wagen & Level";

            sAutoSelectMessageCar = "Gewinne neue Cups mit einem neuen Wagen";

            sAutoSelectMessageLevel = "Gewinne neue Cups auf einem neuen Level";

            sRewardMessageWonCup = "Du hast einen neuen Cup gewonnen";

            sIAPFailure = "Store-Verbindung gescheitert - bitte erneut versuchen!";

            sPurchasing = "Bitte warte einen Augenblick...";

            sCoins = "Münzen";

            sCredits11 = "Spieldesign, Programmierung, Künstlerische Leitung";

            sCredits21 = "Wagendesign & Modelle";

            sSubscriptionsCoinsMessage = "Deine Münzen";

            sGames = "Spiele";

            sShow = "öffnen";
        }
        else
        {
            // Reached for GameLanguage.None and for any integer cast to GameLanguage outside 1 to
            // 9 plus 0. The profile records English, but no English texts are assigned, so the
            // translated fields keep their previous values. On a first call they stay empty,
            // sNewBest stays null, and sCarNames still has ten empty entries, so the lines below
            // build "Own a black " with nothing after it rather than throwing.
            Profile.mLanguage = GameLanguage.English;
            KitDebugInfo.e("Unknown language");
        }

        // These three read sCarNames after the language branch above has replaced that array, so
        // they name the cars in the new language.
        sAchievementDescriptionBlackCar = "Own a black " + sCarNames[9];
        sAchievementDescriptionWhiteCar = "Own a white " + sCarNames[4];
        sAchievementDescriptionRedCar = "Own a red " + sCarNames[6];

        // Runs after every field, including the three colour-car descriptions, has been assigned,
        // so anything it reads sees the new language. It also runs after the unknown-language
        // path.
        AchievementsManager.onLanguageUpdate();
    }

    /// <summary>
    /// Returns each language's name in that language's own script, fixed text that does not depend
    /// on the current language. For example, it returns "Español" even while English is active.
    /// None and unlisted values fall through to an empty string.
    /// </summary>
    public static string getLanguageName(GameLanguage lang_)
    {
        if(lang_ == GameLanguage.English){
            return "English";
        }
        else if(lang_ == GameLanguage.ChineseSimplified){
            return "中文简体";
        }else if(lang_ == GameLanguage.ChineseTraditional){
            return "中文繁體";
        }
        else if(lang_ == GameLanguage.Korean){
            return "한국의";
        }
        else if(lang_ == GameLanguage.Japanese){
            return "日本語";
        }
        else if(lang_ == GameLanguage.Brazilian){
            return "Português";
        }
        else if(lang_ == GameLanguage.Spanish){
            return "Español";
        }
        else if(lang_ == GameLanguage.German){
            return "Deutsche";
        }
        else if(lang_ == GameLanguage.French){
            return "Français";
        }
        else if(lang_ == GameLanguage.Italian){
            return "Italiano";
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns the Android cloud text for every call, so sCloudSynched_iOS is not reachable through
    /// this method.
    /// </summary>
    public static string getCloudSynchMessage()
    {
        return sCloudSynched_Android;
    }

    /// <summary>
    /// Treats -1 as "no level" and returns an empty string before any array access. Any other index
    /// goes through getLevelNameShort with no_spaces_ false, so names keep their spaces: "Picos
    /// Nórdicos" stays two words in the Brazilian title.
    /// </summary>
    public static string getLeaderboardTitle(int level_index_)
    {
        if(level_index_ == -1){
            return string.Empty;
        }
        return sLeaderboardTitleWorldRankYes.Replace("<1>", getLevelNameShort(level_index_, false));
    }

    /// <summary>
    /// Builds the text from the enabled parts in a fixed order: prefix, 1-based number, colon, one
    /// space, name. In English, index 2 with every flag true gives "Level 3: Nordpeaks". With
    /// prefix_ false it gives "3: Nordpeaks". With name_ false it gives "Level 3: " with a trailing
    /// space.
    /// </summary>
    public static string getLevelName(int level_index_, bool prefix_, bool index_, bool name_, bool dots_)
    {
        string s = string.Empty;

        if(prefix_){
            s = sLevel + " ";
        }

        if(index_){
            // Adds 1 because level indices start at 0 but players see numbers from 1. Index 0
            // shows as 1 and index 9 as 10.
            s += (level_index_ + 1);
        }

        if(dots_){
            s += ":";
        }

        // The space is always added, so with every flag false the result is a single space. With
        // name_ false it ends with a trailing space.
        s += " ";

        if(name_){
            // Runs only when name_ is true, so an out-of-range index throws here only if the name
            // is requested.
            s += sLevelNames[level_index_];
        }

        return s;
    }

    /// <summary>
    /// Returns just the level name, with no prefix or number. With no_spaces_ true it first passes
    /// the name through KitUtil.removeSpaces. The index must be 0 to 9.
    /// </summary>
    public static string getLevelNameShort(int level_index_, bool no_spaces_)
    {
        string name = sLevelNames[level_index_];

        if(no_spaces_){
            name = KitUtil.removeSpaces(name);
        }

        return name;
    }

    /// <summary>
    /// Always includes the sCar prefix and the 1-based number, unlike getLevelName, which lets the
    /// caller drop them. In English, index 4 with dots_ true gives "Car 5: Royale", and with dots_
    /// false it gives "Car 5 Royale".
    /// </summary>
    public static string getCarName(int car_index_, bool dots_)
    {
        string s = sCar + " " + (car_index_ + 1);

        if(dots_){
            s += ":";
        }

        s += " ";

        s += sCarNames[car_index_];

        return s;
    }

    /// <summary>
    /// Returns just the car name, optionally passed through KitUtil.removeSpaces. An index outside
    /// 0 to 9 throws.
    /// </summary>
    public static string getCarNameShort(int car_index_, bool no_spaces_)
    {
        string name = sCarNames[car_index_];
        
        if(no_spaces_){
            name = KitUtil.removeSpaces(name);
        }
        return name;
    }

    public static string getConfirmUnlockLevel(int level_index_)
    {
        return sUnlock + " " + getLevelName(level_index_, true, true, true, true) + "?";
    }

    public static string getConfirmUnlockCar(int car_index_)
    {
        return sUnlock + " " + getCarName(car_index_, true) + "?";
    }

    /// <summary>
    /// cars_ chooses the car or level set, first_ the first or more wording, and cups_ == 1 the
    /// singular. Any other count, including 0 and negative values, gets the plural. The template
    /// comes back with &lt;1&gt; unreplaced, and cups_ is used only for this choice.
    /// </summary>
    public static string getCupsMessage(int cups_, bool cars_, bool first_)
    {
        if(cars_)
        {
            if(first_){
                return cups_ == 1 ? sUnlockCupsCarFirstOne : sUnlockCupsCarFirstMany;
            }else{
                return cups_ == 1 ? sUnlockCupsCarMoreOne : sUnlockCupsCarMoreMany;
            }
        }
        else
        {
            if(first_){
                return cups_ == 1 ? sUnlockCupsLevelFirstOne : sUnlockCupsLevelFirstMany;
            }else{
                return cups_ == 1 ? sUnlockCupsLevelMoreOne : sUnlockCupsLevelMoreMany;
            }
        }
    }

    /// <summary>
    /// The result is sWinThisCup with its placeholder replaced by the distance formatted by
    /// Util.getDistanceFormattedKM, with false passed as that method's second argument.
    /// </summary>
    public static string getCupMessage(int distance_, bool first_)
    {
        string s = first_ ? sWinThisCup : sWinThisCup;
    
        // Every <1> is replaced; each language's text holds it once.
        return s.Replace("<1>", Util.getDistanceFormattedKM(distance_, false));
    }

    /// <summary>
    /// Joins three texts on separate lines. In English it returns "Success!\nDouble Coins
    /// activated. \nThank you!", with a space before the second newline that the no-ads version
    /// does not have.
    /// </summary>
    public static string getMessagePurchaseSuccessDoubleCoins()
    {
        return sSuccess + "\n" + sDoubleCoinsOn + " \n" + sThankYou;
    }
    
    /// <summary>
    /// In English it returns "Success!\nAds are now disabled.\nThank you!". The middle line comes
    /// from the shared block, so it is English in every language.
    /// </summary>
    public static string getMessagePurchaseSuccessNoAds()
    {
        return sSuccess + "\n" + sNoAdsOn + "\n" + sThankYou;
    }

    /// <summary>
    /// Reads Profile.mLanguage, so it reflects the last changeLanguage call, or English after an
    /// unrecognized value. It is true only for the two Chinese members.
    /// </summary>
    public static bool isChinese()
    {
        return Profile.mLanguage == GameLanguage.ChineseSimplified || Profile.mLanguage == GameLanguage.ChineseTraditional;
    }

    /// <summary>
    /// The Chinese path returns only the sYouGotCoins line, with &lt;1&gt; replaced by the number
    /// formatted by KitUtil.getNumberFormatted. The other path ignores coins_ and returns three
    /// lines: sSuccess, sYouGotCoins and sThankYou.
    /// </summary>
    public static string getMessagePurchaseSuccessCoins(int coins_)
    {
        //some languages have a space vs a ":" before they insert the coins, so use fixed value just to be safe
        if(isChinese()){
            return sYouGotCoins.Replace("<1>", KitUtil.getNumberFormatted(coins_));
        }else{
            return sSuccess + "\n" + sYouGotCoins + "\n" + sThankYou;
        }

    }

    /// <summary>
    /// Reads the coin amount from the first entry of Profile.mItemCoinPack, which must exist. It
    /// formats the amount with KitUtil.getNumberFormattedPlus and puts it into sPackOn. The result
    /// is sSuccess, a space, the filled sentence, a newline and sThankYou.
    /// </summary>
    public static string getMessagePurchaseSuccessPack()
    {
        int coins = Profile.mItemCoinPack[0].getCurrencyAmount();

        string coins_text = KitUtil.getNumberFormattedPlus(coins);
        
        string pack_on = sPackOn.Replace("<1>", coins_text);
        
        return sSuccess + " " + pack_on + "\n" + sThankYou;
    }

    /// <summary>
    /// A null challenge gives an empty string. Otherwise it returns "Completed: " followed by the
    /// challenge's getDescription(), in the English form "Completed: " plus the description.
    /// </summary>
    public static string getRewardMessageChallengeCompleted(VRAchievement challenge_)
    {
        if(challenge_ == null){
            return string.Empty;
        }else{
            return sCompleted + ": " + challenge_.getDescription();
        }
    }
    
    /// <summary>
    /// In English, first_ true gives "Completed: Your first Cup!" and first_ false gives
    /// "Completed: You won a new Cup".
    /// </summary>
    public static string getRewardMessageCupWon(bool first_)
    {
        return sCompleted + ": " + (first_ ? sYourFirstCup : sRewardMessageWonCup);
    }

    /// <summary>
    /// Overwrites all three ref arguments and ignores their incoming values. The label is always
    /// sYouNeed, the amount is coins_ formatted by KitUtil.getNumberFormattedPlus, and the purpose
    /// depends on reason_. In English, reason Car with 300 coins gives "You need", the formatted
    /// 300, and "to unlock the car". Any reason not listed sets the purpose to an empty string.
    /// </summary>
    public static void getYouNeedInfo(ref string label_, ref string amount_, ref string purpose_, UICurrencyOpen.NeedReason reason_, int coins_)
    {
        label_ = sYouNeed;
        amount_ = KitUtil.getNumberFormattedPlus(coins_);

        switch(reason_)
        {
        case UICurrencyOpen.NeedReason.Car:
            purpose_ = sMoreToUnlockCar;
            break;
        case UICurrencyOpen.NeedReason.Level:
            purpose_ = sMoreToUnlockLevel;
            break;
        case UICurrencyOpen.NeedReason.Upgrade:
            purpose_ = sMoreToUpgrade;
            break;
        case UICurrencyOpen.NeedReason.CarCustomize:
            purpose_ = sMoreToChangeColor;
            break;
        default:
            purpose_ = string.Empty;
            break;
        }
    }

    /// <summary>
    /// Converts the number from DefinesRemote.getAdsExplainedWithoutAds with ToString and puts it
    /// into every &lt;1&gt; of sWatchTitle. The title text is English in every language.
    /// </summary>
    public static string getAdsExplainedWatchTitle()
    {
        return sWatchTitle.Replace("<1>", DefinesRemote.getAdsExplainedWithoutAds().ToString());
    }

    /// <summary>
    /// Returns an empty string on every call, as do the privacy policy and terms methods below.
    /// </summary>
    public static string getURL_EULA()
    {
        return string.Empty;
    }
    
    
    public static string getURL_PrivacyPolicy()
    {
        return string.Empty;
    }
    
    public static string getURL_TOS()
    {
        return string.Empty;
    }
}
