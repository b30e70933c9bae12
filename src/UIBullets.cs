/*
 * Row of indicator bullets that highlights the index returned by a delegate. initialize spawns the
 * bullets and arranges them by mode, and Update polls the delegate to redraw the highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBullets : UIBaseModule
{
    public GameObject prefabBullet;
    public RectTransform container;
    public Sprite bulletOn, bulletOff;

    private int nBullets;
    private Delegate_int_void mDelegateGetSelectedIndex;

    /// <summary>
    /// 50 / 1000 gives 0.05 seconds between refreshes.
    /// </summary>
    private static float fUpdateUIFrequency = 50 * 1 / (float)1000;
    private float fUpdateUILast = 0;

    public enum Mode { Cars, Levels, Achievements }
    public void initialize(int n_, Delegate_int_void delegate_, Mode mode_)
    {
        base.initialize();

        nBullets = n_;
        mDelegateGetSelectedIndex = delegate_;
        for (int i = 0; i < nBullets; i++)
        {
            Util.attachChild(container, prefabBullet);
        }

        if (mode_ == Mode.Cars)
        {
            KitUtil.arrangeChildren(container, 0, -85, 450, 115, 24, true, 0, nBullets - 1);
        }
        else if (mode_ == Mode.Levels)
        {
            KitUtil.arrangeChildren(container, 0, -48, 450, 75, 24, true, 0, nBullets - 1);
        }
        else
        {
            KitUtil.arrangeChildren(container, 0, 0, 0, nBullets - 1, 50, 0, -1, true, true);
        }

        fUpdateUILast = Time.time;
    }

    public override void updateUI()
    {
        // Before initialize sets a delegate, nothing is redrawn.
        if (mDelegateGetSelectedIndex == null)
        {
            return;
        }       
        
        int selected = mDelegateGetSelectedIndex();
        KitUtil.enableRankBars(0, nBullets - 1, selected, selected, container, bulletOn, bulletOff);
        
        base.updateUI();
    }
    
    public void Update()
    {
        // Polling refreshes the highlight at most once per interval, so it can lag a selection
        // change by about 0.05 seconds.
        if (Time.time - fUpdateUILast > fUpdateUIFrequency)
        {
            updateUI();
            fUpdateUILast = Time.time;
        }
    }
}
