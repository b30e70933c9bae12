/*
 * Debug helper that reads run log lines from UIManager's text asset and prints a table of
 * distances in kilometers, one row per level and one column per car. Each line containing
 * "reached" yields a distance, a level index and a car index, each taken from the text after a
 * fixed marker. Later lines overwrite earlier ones for the same level and car.
 */
using System;
using UnityEngine;

public class Tools
{
    public static void dispayCupDistancesFromRuns()
    {
        string sSearchReached = "reached";
        string sSearchEarned = "earned";
        string sSearchLevel = "lvl";
        string sSearchCar = "car";
        KitDebugInfo.d("=== BEGIN === Tools.dispayCupDistancesFromRuns");

        int nRawDistance, nDistance, nValueStart, nValueEnd, nLevelIndex, nCarIndex, nLevel, nCar;
        string s, sValue;
        int[,] mDistances;
        float fDistance;

        string[] lines = UIManager.pThis.textFile.text.Split('\n');
        mDistances = new int[Defines.nLevels, Defines.nCars];
        foreach (string line in lines)
        {
            if (line.IndexOf(sSearchReached) == -1)
                continue;

            // The distance text starts one character after the marker and leaves out the last four
            // characters before "earned". Thousands separators are removed before parsing.
            nValueStart = line.IndexOf(sSearchReached) + sSearchReached.Length;
            nValueEnd = line.IndexOf(sSearchEarned, nValueStart);
            sValue = line.Substring(nValueStart + 1, nValueEnd - nValueStart - 4);
            sValue = sValue.Replace(",", string.Empty);
            Int32.TryParse(sValue, out nRawDistance);
            // Subtracts 1000 from the raw value, divides by 1000 and rounds: a raw 43600 gives
            // 42.6, stored as 43. A failed parse leaves 0, which gives -1.
            fDistance = (nRawDistance - 1000) / 1000.0f;
            nDistance = (int)Mathf.Round(fDistance);


            // Level and car indexes must fall within Defines.nLevels and Defines.nCars or the
            // array write throws; an unparsable value becomes index 0.
            nValueStart = line.IndexOf(sSearchLevel) + sSearchLevel.Length;
            nValueEnd = line.IndexOf(sSearchCar, nValueStart);
            sValue = line.Substring(nValueStart + 1, nValueEnd - nValueStart - 2);
            Int32.TryParse(sValue, out nLevelIndex);


            nValueStart = line.IndexOf(sSearchCar) + sSearchCar.Length;
            nValueEnd = line.IndexOf(",", nValueStart);
            sValue = line.Substring(nValueStart + 1, nValueEnd - nValueStart - 1);
            Int32.TryParse(sValue, out nCarIndex);

            mDistances[nLevelIndex, nCarIndex] = nDistance;
        }


        s = string.Empty;
        for (nLevel = 0; nLevel < Defines.nLevels; nLevel++)
        {
            s += "\"";
            for (nCar = 0; nCar < Defines.nCars; nCar++)
            {
                // Each distance is printed with at least two digits, and a separator follows every
                // car index below 9.
                s += mDistances[nLevel, nCar].ToString("00") + (nCar < 9 ? ", " : string.Empty);
            }
            s += "\", // Level " + nLevel.ToString("00") + "\n";
        }
        KitDebugInfo.d("Cup Distances in Km:\n" + s + "\n");
        KitDebugInfo.d("=== END === Tools.dispayCupDistancesFromRuns");
    }
}
