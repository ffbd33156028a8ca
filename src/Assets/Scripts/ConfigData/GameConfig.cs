/*
 * Static configuration: test switches, store product identifiers, outbound links and a map from
 * scene enum values to scene name strings. Most members are static and read directly; the lazily
 * created Instance only carries the per-object build type.
 */
using System.Collections.Generic;

public class GameConfig
{
    private static GameConfig m_instance;

    /// <summary>
    /// Release starts at 1, so Debug is 2 and zero is not a named member.
    /// </summary>
    public enum GameConfigType
    {
        Release = 1,
        Debug
    }
    /// <summary>
    /// Launch is 0 and the rest count up to Lv7 at 9; each member has an entry in m_sceneNames.
    /// </summary>
    public enum SceneName
    {
        Launch = 0,
        Home,
        Map,
        Lv1,
        Lv2,
        Lv3,
        Lv4,
        Lv5,
        Lv6,
        Lv7
    }

    public enum Test
    {
        None = 0,
        UnlockAll,
    }

    public enum MoreGameTest
    {
        None = 0,
        RectColor,
    }

    public enum TestEntryTest
    {
        None,
        TestEntryButton
    }
    
    /// <summary>
    /// Test switches default to None and are public static fields, so any code can change them at
    /// runtime.
    /// </summary>
    public static Test test = Test.None;
    public static MoreGameTest moregameTest = MoreGameTest.None;
    public static TestEntryTest testEntryTest = TestEntryTest.None;

    public enum SceneStepTest
    {
        None = 0,
        Step,
        TestEntry
    }

    public static SceneStepTest sceneStepTest = SceneStepTest.None;
    
    /// <summary>
    /// An instance field, unlike the switches above; the public constructor allows objects other
    /// than the one Instance returns, each with its own value.
    /// </summary>
    public GameConfigType m_type = GameConfigType.Release;
    
    public static string ios_full_version = "com.weltevosinc.unicornmakeover.full";
    public static string ios_all_content = "com.weltevosinc.unicornmakeover.decorations";
    public static string ios_all_level = "com.weltevosinc.unicornmakeover.levels";
    public static string ios_no_ads = "com.weltevosinc.unicornmakeover.noads";

    public static string gp_full_version = "com.melrora.android_unicornmakeoverartist.full";
    public static string gp_all_content = "com.melrora.android_unicornmakeoverartist.decorations";
    public static string gp_all_level = "com.melrora.android_unicornmakeoverartist.levels";
    public static string gp_no_ads = "com.melrora.android_unicornmakeoverartist.noads";

    static string m_moldName = "torvilor";

    static Dictionary<SceneName, string> m_sceneNames = new Dictionary<SceneName, string>
    {
        {SceneName.Launch, "torvilor_studio"},
        {SceneName.Home,   "torvilor_home"},
        {SceneName.Map,    "torvilor_noncore_map"},
        {SceneName.Lv1,    "torvilor_core_level1"},
        {SceneName.Lv2,    "torvilor_core_level2"},
        {SceneName.Lv3,    "torvilor_core_level3"},
        {SceneName.Lv4,    "torvilor_core_level4"},
        {SceneName.Lv5,    "torvilor_core_level5"},
        {SceneName.Lv6,    "torvilor_core_level6"},
        {SceneName.Lv7,    "torvilor_core_level7"}
    };

    public static string FBLink = "https://www.facebook.com/pages/Example-Studio/100000000000000?fref=ts";
    public static string PrivacyLink = "https://www.evlalia.com/privacy-policy/";

    public GameConfig() { }
    public static GameConfig Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GameConfig();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Indexer lookup: a SceneName cast from an integer outside 0–9 has no entry and throws
    /// KeyNotFoundException.
    /// </summary>
    public static string GASceneName(SceneName sn)
    {
        return m_sceneNames[sn];
    }
}
