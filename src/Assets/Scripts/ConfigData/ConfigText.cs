/*
 * Loads a CSV resource once into a key/value map and serves lookups from it through a lazily
 * created single instance.
 */
using System;
using System.Collections.Generic;

public class ConfigText
{
    private static ConfigText uniqueInstance;
    private List<List<string>> m_catalogue;
    private Dictionary<string, string> m_dictionary;   // key/value pair dictionary

    private ConfigText()
    {
        m_catalogue = new List<List<string>>();
        m_dictionary = new Dictionary<string, string>();

        UnityEngine.TextAsset tTextAsset = (UnityEngine.TextAsset)UnityEngine.Resources.Load("StoryContentScripts/popup_text.csv", typeof(UnityEngine.TextAsset));
        string[] tLines = tTextAsset.text.Split("\n"[0]);
        for (int i = 0; i < tLines.Length; i++)
        {
            // Only the first decoded row of each line is used, with column 1 as key and column 2
            // as value; a line with fewer than three fields throws on indexing, and a repeated key
            // makes Add throw.
            List<string> row = CSV.Decode(tLines[i])[0];
            m_dictionary.Add(row[1], row[2]);
        }
    }

    public static ConfigText GetInstance()
    {
        if (uniqueInstance == null)
        {
            uniqueInstance = new ConfigText();
        }
        return uniqueInstance;
    }

    /// <summary>
    /// Uses the indexer, so an unknown key throws KeyNotFoundException rather than returning null.
    /// </summary>
    public string getValue(string key)
    {
        return m_dictionary[key];
    }
}
