using System;
using UnityEngine;

public class Tools
{
    /// <summary>
    /// This is a debug helper. It parses run log lines that contain "reached", "earned", "lvl" and
    /// "car" from the UI text file, and prints a 10 by 10 table of distances in km, indexed by
    /// level and car.
    /// </summary>
    public static void dispayCupDistancesFromRuns()
    {
        string sSearchReached = "reached";
        string sSearchEarned = "earned";
        string sSearchLevel = "lvl";
        string sSearchCar = "car";
        KitDebugInfo.d("=== BEGIN === Tools.dispayCupDistancesFromRuns");

        int nRawDistance, nDistance, nStarIndex, nCarIndex, nCupMax, nCarMax, nCupIndex, nCarIndex2;
        string s, num;
        int[,] mDistances;
        float fDistance;

        string[] lines = UIManager.pThis.textFile.text.Split('\n');
        mDistances = new int[Defines.nLevels, Defines.nCars];
        foreach (string line in lines)
        {
            if (line.IndexOf(sSearchReached) == -1)
                continue;

            nStarIndex = line.IndexOf(sSearchReached) + sSearchReached.Length;
            nCarIndex = line.IndexOf(sSearchEarned, nStarIndex);
            // The offsets skip the separator after each keyword and the characters before the next
            // keyword. They depend on the exact line layout.
            num = line.Substring(nStarIndex + 1, nCarIndex - nStarIndex - 4);
            num = num.Replace(",", string.Empty);
            Int32.TryParse(num, out nRawDistance);
            // The first 1000 of the raw distance is subtracted, and the rest is rounded to
            // thousands. For example, 12,600 gives 11.6, which rounds to 12.
            fDistance = (nRawDistance - 1000) / 1000.0f;
            nDistance = (int)Mathf.Round(fDistance);


            nStarIndex = line.IndexOf(sSearchLevel) + sSearchLevel.Length;
            nCarIndex = line.IndexOf(sSearchCar, nStarIndex);
            num = line.Substring(nStarIndex + 1, nCarIndex - nStarIndex - 2);
            Int32.TryParse(num, out nCupMax);


            nStarIndex = line.IndexOf(sSearchCar) + sSearchCar.Length;
            nCarIndex = line.IndexOf(",", nStarIndex);
            num = line.Substring(nStarIndex + 1, nCarIndex - nStarIndex - 1);
            Int32.TryParse(num, out nCarMax);

            // A level or car outside 0 to 9 throws here. When a parse fails, the value is 0 and
            // the entry goes to row or column 0.
            mDistances[nCupMax, nCarMax] = nDistance;
        }


        s = string.Empty;
        for (nCupIndex = 0; nCupIndex < Defines.nLevels; nCupIndex++)
        {
            s += "\"";
            for (nCarIndex2 = 0; nCarIndex2 < Defines.nCars; nCarIndex2++)
            {
                s += mDistances[nCupIndex, nCarIndex2].ToString("00") + (nCarIndex2 < 9 ? ", " : string.Empty);
            }
            s += "\", // Level " + nCupIndex.ToString("00") + "\n";
        }
        KitDebugInfo.d("Cup Distances in Km:\n" + s + "\n");
        KitDebugInfo.d("=== END === Tools.dispayCupDistancesFromRuns");
    }
}
