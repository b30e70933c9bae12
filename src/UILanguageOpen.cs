/*
 * Shows ten language labels and marks the active language by switching on the first child of the
 * matching label. initialize styles each label and fills it with the name that
 * Strings.getLanguageName gives for its language. show(true) and every click handler call
 * updateCheck, which compares Profile.mLanguage with each language in turn. Each click handler
 * calls Strings.changeLanguage before updateCheck, so the marker follows whatever
 * Profile.mLanguage holds after the change.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILanguageOpen : UIBaseModule
{
    /// <summary>
    /// All ten labels must be assigned before initialize, which uses them directly; only setCheck
    /// tolerates a null label.
    /// </summary>
    public Text nameBrazil;
    public Text nameChineseS;
    public Text nameChineseT;
    public Text nameEnglish;
    public Text nameFrench;
    public Text nameGerman;
    public Text nameItalian;
    public Text nameJapanese;
    public Text nameKorean;
    public Text nameSpanish;

    //--------------------------------------------------------------
	static Vector3 mOffset = new Vector3(0.5f, 21f, 0f);
    
    //--------------------------------------------------------------
    private void setCheck(Text text_, bool enabled_)
    {
        // A null label is skipped, so one missing label does not stop the remaining markers from
        // updating.
        if (text_ == null) {
            return;
        }
        Transform text_transform = text_.GetComponent<Transform>();
        if (text_transform == null) {
            return;
        }
        // The label's first child is its selection marker, so the marker must stay at index 0
        // under the label in the hierarchy.
        Transform child = text_transform.GetChild(0);
        if (child == null) {
            return;
        }
        // Only the marker's active state changes; the label and its text stay visible whatever the
        // language.
        child.gameObject.SetActive(enabled_);
    }

    //--------------------------------------------------------------
    private void updateCheck()
    {
        // The language is read once, so all ten comparisons use the same value. Exactly one marker
        // ends up active when it matches one of the ten languages, and none otherwise. For
        // example, German turns on only the marker under nameGerman and turns off the other nine.
        Strings.GameLanguage lang = Profile.mLanguage;
        setCheck(nameBrazil, lang == Strings.GameLanguage.Brazilian);
        setCheck(nameChineseS, lang == Strings.GameLanguage.ChineseSimplified);
        setCheck(nameChineseT, lang == Strings.GameLanguage.ChineseTraditional);
        setCheck(nameEnglish, lang == Strings.GameLanguage.English);
        setCheck(nameFrench, lang == Strings.GameLanguage.French);
        setCheck(nameGerman, lang == Strings.GameLanguage.German);
        setCheck(nameItalian, lang == Strings.GameLanguage.Italian);
        setCheck(nameJapanese, lang == Strings.GameLanguage.Japanese);
        setCheck(nameKorean, lang == Strings.GameLanguage.Korean);
        setCheck(nameSpanish, lang == Strings.GameLanguage.Spanish);
    }

    //--------------------------------------------------------------
    public override void initialize()
    {
        // The base module is initialized before the labels are styled and their names filled in.
        base.initialize();
       
        //UI elements
        KitUtil.enhance(nameBrazil.gameObject, false, true, false, UIManager.pThis.mColorText1, true);
        KitUtil.enhance(nameChineseS.gameObject, false, true, false, UIManager.pThis.mColorText1, true);
        KitUtil.enhance(nameChineseT.gameObject, false, true, false, UIManager.pThis.mColorText1, true);
        KitUtil.enhance(nameEnglish.gameObject, false, true, false, UIManager.pThis.mColorText1, true);
        KitUtil.enhance(nameFrench.gameObject, false, true, false, UIManager.pThis.mColorText1, true);
        KitUtil.enhance(nameGerman.gameObject, false, true, false, UIManager.pThis.mColorText1, true);
        KitUtil.enhance(nameItalian.gameObject, false, true, false, UIManager.pThis.mColorText1, true);
        KitUtil.enhance(nameJapanese.gameObject, false, true, false, UIManager.pThis.mColorText1, true);
        KitUtil.enhance(nameKorean.gameObject, false, true, false, UIManager.pThis.mColorText1, true);
        KitUtil.enhance(nameSpanish.gameObject, false, true, false, UIManager.pThis.mColorText1, true);

        //update
        nameBrazil.text = Strings.getLanguageName(Strings.GameLanguage.Brazilian);
        // Nothing in this class rewrites these names after initialize; show and the click handlers
        // only toggle the markers.
        nameChineseS.text = Strings.getLanguageName(Strings.GameLanguage.ChineseSimplified);
        nameChineseT.text = Strings.getLanguageName(Strings.GameLanguage.ChineseTraditional);
        nameEnglish.text = Strings.getLanguageName(Strings.GameLanguage.English);
        nameFrench.text = Strings.getLanguageName(Strings.GameLanguage.French);
        nameGerman.text = Strings.getLanguageName(Strings.GameLanguage.German);
        nameItalian.text = Strings.getLanguageName(Strings.GameLanguage.Italian);
        nameJapanese.text = Strings.getLanguageName(Strings.GameLanguage.Japanese);
        nameKorean.text = Strings.getLanguageName(Strings.GameLanguage.Korean);
        nameSpanish.text = Strings.getLanguageName(Strings.GameLanguage.Spanish);
    }

    //--------------------------------------------------------------
    public override void show(bool show_)
    {
        // Markers are refreshed before base.show, so the panel opens with the current language
        // already marked; hiding skips the refresh.
        if (show_) { 
            updateCheck();
        }
        base.show(show_);
    }

    //--------------------------------------------------------------
    public void onClickBrazil()
    {
        // The language is changed first, so that updateCheck reads the new Profile.mLanguage; the
        // other handlers keep the same order.
        Strings.changeLanguage(Strings.GameLanguage.Brazilian);
        updateCheck();
    }

    //--------------------------------------------------------------
    public void onClickChineseS()
    {
        Strings.changeLanguage(Strings.GameLanguage.ChineseSimplified);
        updateCheck();
    }

    //--------------------------------------------------------------
    public void onClickChineseT()
    {
        Strings.changeLanguage(Strings.GameLanguage.ChineseTraditional);
        updateCheck();
    }

    //--------------------------------------------------------------
    public void onClickEnglish()
    {
        Strings.changeLanguage(Strings.GameLanguage.English);
        updateCheck();
    }

    //--------------------------------------------------------------
    public void onClickFrench()
    {
        Strings.changeLanguage(Strings.GameLanguage.French);
        updateCheck();
    }

    //--------------------------------------------------------------
    public void onClickGerman()
    {
        Strings.changeLanguage(Strings.GameLanguage.German);
        updateCheck();
    }

    //--------------------------------------------------------------
    public void onClickItalian()
    {
        Strings.changeLanguage(Strings.GameLanguage.Italian);
        updateCheck();
    }

    //--------------------------------------------------------------
    public void onClickJapanese()
    {
        Strings.changeLanguage(Strings.GameLanguage.Japanese);
        updateCheck();
    }

    //--------------------------------------------------------------
    public void onClickKorean()
    {
        Strings.changeLanguage(Strings.GameLanguage.Korean);
        updateCheck();
    }

    //--------------------------------------------------------------
    public void onClickSpanish()
    {
        Strings.changeLanguage(Strings.GameLanguage.Spanish);
        updateCheck();
    }

    //--------------------------------------------------------------
    public void onClickBack()
    {
    }
}
