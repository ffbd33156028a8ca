using System;

// The dress-up template's game state, kept while the game runs: the mode (free play or a level), the level, the
// subject and the character picked, and for each part of the look (MatchType) the item the character starts with
// (init), the one it wears now (custom) and the one the level's reference picture shows (target). A part the
// level does not judge holds -2.
public class GameState
{
    public enum Mode
    {
        Free,
        Level
    }

    public enum Level
    {
        /// <summary>
        /// Numbering starts at 1, so the enum value is the level number.
        /// </summary>
        Level1 = 1, Level2, Level3, Level4, Level5, Level6,
        Level7, Level8, Level9, Level10, Level11, Level12,
        Level13, Level14, Level15, Level16, Level17, Level18
    }

    public enum Subject
    {
        Subject1,
        Hard,
        Soft,
        Cotton
    }

    public enum Charater
    {
        Charater1 = 1,
        Charater2,
        Charater3,
        Charater4
    }

    public enum MatchType
    {
        Hair,
        Eyes,
        Mouth,
        Cloth,
        Shoes,
        Hat,
        Glasses,
        Necklace
    }

    public const int NotJudged = -2;

    private static GameState uniqueInstance;

    private Mode m_mode = Mode.Free;
    private Level m_level = Level.Level1;
    private Subject m_subject = Subject.Subject1;
    private Charater m_charater = Charater.Charater1;

    private int[] m_initIndexs;
    private int[] m_customIndexs;
    private int[] m_targetIndexs;

    private GameState()
    {
        // One slot per MatchType, indexed by (int)type. Adding a part to the enum grows all three
        // arrays.
        int count = Enum.GetValues(typeof(MatchType)).Length;
        m_initIndexs = new int[count];
        m_customIndexs = new int[count];
        m_targetIndexs = new int[count];
        for (int i = 0; i < count; i++)
        {
            // Every part stays NotJudged until one of the Set calls fills it.
            m_initIndexs[i] = NotJudged;
            m_customIndexs[i] = NotJudged;
            m_targetIndexs[i] = NotJudged;
        }
    }

    public static GameState Instance
    {
        get
        {
            if (uniqueInstance == null)
            {
                uniqueInstance = new GameState();
            }
            return uniqueInstance;
        }
    }

    public Mode GetMode()
    {
        return m_mode;
    }

    public void SetMode(Mode mode)
    {
        m_mode = mode;
    }

    public Level GetLevel()
    {
        return m_level;
    }

    public void SetLevel(Level level)
    {
        m_level = level;
    }

    /// <summary>
    /// 1-based, the same as the Level enum.
    /// </summary>
    public int GetLevelIndex()
    {
        return (int)m_level;
    }

    public Subject GetSubject()
    {
        return m_subject;
    }

    public void SetSubject(Subject subject)
    {
        m_subject = subject;
    }

    // the subject's folder under SelectLevel/
    public string GetSubjectStr()
    {
        return m_subject.ToString();
    }

    public Charater GetCharater()
    {
        return m_charater;
    }

    public void SetCharater(Charater charater)
    {
        m_charater = charater;
    }

    // each character starts in its own set of items: character n wears item n-1 of every part
    public void SetMatchInitIndexs(Charater charater)
    {
        for (int i = 0; i < m_initIndexs.Length; i++)
        {
            m_initIndexs[i] = (int)charater - 1;
        }
    }

    public void SetMatchCustomIndexsSameToInitIndexs()
    {
        // Call SetMatchInitIndexs first, or this copies NotJudged into every slot.
        Array.Copy(m_initIndexs, m_customIndexs, m_initIndexs.Length);
    }

    // the level's reference picture n (SelectLevel/{subject}/{n}.png, n = level % 6, 6 for 0) wears item n-1 of every part
    public void SetTargetIndexs(Level level)
    {
        // For example, Level8 gives 8 % 6 = 2, so every part targets item 1. Level12 gives 0, so
        // picture 6 and item 5.
        int picture = (int)level % 6;
        if (picture == 0)
        {
            picture = 6;
        }
        for (int i = 0; i < m_targetIndexs.Length; i++)
        {
            m_targetIndexs[i] = picture - 1;
        }
    }

    public int GetMatchCustomIndex(MatchType type)
    {
        // Returns -2 for a part that was never set.
        return m_customIndexs[(int)type];
    }

    public int GetMatchTargetIndex(MatchType type)
    {
        return m_targetIndexs[(int)type];
    }
}
