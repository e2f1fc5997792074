// Stand-in for 2D Toolkit (tk2d) sprites: they keep their sprite name, collection, colour and scale; nothing is drawn.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public Color color = Color.white;
    public Vector3 scale = new Vector3(1, 1, 1);
    public tk2dSpriteCollectionData Collection;
    public string SpriteName;

    /// <summary>
    /// Accepts any name and returns true, where tk2d returns false for a name its collection lacks.
    /// </summary>
    public bool SetSprite(string spriteName)
    {
        SpriteName = spriteName;
        return true;
    }

    public bool SetSprite(tk2dSpriteCollectionData collection, string spriteName)
    {
        Collection = collection;
        return SetSprite(spriteName);
    }

    public void Build()
    {
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
}

public class tk2dClippedSprite : tk2dBaseSprite
{
    public Vector2 clipTopRight = new Vector2(1, 1);
}

public class tk2dSpriteCollectionData : Object
{
}

public static class tk2dSystem
{
    public static T LoadResourceByName<T>(string name) where T : Object
    {
        return Resources.Load<T>(name);
    }
}
