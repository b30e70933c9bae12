/*
 * Stores game data in two ways: levels as binary Resources assets, and the player profile as one
 * encoded string in PlayerPrefs. Storage loads and saves each level as two assets, a properties
 * part and a track part, and hands the opened reader or writer to WorldProperties or World to read
 * or fill. It also remembers the name of the last level it tried to load, which inGarage checks.
 * StorageBase keeps one shared key/value dictionary: callers run initialize once, then either
 * saveBegin, the save calls and saveEnd to write, or loadBegin, the load calls and loadEnd to
 * read. saveEnd packs the pairs into base64 with a hex character sum and sends the result to cloud
 * save and PlayerPrefs; loadBegin reverses this and rejects strings whose sum does not match.
 */
using UnityEngine; 
using System.IO; 
using System;
using System.Collections.Generic;

//-----------------------------------------------------------------
//-----------------------------------------------------------------
public class Storage : StorageBase
{
    /// <summary>
    /// Set only through setLast, which the private loadLevel calls before it tries to read, so it
    /// holds the name even when that load fails; it stays empty until the first load.
    /// </summary>
    static string sLastLoadedLevelName = string.Empty;
    public static string sPostfixLevelProperties = "_properties";
    public static string sPostfixLevelTrack = "_track";

    //-----------------------------------------------------------------
    public static void setLast(string s_)
    {
        // Loads of WorldEditor.sTemp leave the remembered name unchanged, so getLast and inGarage
        // keep reporting the level loaded before it.
        if (s_ == WorldEditor.sTemp)
            return;
        sLastLoadedLevelName = s_; 
    }

    //-----------------------------------------------------------------
    public static string getLast()
    { 
        return sLastLoadedLevelName;
    }

    //-----------------------------------------------------------------
    static string getFileName(string name_, StorageType type_)
    {
        // Any type other than LevelProperties gets the track postfix, so "level" maps to
        // "level_properties" or "level_track".
        if (type_ == StorageType.LevelProperties)
            return name_ + sPostfixLevelProperties;
        else
            return name_ + sPostfixLevelTrack;
    }
    
    //-----------------------------------------------------------------
    static bool loadLevel(string name_, StorageType type_)
	{
        // Runs before the asset lookup, so a missing asset still changes the remembered name.
        setLast(name_); 

        name_ = getFileName(name_, type_);


        BinaryReader pReader_;
        
        // Levels are read only from Resources assets, where saveLevel writes them.
        TextAsset pTextAsset_ = Resources.Load(name_) as TextAsset;
        // Resources.Load takes the name without the ".bytes" extension that saveLevel adds.
        if (pTextAsset_ == null)
        {
            KitDebugInfo.e("null TextAsset: file_name_=" + name_); 
            return false;
        }

        Stream pStream_ = new MemoryStream(pTextAsset_.bytes);

        if (pStream_ == null)
        {
            KitDebugInfo.e("null MemoryStream: file_name_=" + name_);
            return false;
        }

        

        pReader_ = new BinaryReader(pStream_);
        if (pReader_ == null)
        {
            KitDebugInfo.e("null BinaryReader: file_name_=" + name_);
            return false;
        }
        
        // Only IOException is caught here; other exceptions from the World readers propagate to
        // the caller, and an unknown type is logged but still returns true.
        try
        {
            if (type_ == StorageType.LevelProperties)
                WorldProperties.loadLevel(pReader_);
            else
                if (type_ == StorageType.LevelTrack)
                World.loadLevel(pReader_);
            else
                KitDebugInfo.d("Unknown type");
        }
        catch (IOException e)
        {
	        KitDebugInfo.e( "Cannot read: " + e.Message + ", file_name_=" + name_);
            return false;
        }
        pReader_.Close();

        return true;
    }

