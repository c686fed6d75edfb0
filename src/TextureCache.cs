/*
 * Loads textures from Resources once per path and returns the cached object on later calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextureCache : Singleton<TextureCache>
{
    public Dictionary<string, Texture> m_rTextures = new Dictionary<string, Texture>();

    public Texture Pop(string strPrefab)
    {
        Texture rTexture = null;

        if (m_rTextures.ContainsKey(strPrefab))
        {
            rTexture = m_rTextures[strPrefab];
        }
        else
        {
            rTexture = Resources.Load(strPrefab) as Texture;
            // A failed load is cached as null as well, so later calls return null without trying
            // again.
            m_rTextures.Add(strPrefab, rTexture);
        }

        return rTexture;
    }
}
