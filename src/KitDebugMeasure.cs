/*
 * Records labelled snapshots of real time and managed heap size, then logs how each step between
 * consecutive snapshots contributed. Call snapshot at each point of interest, then reportTime or
 * reportMemory. A disabled instance does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class KitDebugMeasure
{
    private bool bEnabled;
    private string sLabel;
    private List<string> mLabels;
    private List<float> mTimesSec;
    private List<float> mAllocatedKB;

    public KitDebugMeasure(string label_, bool enabled_)
    {
        bEnabled = enabled_;
        sLabel = label_;
        mLabels = new List<string>();
        mTimesSec = new List<float>();
        mAllocatedKB = new List<float>();
    }

    /// <summary>
    /// Total is the last value minus the first. Each step is labelled "later-earlier". Time steps
    /// show as percent of the total; memory steps show in KB. For example, times 1.0, 1.5 and 3.0
    /// labelled a, b and c give total 2.0, b-a=25.0% and c-b=75.0%. Fewer than two snapshots yield
    /// an empty string.
    /// </summary>
    private string report(List<float> list_, bool time_)
    {
        if (!bEnabled)
        {
            return string.Empty;
        }
        if (list_ == null)
        {
            return string.Empty;
        }

        int count = list_.Count;
        if (count < 2)
        {
            return string.Empty; //No delta values yet
        }

        float total = list_[count - 1] - list_[0];

        string report = "[DebugMeasure: " + sLabel + "]: total=";
        if (time_)
        {
            report = report + KitUtil.getTimeFormattedMinSecDec(total, true) + "s, ";
        }
        else
        {
            report = report + KitUtil.getNumberFormatted((int)total) + "K, ";
        }

        for (int i = 0; i < count - 1; i++)
        {
            float delta = list_[i + 1] - list_[i];

            report = report + mLabels[i + 1] + "-" + mLabels[i] + "=";
            if (time_)
            {
                float percent = 100.0f * delta / total;
                report = report + percent.ToString("00.0") + "%";
            }
            else
            {
                report = report + KitUtil.getNumberFormatted((int)delta) + "K";
            }

            if (i < (count - 2))
            {
                report = report + ", ";
            }
        }

        return report;
    }

    public void snapshot(string label_)
    {
        if (!bEnabled)
        {
            return;
        }
        if (mTimesSec == null)
        {
            return;
        }

        mLabels.Add(label_);
        mTimesSec.Add(Time.realtimeSinceStartup);
        // GetTotalMemory(false) returns bytes without forcing a collection. The integer division
        // truncates to whole KB before storing.
        mAllocatedKB.Add(GC.GetTotalMemory(false) / 1024);
    }

    /// <summary>
    /// Indexes the raw lists directly, so indices must refer to recorded snapshots.
    /// </summary>
    public float getTime(int index1_, int index2_)
    {
        return mTimesSec[index2_] - mTimesSec[index1_];
    }

    public float getMemoryKB(int index1_, int index2_)
    {
        return mAllocatedKB[index2_] - mAllocatedKB[index1_];
    }

    public void reportTime()
    {
        if (!bEnabled)
        {
            return;
        }
        KitDebugInfo.d("\n" + report(mTimesSec, true) + "\n");
    }

    public void reportMemory()
    {
        if (!bEnabled)
        {
            return;
        }
        KitDebugInfo.d("\n" + report(mAllocatedKB, false) + "\n");
    }
}
