/*
 * Holds fixed colour tables and returns entries by index through a lazily created single instance
 * whose constructor fills every table once. The level-5 and hair getters take 1-based indexes and
 * fall back to white. The shoes and pen getters take 0-based indexes and fall back to black. Two
 * private helpers convert between Color32 and six-digit hex strings.
 */
using UnityEngine;

public class ConfigGameColor
{
    private static ConfigGameColor uniqueInstance;

    Color[] m_hairColors;
    Color[] m_nailColors;
    Color[] m_clothColors;
    Color[] m_shoesColors;
    Color[] m_penColors;

    Color[] m_lv5HandPopCuColors;
    Color[] m_lv5HandPopXiColors;

    /// <summary>
    /// Has no access modifier, so it is private and only Instance can construct it. The hair,
    /// cloth, shoes and pen tables are built empty, so GetHairColor, GetShoesColor and GetPenColor
    /// always return their fallback colour.
    /// </summary>
    ConfigGameColor()
    {
        m_lv5HandPopCuColors = new Color[] {
			this.DecimalConfigColor(133,9,255),
			this.DecimalConfigColor(9,106,255),
			this.DecimalConfigColor(9,225,255),
			this.DecimalConfigColor(9,255,136),
			this.DecimalConfigColor(160,255,9),
			this.DecimalConfigColor(255,193,9),
			this.DecimalConfigColor(255,9,42),
			this.DecimalConfigColor(255,9,207),
			this.DecimalConfigColor(82,0,161),
			this.DecimalConfigColor(172,0,95),
			this.DecimalConfigColor(0,68,175),
			this.DecimalConfigColor(0,150,172),
		};

        m_lv5HandPopXiColors = new Color[] {
			this.DecimalConfigColor(119,160,230),
			this.DecimalConfigColor(147,170,185),
			this.DecimalConfigColor(201,234,37),
			this.DecimalConfigColor(48,230,168),
			this.DecimalConfigColor(249,104,0),
			this.DecimalConfigColor(248,205,178),
			this.DecimalConfigColor(241,52,141),
			this.DecimalConfigColor(255,252,218),
			this.DecimalConfigColor(238,187,255),
			this.DecimalConfigColor(158,226,255),
			this.DecimalConfigColor(255,158,184),
			this.DecimalConfigColor(234,19,85),
		};

        m_hairColors = new Color[] {
		};
        m_clothColors = new Color[] {
		};
        m_shoesColors = new Color[] {
		};
        m_penColors = new Color[] {
		};
    }

    /// <summary>
    /// Writes red, green and blue as two uppercase hex digits each and drops alpha; for example
    /// (255, 9, 42) becomes "FF092A".
    /// </summary>
    string ColorToHex(Color32 color)
    {
        string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
        return hex;
    }

    /// <summary>
    /// Reads characters 0-1, 2-3 and 4-5 as red, green and blue, so the string needs at least six
    /// hex digits with no leading '#', or Substring or byte.Parse throws; alpha is always 255.
    /// </summary>
    Color HexToColor(string hex)
    {
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        return new Color32(r, g, b, 255);
    }

    /// <summary>
    /// Scales 0–255 channels into Unity's 0–1 range, e.g. 255 gives 1.0 and 9 gives about 0.035;
    /// alpha is fully opaque.
    /// </summary>
    Color DecimalConfigColor(int r, int g, int b)
    {
        return new Color(r / 255.0f, g / 255.0f, b / 255.0f, 1.0f);
    }

    public static ConfigGameColor Instance
    {
        get
        {
            if (uniqueInstance == null)
            {
                uniqueInstance = new ConfigGameColor();
            }
            return uniqueInstance;
        }
    }

    /// <summary>
    /// Index 1 maps to the first entry, so valid input here is 1 to 12; 0, negatives or 13 return
    /// white instead of throwing.
    /// </summary>
    public UnityEngine.Color GetLv5HandPopCuColor(int index)
    {
        if (index < 1 || index > m_lv5HandPopCuColors.Length)
        {
            return UnityEngine.Color.white;
        }
        return m_lv5HandPopCuColors[index - 1];
    }
    public UnityEngine.Color GetLv5HandPopXiColor(int index)
    {
        if (index < 1 || index > m_lv5HandPopXiColors.Length)
        {
            return UnityEngine.Color.white;
        }
        return m_lv5HandPopXiColors[index - 1];
    }

    public UnityEngine.Color GetHairColor(int index)
    {
        if (index < 1 || index > m_hairColors.Length)
        {
            return UnityEngine.Color.white;
        }
        return m_hairColors[index - 1];
    }

    /// <summary>
    /// Unlike the level-5 and hair getters, this one is 0-based and returns black for out-of-range
    /// input.
    /// </summary>
    public UnityEngine.Color GetShoesColor(int index)
    {
        if (index < 0 || index >= m_shoesColors.Length)
        {
            return UnityEngine.Color.black;
        }
        return m_shoesColors[index];
    }

    public UnityEngine.Color GetPenColor(int index)
    {
        if (index < 0 || index >= m_penColors.Length)
        {
            return UnityEngine.Color.black;
        }
        return m_penColors[index];
    }
}