    //-----------------------------------------------------------------
    static void saveLevel(string file_name_, StorageType type_)
    {
        // Written where loadLevel's Resources.Load finds it, under the same name getFileName gives.
        BinaryWriter pWriter_ = new BinaryWriter(File.Create(Application.dataPath + "/Resources/" + getFileName(file_name_, type_) + ".bytes"));
        // Every type other than LevelProperties is written as track data, matching getFileName.
        if (type_ == StorageType.LevelProperties)
            WorldProperties.saveLevel(pWriter_);
        else
            World.saveLevel(pWriter_);
        pWriter_.Close();
    }

    //-----------------------------------------------------------------
    public static void saveProfile()
    {
        Profile.save();

        PlayerPrefs.Save();

        KitDebugInfo.d("saveProfile()");
    }

    //-----------------------------------------------------------------
    public static void deleteProfile()
    {
        PlayerPrefs.DeleteAll();

        KitDebugInfo.d("deleteProfile()");
    }

    //-----------------------------------------------------------------
    public static void loadProfile()
	{
        KitDebugInfo.d("loadProfile() BEGIN");

        if (DebugInfo.bDeleteProfile)
            deleteProfile();

        int disk_version_ = Profile.getDiskStorageVersion();
        
        // A missing or older stored version sends the game through onFirstRun instead of reading
        // the profile with Profile.load.
        if (disk_version_ != Defines.nCurrentStorageVersion)
            GameManager.pThis.onFirstRun();    
        else
             Profile.load();

        // Runs on both paths, so the local and cloud values are compared even right after
        // first-run setup.
        Profile.getBestValuesBetweenLocalAndCloudSaves();
        
        DebugInfo.onProfileLoad();

        KitDebugInfo.d("loadProfile() END: disk storage version=" + disk_version_  +
            ", current storage version=" + Defines.nCurrentStorageVersion);
	}

    //-----------------------------------------------------------------
    public static void saveLevel(string filename_)
    {
        KitDebugInfo.d("Storage.saveLevel: " + filename_ + ", " + filename_);

        // Properties are saved before the track, the same order loadLevel reads them in.
        saveLevel(filename_, StorageType.LevelProperties);
        saveLevel(filename_, StorageType.LevelTrack);
    }

    //-----------------------------------------------------------------
    public static void loadLevel(string filename_)
    {
        // The success flags of both private loads are discarded, so a missing properties asset
        // does not stop the track load.
        loadLevel(filename_, StorageType.LevelProperties);
        loadLevel(filename_, StorageType.LevelTrack);
    }
   
    //-----------------------------------------------------------------
    public static void saveLevel(int level_index_)
    {
        saveLevel(Defines.sTrackPrefix + level_index_);
    }
    
    //-----------------------------------------------------------------
    public static void loadLevel(int level_index_)
    {
        // The index is recorded in the profile before the load, so it changes even if the assets
        // are missing.
        Profile.setLastLevelLoaded(level_index_);

        // The asset name is Defines.sTrackPrefix followed by the index in decimal, so index 3
        // gives Defines.sTrackPrefix + "3".
        loadLevel(Defines.sTrackPrefix + level_index_);
    }

    /// <summary>
    /// Loads the garage level straight through the private loader in the same order as
    /// loadLevel(string); because setLast records its name, inGarage then returns true.
    /// </summary>
    public static void loadLevelGarage()
    {
        KitDebugInfo.d("Storage.loadLevelGarage");

        loadLevel(Defines.sTrackGarage, StorageType.LevelProperties);
        loadLevel(Defines.sTrackGarage, StorageType.LevelTrack);
    }

    public static bool inGarage()
    {
        return (sLastLoadedLevelName == Defines.sTrackGarage);
    }
}
//-----------------------------------------------------------------
//-----------------------------------------------------------------
public class StorageBase
{
    /// <summary>
    /// Width of the checksum in hex digits; extractSum splits off exactly this many trailing
    /// characters.
    /// </summary>
    const int nSumLength = 6;

