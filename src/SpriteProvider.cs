/*
 * Finds a sprite by name with a linear scan of the sprites list: the first match in list order
 * wins, empty slots are skipped, and an unknown name gives null.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sprites known by name.
/// </summary>
public class SpriteProvider : MonoBehaviour
{
    public static SpriteProvider Instance;

    public List<Sprite> sprites;

    void Awake()
    {
        Instance = this;
    }

    public Sprite GetSprite(string spriteName)
    {
        for (int i = 0; i < sprites.Count; i++)
        {
            if (sprites[i] != null && sprites[i].name == spriteName)
                return sprites[i];
        }
        return null;
    }
}
