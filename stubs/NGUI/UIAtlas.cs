// Stands in for NGUI's UIAtlas: a material and the list of named sprite rectangles cut from its texture.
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
