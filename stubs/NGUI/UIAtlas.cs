// Stands in for NGUI's UIAtlas: the list of named sprite rectangles cut from the atlas texture.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        return spriteList.Find(s => s.name == name);
    }
}
