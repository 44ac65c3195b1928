/*
 * Holds dialogue lines in a static table keyed by id. Load clears the table and rebuilds it from
 * GameData.Instance.DialogueDictionary, copying id, side, text and bust sprite name; a duplicate
 * id throws from Dictionary.Add.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogueConfig
{
    public int id;
    public bool isRight;
    public string content;
    public string bust;

    public static Dictionary<int, DialogueConfig> dic = new Dictionary<int,DialogueConfig>();

    public static void Load()
    {
        dic.Clear();
        LuaDictionary ld = GameData.Instance.DialogueDictionary;
        foreach (DialogueInfoItem item in ld.Values)
        {
            DialogueConfig config = new DialogueConfig();
            config.id = item.Id;
            config.isRight = item.IsRight;
            config.content = item.Content;
            config.bust = item.Bust;
            dic.Add(config.id, config);
        }
    }
}
