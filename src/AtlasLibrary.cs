using System.Collections.Generic;

/// <summary>
/// Which atlas holds which sprite, from AtlasConfig.txt: one "atlas=sprite,sprite,..." line per atlas.
/// </summary>
public class AtlasLibrary
{
    private static AtlasLibrary m_Instance;
    private Dictionary<string, string> m_SpriteAtlas = new Dictionary<string, string>();

    public static AtlasLibrary GetInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new AtlasLibrary();
        }
        return m_Instance;
    }

    public void LoadComplete(object config)
    {
        Dictionary<string, string> atlases = new Dictionary<string, string>();
        FileTool.ParseKeyValueText(config as string, ref atlases);
        foreach (KeyValuePair<string, string> atlas in atlases)
        {
            foreach (string sprite in atlas.Value.Split(','))
            {
                m_SpriteAtlas[sprite.Trim()] = atlas.Key;
            }
        }
    }

    /// <summary>
    /// The atlas holding the sprite, null when no atlas lists it.
    /// </summary>
    public string GetAtlasName(string sprite)
    {
        string atlas;
        return m_SpriteAtlas.TryGetValue(sprite, out atlas) ? atlas : null;
    }
}