    const string mPrefsKey = "unovWvwvWvmwvp3f93f";
    const char mSeparator = ';';
    /// <summary>
    /// Null until initialize runs, so every save and load call depends on initialize having been
    /// called first.
    /// </summary>
    static Dictionary<string, string> mDict = null;

    static string sLocalSave = string.Empty;

    static string dictionaryToString(Dictionary<string, string> dict_)
    {
        string d_ = string.Empty;

        foreach (KeyValuePair<string, string> key_val_ in dict_)
        {
            // Each key and each value is followed by one separator, so {a:1, b:2} becomes
            // "a;1;b;2;".
            d_ += key_val_.Key + mSeparator + key_val_.Value + mSeparator;
        }

        return d_;
    }

    static bool stringToDictionary(Dictionary<string, string> dict_, string input_)
    {
      if (dict_ ==  null)
          return false;

      if (string.IsNullOrEmpty(input_))
          return false;

      dict_.Clear();

      // The trailing separator is trimmed before splitting, so "a;1;b;2;" gives four parts, read
      // as pairs a=1 and b=2; an odd count is rejected after the dictionary has already been
      // cleared.
      string[] arr_ = input_.TrimEnd(mSeparator).Split(mSeparator);
      int t, l = arr_.Length;

      if ((l % 2) != 0)
      {
          KitDebugInfo.e("String splits not even: " + l);
          return false;
      }
      for (t = 0; t < l; t += 2) 
          dict_.Add(arr_[t], arr_[t + 1]);

      return true;
    }

    static string encToBase64(string str_)
    {
        byte[] arr_ = System.Text.Encoding.UTF8.GetBytes(str_);
        return System.Convert.ToBase64String(arr_);
    }

    static string decFromBase64(string str_)
    {
        byte[] arr_ = System.Convert.FromBase64String(str_);
        return System.Text.Encoding.UTF8.GetString(arr_);
    }

    public static string makeSum(string str_)
    {
        int from_, count_ = str_.Length;
        int sum_ = 0;
        for (from_ = 0; from_ < count_; from_++)
            sum_ += str_[from_];
        // Formats the sum as lowercase hex padded to at least six digits, so 131 becomes "000083".
        return sum_.ToString("x" + nSumLength.ToString());
    }

    static string insertSum(string input_str_, string input_sum_)
    {
        return input_str_ + input_sum_;
    }

    //-----------------------------------------------------------------
    
    static void extractSum(string input_, ref string output_str_, ref string output_sum_)
    {
        // The last nSumLength characters are taken as the stored sum and everything before them as
        // the data.
        output_str_ = input_.Substring(0, input_.Length - nSumLength);
        output_sum_ = input_.Substring(input_.Length - nSumLength);
    }

    //-----------------------------------------------------------------
    public static void initialize()
    {
        mDict = new Dictionary<string, string>();
    }

    //-----------------------------------------------------------------
     
    public static bool convertSaveToDictionary(Dictionary<string, string> pDict_, string save_)
    {
        if (pDict_ == null)
            return false;

        if (string.IsNullOrEmpty(save_))
            return false;

        try
        {
            string data_base64_ = string.Empty; // user data
            string stored_sum_ = string.Empty; // sum
            string data_ = string.Empty; // user data(raw)
            string sum_ = string.Empty;

            // The outer base64 layer is removed first, leaving the inner base64 data followed by
            // the sum that saveEnd appended.
            save_ = decFromBase64(save_);

            extractSum(save_, ref data_base64_, ref stored_sum_);

            // The sum is recomputed over the inner base64 text, the same text saveEnd summed, so
            // the two match only if that text and its sum are unchanged.
            sum_ = makeSum(data_base64_);
            if (sum_ != stored_sum_)
                return false;

            data_ = decFromBase64(data_base64_);
            // Bad base64 or a string shorter than the sum throws inside this try and ends as
            // false.
            return stringToDictionary(pDict_, data_);
        }
        catch (Exception e)
        {
            KitDebugInfo.e("convertSaveToDictionary: error: " + e.Message);
            return false;
        }
    }

