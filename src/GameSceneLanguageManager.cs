/*
 * Fills the scene's popup labels and the stage rule panel with texts from MLManager in Awake. It
 * picks the rule title, description and image for the current stage and sets _showRule, which
 * GameManager.Init reads in Start, after every Awake has run, to open the rule panel with play
 * paused.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityMyMultiLanguage;

public class GameSceneLanguageManager : MonoBehaviour
{
    public Image m_RuleImage;
    public Text m_RuleTitle;
    public Text m_RuleDescription;
    public Sprite[] m_RuleSprites;
    /// <summary>
    /// True only when the current stage has a rule entry.
    /// </summary>
    public bool _showRule;

    public Text m_Review_Popup1_Text;
    public Text Review_Popup1_Yes;
    public Text Review_Popup1_Alright;
    public Text Review_Popup1_No;

    public Text m_Review_Popup2_Text;
    public Text Review_Popup2_Yes;
    public Text Review_Popup2_No;

    public Text m_Review_Popup3_Text;
    public Text Review_Popup3_Yes;
    public Text Review_Popup3_No;


    private List<string> m_ListRulesTitle = new List<string>();
    private List<string> m_ListRulesDescriptions = new List<string>();
    //** MultiLanguageManager **
    MLManager m_mlManager;

    public void Awake()
    {
        m_mlManager = MLManager._Instance;
        //review
        m_Review_Popup1_Text.text = m_mlManager.Texts.REVIEW_POPUP1_TEXT;
        Review_Popup1_Yes.text = m_mlManager.Texts.REVIEW_POPUP1_YES;
        Review_Popup1_Alright.text = m_mlManager.Texts.REVIEW_POPUP1_ALRIGHT;
        Review_Popup1_No.text = m_mlManager.Texts.REVIEW_POPUP1_NO;

        //Review_Popup2
        m_Review_Popup2_Text.text = m_mlManager.Texts.REVIEW_POPUP2_TEXT;
        Review_Popup2_Yes.text = m_mlManager.Texts.REVIEW_POPUP2_YES;
        Review_Popup2_No.text = m_mlManager.Texts.REVIEW_POPUP2_NO;

        //Review_Popup3
        m_Review_Popup3_Text.text = m_mlManager.Texts.REVIEW_POPUP3_TEXT;
        Review_Popup3_Yes.text = m_mlManager.Texts.REVIEW_POPUP3_Yes;
        Review_Popup3_No.text = m_mlManager.Texts.REVIEW_POPUP3_NO;
        //rule
        m_ListRulesTitle = m_mlManager.Texts.GetTextsGroup("RULE_TITLE");
        m_ListRulesDescriptions = m_mlManager.Texts.GetTextsGroup("RULE_DESCRIPTION");

        // StageIndex is 1-based; e.g. with three rule titles, stages 1 to 3 show a rule and stage
        // 4 (index 3) does not.
        int stageIndex = PlayerPrefs.GetInt("StageIndex") - 1;
        if (stageIndex < m_ListRulesTitle.Count)
        {
            m_RuleTitle.text = m_ListRulesTitle[stageIndex];
            // Descriptions and sprites are read at the same index, so they need at least as many
            // entries as the titles.
            m_RuleDescription.text = m_ListRulesDescriptions[stageIndex];
            m_RuleImage.sprite = m_RuleSprites[stageIndex];
            _showRule = true;
        }

    }
}
