/*
 * Test entry page that fills GameState from the tapped button's name and then loads the Hair
 * scene. Names C1H to C4C start free mode at level 1 with character n, and the last letter picks
 * the subject. Names Lv1 to Lv18 start level mode, with the subject chosen by level range. They
 * pass the number to OnLvClickItem, which looks up the level's character in a fixed table and sets
 * the level and its targets. OnClick loads the Hair scene for any name, even one that matches no
 * case.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestEntryManager : GamePageManager
{

    /// <summary>
    /// Instance points at the most recently awakened manager and is set in Awake.
    /// </summary>
    public static TestEntryManager Instance;

    static Dictionary<string, int> m_nameToIndex;

    void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
    }

    /// <summary>
    /// Nothing starts when loading ends; the page waits for a button press.
    /// </summary>
    protected override void OnLoadingRemoved()
    {
    }

    /// <summary>
    /// Expects index 1 to 18. The index is cast to GameState.Level, and the index minus 1 is the
    /// table position, so 0 or 19 throws IndexOutOfRangeException.
    /// </summary>
    public void OnLvClickItem(int index)
    {
        int level = index;
        // Entry k-1 is the character number for level k, so Lv5 reads entry 4, which is 4, and Lv6
        // reads entry 5, which is 2.
        int[] charArr = {
            1, // Lv1
            3, // Lv2
            1, // Lv3
            3, // Lv4
            4, // Lv5
            2, // Lv6
            3, // Lv7
            3, // Lv8
            3, // Lv9
            4, // Lv10
            1, // Lv11
            2, // Lv12
            2, // Lv13
            2, // Lv14
            4, // Lv15
            3, // Lv16
            1, // Lv17
            2, // Lv18

        };
        int charater = charArr[level - 1];

        // The table value is cast straight to GameState.Charater, so each entry must be one of
        // that enum's underlying values.
        GameState.Instance.SetCharater((GameState.Charater)charater);
        // SetMatchCustomIndexsSameToInitIndexs runs only after SetMatchInitIndexs for the same
        // character, the same order the free-mode cases use.
        GameState.Instance.SetMatchInitIndexs((GameState.Charater)charater);
        GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();
        GameState.Instance.SetLevel((GameState.Level)level);

		// SetTargetIndexs reads GetLevel, so it must come after SetLevel or it would get the
		// previous level.
		GameState.Instance.SetTargetIndexs (GameState.Instance.GetLevel ());
    }

    /// <summary>
    /// The GameObject's name selects the case. In the Lv cases, mode and subject are set before
    /// OnLvClickItem runs.
    /// </summary>
    public void OnClick(GameObject obj)
    {
        switch (obj.name)
        {
            // C plus n plus H means free mode, character n, level 1 and the Hard subject; C1H to
            // C4H differ only in the character.
            case "C1H":
                // Free mode sets the character, its match indexes and level 1 here rather than
                // through OnLvClickItem, so no target indexes are set for these cases.
                GameState.Instance.SetMode(GameState.Mode.Free);
                GameState.Instance.SetCharater(GameState.Charater.Charater1);
				GameState.Instance.SetMatchInitIndexs (GameState.Charater.Charater1);
                GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();
				GameState.Instance.SetLevel (GameState.Level.Level1);
                GameState.Instance.SetSubject(GameState.Subject.Hard);
                break;
            case "C2H":
                GameState.Instance.SetMode(GameState.Mode.Free);
                GameState.Instance.SetCharater(GameState.Charater.Charater2);
				GameState.Instance.SetMatchInitIndexs (GameState.Charater.Charater2);
                GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();
				GameState.Instance.SetLevel (GameState.Level.Level1);
                GameState.Instance.SetSubject(GameState.Subject.Hard);
                break;
            case "C3H":
                GameState.Instance.SetMode(GameState.Mode.Free);
                GameState.Instance.SetCharater(GameState.Charater.Charater3);
				GameState.Instance.SetMatchInitIndexs (GameState.Charater.Charater3);
                GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();
				GameState.Instance.SetLevel (GameState.Level.Level1);
                GameState.Instance.SetSubject(GameState.Subject.Hard);
                break;
            case "C4H":
                GameState.Instance.SetMode(GameState.Mode.Free);
                GameState.Instance.SetCharater(GameState.Charater.Charater4);
				GameState.Instance.SetMatchInitIndexs (GameState.Charater.Charater4);
                GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();
				GameState.Instance.SetLevel (GameState.Level.Level1);
                GameState.Instance.SetSubject(GameState.Subject.Hard);
                break;
            // The S suffix is the same as the H cases but with the Soft subject.
            case "C1S":
                GameState.Instance.SetMode(GameState.Mode.Free);
                GameState.Instance.SetCharater(GameState.Charater.Charater1);
				GameState.Instance.SetMatchInitIndexs (GameState.Charater.Charater1);
                GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();
				GameState.Instance.SetLevel (GameState.Level.Level1);
                GameState.Instance.SetSubject(GameState.Subject.Soft);
                break;
            case "C2S":
                GameState.Instance.SetMode(GameState.Mode.Free);
                GameState.Instance.SetCharater(GameState.Charater.Charater2);
				GameState.Instance.SetMatchInitIndexs (GameState.Charater.Charater2);
                GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();
				GameState.Instance.SetLevel (GameState.Level.Level1);
                GameState.Instance.SetSubject(GameState.Subject.Soft);
                break;
            case "C3S":
                GameState.Instance.SetMode(GameState.Mode.Free);
                GameState.Instance.SetCharater(GameState.Charater.Charater3);
				GameState.Instance.SetMatchInitIndexs (GameState.Charater.Charater3);
                GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();
				GameState.Instance.SetLevel (GameState.Level.Level1);
                GameState.Instance.SetSubject(GameState.Subject.Soft);
                break;
            case "C4S":
                GameState.Instance.SetMode(GameState.Mode.Free);
                GameState.Instance.SetCharater(GameState.Charater.Charater4);
				GameState.Instance.SetMatchInitIndexs (GameState.Charater.Charater4);
                GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();
				GameState.Instance.SetLevel (GameState.Level.Level1);
                GameState.Instance.SetSubject(GameState.Subject.Soft);
                break;
            // The C suffix is the same again with the Cotton subject.
            case "C1C":
                GameState.Instance.SetMode(GameState.Mode.Free);
                GameState.Instance.SetCharater(GameState.Charater.Charater1);
				GameState.Instance.SetMatchInitIndexs (GameState.Charater.Charater1);
                GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();
				GameState.Instance.SetLevel (GameState.Level.Level1);
                GameState.Instance.SetSubject(GameState.Subject.Cotton);
                break;
            case "C2C":
                GameState.Instance.SetMode(GameState.Mode.Free);
                GameState.Instance.SetCharater(GameState.Charater.Charater2);
				GameState.Instance.SetMatchInitIndexs (GameState.Charater.Charater2);
                GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();
				GameState.Instance.SetLevel (GameState.Level.Level1);
                GameState.Instance.SetSubject(GameState.Subject.Cotton);
                break;
            case "C3C":
                GameState.Instance.SetMode(GameState.Mode.Free);
                GameState.Instance.SetCharater(GameState.Charater.Charater3);
				GameState.Instance.SetMatchInitIndexs (GameState.Charater.Charater3);
                GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();
				GameState.Instance.SetLevel (GameState.Level.Level1);
                GameState.Instance.SetSubject(GameState.Subject.Cotton);
                break;
            case "C4C":
                GameState.Instance.SetMode(GameState.Mode.Free);
                GameState.Instance.SetCharater(GameState.Charater.Charater4);
				GameState.Instance.SetMatchInitIndexs (GameState.Charater.Charater4);
                GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();
				GameState.Instance.SetLevel (GameState.Level.Level1);
                GameState.Instance.SetSubject(GameState.Subject.Cotton);
                break;

            // Lv1 to Lv6 use level mode with the Hard subject.
            case "Lv1":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Hard);
                OnLvClickItem(1);
                break;
            case "Lv2":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Hard);
                OnLvClickItem(2);
                break;
            case "Lv3":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Hard);
                OnLvClickItem(3);
                break;
            case "Lv4":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Hard);
                OnLvClickItem(4);
                break;
            case "Lv5":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Hard);
                OnLvClickItem(5);
                break;
            case "Lv6":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Hard);
                OnLvClickItem(6);
                break;
            // Lv7 to Lv12 switch to Soft.
            case "Lv7":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Soft);
                OnLvClickItem(7);
                break;
            case "Lv8":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Soft);
                OnLvClickItem(8);
                break;
            case "Lv9":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Soft);
                OnLvClickItem(9);
                break;
            case "Lv10":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Soft);
                OnLvClickItem(10);
                break;
            case "Lv11":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Soft);
                OnLvClickItem(11);
                break;
            case "Lv12":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Soft);
                OnLvClickItem(12);
                break;
            // Lv13 to Lv18 use Cotton; Lv13 passes 13, which reads table entry 12, which is 2.
            case "Lv13":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Cotton);
                OnLvClickItem(13);
                break;
            case "Lv14":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Cotton);
                OnLvClickItem(14);
                break;
            case "Lv15":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Cotton);
                OnLvClickItem(15);
                break;
            case "Lv16":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Cotton);
                OnLvClickItem(16);
                break;
            case "Lv17":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Cotton);
                OnLvClickItem(17);
                break;
            case "Lv18":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Cotton);
                OnLvClickItem(18);
                break;

        }

        // Runs for every name, including one no case matches, so the Hair scene loads with
        // whatever GameState already holds.
        Loading.Create("Hair", 0f);
    }

    public void OnSetCity(GameObject obj)
    {
    }
}