    //-----------------------------------------------------------------
    public static void saveBegin()
    {
        // Clears the shared dictionary, so the next saveEnd writes only the values added after
        // this call.
        mDict.Clear();
    }

    //-----------------------------------------------------------------
    public static void saveFloat(string id_, float data_)
    {
        // The invariant culture keeps the decimal point fixed, matching the parse in loadFloat.
        mDict.Add(id_, data_.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
    }

    //-----------------------------------------------------------------
    public static void saveInt(string id_, int data_)
    {
        // Saving the same id twice before saveEnd throws from Dictionary.Add.
        mDict.Add(id_, data_.ToString());
    }

    //-----------------------------------------------------------------
    public static void saveBool(string id_, bool data_)
    {
        mDict.Add(id_, (data_ == false) ? "0" : "1");
    }

    //-----------------------------------------------------------------
    public static void saveEnd()
    {
        try
        {
            string pairs_ = string.Empty;
            string pairs_base64_ = string.Empty;
            string sum_ = string.Empty;
            string save_ = string.Empty;

            pairs_ = dictionaryToString(mDict);
            pairs_base64_ = encToBase64(pairs_);
            sum_ = makeSum(pairs_base64_);
            save_ = insertSum(pairs_base64_, sum_);
            // A second base64 layer wraps the data together with its sum, which is what
            // convertSaveToDictionary unwraps first.
            save_ = encToBase64(save_);

            PluginCloudSave.saveToCloud(save_);

            // The same string goes to the cloud, to PlayerPrefs and to sLocalSave, so getLocalSave
            // returns exactly what was last written.
            PlayerPrefs.SetString(mPrefsKey, save_);
            sLocalSave = save_;
        }
        catch (Exception e)
        {
            KitDebugInfo.e("saveEnd: error: " + e.Message);
        }
    }

	//-----------------------------------------------------------------
    public static void loadBegin()
    {
        // PlayerPrefs.GetString returns an empty string when the key is absent, and
        // convertSaveToDictionary rejects that.
        string pref_ = PlayerPrefs.GetString(mPrefsKey);

        // sLocalSave changes only when the stored string decodes and passes its sum check.
        if (convertSaveToDictionary(mDict, pref_))
            sLocalSave = pref_;
    }

    public static void loadBegin(string save_)
    {
        // Unlike the overload above, this leaves sLocalSave unchanged, and its result is ignored.
        convertSaveToDictionary(mDict, save_);
    }
    //-----------------------------------------------------------------
    public static float loadFloat(string id_, float default_if_not_found_)
    {
        // The default is used only for a missing key; a value that is present but cannot be parsed
        // throws.
        if (!mDict.ContainsKey(id_))
            return default_if_not_found_;

        float val_ = float.Parse(mDict[id_], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
        return val_;
    }

    //-----------------------------------------------------------------
    public static int loadInt(string id_, int default_if_not_found_)
    {
        if (!mDict.ContainsKey(id_))
            return default_if_not_found_;
        
        int val_ = int.Parse(mDict[id_]);
        return val_;
    }

    //-----------------------------------------------------------------
    public static bool loadBool(string id_, bool default_if_not_found_)
    {
        if (!mDict.ContainsKey(id_))
            return default_if_not_found_;

        // Only the value 1 reads as true; any other integer reads as false.
        bool val_ = ((int.Parse(mDict[id_]) == 1) ? true : false);
        return val_;
    }

    //-----------------------------------------------------------------
    public static void loadEnd() 
    {
    }

    //-----------------------------------------------------------------

    public static string getLocalSave()
    {
        return sLocalSave;
    }

    public static bool validateLoadString(string data_)
    {
        // Only null and empty strings are rejected here; the checksum is tested later in
        // convertSaveToDictionary.
        if (string.IsNullOrEmpty(data_))
            return false;  

        return true;
    }
}
