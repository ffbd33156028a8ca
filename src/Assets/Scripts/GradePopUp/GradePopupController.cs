/*
 * End-of-level grading popup: once its background sprite is preloaded, it loads the level's
 * reference picture and shows the player's custom texture. It compares target and custom choices
 * per match type from GameState to award stars, pick a tip and a voice line, and save the score
 * under a per-level PlayerPrefs key. Replay and exit close the popup and call Loading.Create with
 * Hair or Map, sometimes after a rate-us popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class GradePopupController : BasePopUp
{
    public Image m_targetImage;
    public RawImage m_customImage;
    public Texture2D m_customTexture;

    int m_totalScore;

    public Transform[] m_stars;
    public Transform[] m_tips;

    public Image m_bg;

    protected override void OnStart()
    {
        base.OnStart();
        Debug.Log("####  on start  ####");
        m_bg.sprite = loadedSprite["UI/Grade/beijingban.png"];
        ShowSelectLevelCharater();
        ShowCustomDesginCharater();
        ShowScore();
    }
    protected override void OnShow()
    {
        base.OnShow();
    }

    /// <summary>
    /// Maps the level number into 1..6 for the picture file: 7 % 6 gives 1, and 12 % 6 gives 0,
    /// which becomes 6. The scale is applied only once the load callback runs.
    /// </summary>
    void ShowSelectLevelCharater()
    {
        GameState.Level level = GameState.Instance.GetLevel();
        int index = (int)level % 6;
        if(index == 0)
        {
            index = 6;
        }
        string assetStr = StringKit.CombineString("SelectLevel/", GameState.Instance.GetSubjectStr(), "/" + index.ToString(), ".png");
        StartCoroutine(LoadSpriteAndReplace(assetStr, m_targetImage, (tex)=>
        {
            m_targetImage.transform.localScale = Vector3.one * 0.4193421f;
        }));
    }

    void ShowCustomDesginCharater()
    {
        // Nothing is shown when no custom texture was assigned.
        if(m_customTexture)
        {
            m_customImage.texture = m_customTexture;
            m_customImage.SetNativeSize();
            m_customImage.transform.localScale = Vector3.one * 0.2573055f;
            m_customImage.transform.localPosition = new Vector3(0, 8, 0);
        }
    }
  

    /// <summary>
    /// Counts match types whose target index equals the custom index, skipping any still NotJudged.
    /// The number judged goes into m_totalScore as a side effect, so ShowScore must call this
    /// before dividing.
    /// </summary>
    int GetScore()
    {       
        int num = 0;
        int total = 0;
        foreach (GameState.MatchType mt in System.Enum.GetValues(typeof(GameState.MatchType)))
        {
            if(GameState.Instance.GetMatchTargetIndex(mt) == GameState.NotJudged)
            {
                Debug.Log("####  mt  ####" + mt);
                continue;
            }
            if(GameState.Instance.GetMatchTargetIndex(mt) == GameState.Instance.GetMatchCustomIndex(mt))
            {
                num ++;
            }
            total ++;
        }
        m_totalScore = total;
        return num;
    }

    void ShowScore()
    {
        int caluScore = GetScore();
        // Share of matches, or 0 when nothing was judged. Example: 3 of 4 gives 0.75, which lights
        // two stars and shows tip 0 with the good-score voice line; any score below 0.5 shows tip
        // 1 with the no-score line.
        float finalScore = m_totalScore > 0 ? (float)caluScore / (float)m_totalScore : 0f;
        if(finalScore >= 0.5f)
        {
            m_stars[0].gameObject.SetActive(true);
        }
        if(finalScore >= 0.75f)
        {
            m_stars[1].gameObject.SetActive(true);
        }
        if(finalScore >= 0.8f)
        {
            m_stars[2].gameObject.SetActive(true);
        }

        if(finalScore >= 0.5f)
        {
            m_tips[0].gameObject.SetActive(true);
        }
        else
        {
            m_tips[1].gameObject.SetActive(true);
        }
        if(finalScore >= 0.5f && finalScore < 0.75f)
        {
            GameAudio.Instance.PlayVO((int)VOIndex.catBadScore);
        }
        else if(finalScore >= 0.75f && finalScore < 0.8f)
        {
            GameAudio.Instance.PlayVO((int)VOIndex.catGoodScore);
        }
        else if(finalScore >= 0.8f && finalScore <= 1f)
        {
            GameAudio.Instance.PlayVO((int)VOIndex.catVeryGoodScore);
        }
        else
        {
            GameAudio.Instance.PlayVO((int)VOIndex.catNoScore);
        }
        MarkLevelFinish();

        GameState.Level level = GameState.Instance.GetLevel();
        string str = StringKit.CombineString("Level_score_", ((int)level).ToString());
        // Saved under Level_score_ followed by the level's integer value.
        PlayerPrefs.SetFloat(str, finalScore);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Close only starts the exit coroutine, so the rate-us popup or Loading starts while this
    /// popup is still animating out; when the rate-us popup is shown, Loading waits for its close
    /// event.
    /// </summary>
    public void OnReplayClick()
    {
        GameAudio.Instance.PlayCommonButton();

        Close();
        if(CheckIfShowRateusAuto())
        {
            RateUsPopUp ratePopup = BasePopUp.Show<RateUsPopUp>("RateUsPopUp");
            ratePopup.onCloseEvent.AddListener(() =>
            {
                Loading.Create("Hair");
            });
        }
        else
        {
            Loading.Create("Hair");
        }
    }

    public void OnExitClick()
    {
        GameAudio.Instance.PlayCommonButton();

        Close();

        if(CheckIfShowRateusAuto())
        {
            RateUsPopUp ratePopup = BasePopUp.Show<RateUsPopUp>("RateUsPopUp");
            ratePopup.onCloseEvent.AddListener(() =>
            {
                Loading.Create("Map");
            });
        }
        else
        {
            Loading.Create("Map");
        }
    }

    /// <summary>
    /// Returns false once RateUsClicked is 1. Otherwise, in Free mode only character 1 or 4 on
    /// subject 1 qualifies, and in other modes only levels 1, 7 and 13.
    /// </summary>
    bool CheckIfShowRateusAuto()
    {
        int val = PlayerPrefs.GetInt("RateUsClicked", 0);
        if(val == 1)
        {
            return false;
        }
        if(GameState.Instance.GetMode() == GameState.Mode.Free)
        {
            if(GameState.Instance.GetCharater() == GameState.Charater.Charater1 || GameState.Instance.GetCharater() == GameState.Charater.Charater4)
            {
                if(GameState.Instance.GetSubject() == GameState.Subject.Subject1)
                {
                    return true;
                }
            }
        }
        else
        {
            if(GameState.Instance.GetLevel() == GameState.Level.Level1 || GameState.Instance.GetLevel() == GameState.Level.Level7 || GameState.Instance.GetLevel() == GameState.Level.Level13)
            {
                return true;
            }
        }
        return false;
    }

    void MarkLevelFinish()
    {
        var levelIndex=GameState.Instance.GetLevelIndex();
        int i=levelIndex%6;
        if(i==0)
        {
            i=6;
        }
        GameState.Subject subject = GameState.Instance.GetSubject();
    }
}
