using System.Collections.Generic;

/// <summary>
/// Splits the text fields of the tables.
/// </summary>
public class SwitchUtil
{
    /// <summary>
    /// "rate=0.3#undervalue=200" gives rate -> 0.3 and undervalue -> 200; a key without '=' gets "";
    /// empty parts are skipped and a repeated key keeps its last value.
    /// </summary>
    public static Dictionary<string, string> ExtConfigAnalysis(string content)
    {
        Dictionary<string, string> result = new Dictionary<string, string>();
        foreach (string pair in Split2String(content, '#'))
        {
            int index = pair.IndexOf('=');
            if (index < 0)
                result[pair] = "";
            else
                result[pair.Substring(0, index).Trim()] = pair.Substring(index + 1).Trim();
        }
        return result;
    }

    public static List<int> Split2Int(string content, char separator)
    {
        List<int> result = new List<int>();
        foreach (string part in Split2String(content, separator))
        {
            result.Add(int.Parse(part));
        }
        return result;
    }

    /// <summary>
    /// Always a list: null or empty text gives an empty one; parts are trimmed and empty parts dropped.
    /// </summary>
    public static List<string> Split2String(string content, char separator)
    {
        List<string> result = new List<string>();
        if (string.IsNullOrEmpty(content))
            return result;
        foreach (string part in content.Split(separator))
        {
            string trimmed = part.Trim();
            if (trimmed.Length > 0)
                result.Add(trimmed);
        }
        return result;
    }
}
