// Stand-in for 2D Toolkit's sprites: a sprite keeps its scale, colour and sprite name (a
// MeshRenderer on its object draws nothing here); a collection holds the sprite definitions.
using System.Linq;
using UnityEngine;

public class tk2dSpriteDefinition
{
    public string name;
}

public class tk2dSpriteCollectionData
{
    public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
    public float halfTargetHeight = 384;

    public tk2dSpriteDefinition FirstValidDefinition { get { return spriteDefinitions.FirstOrDefault(); } }
}

public class tk2dSprite : MonoBehaviour
{
    public Vector3 scale = Vector3.one;
    public Color color = Color.white;
    public string spriteName;
    public tk2dSpriteCollectionData Collection;

    public void SetSprite(string _name)
    {
        spriteName = _name;
    }

    /// <summary>One texture pixel to one screen pixel under the main camera.</summary>
    public void MakePixelPerfect()
    {
        float s = 2 * Camera.main.orthographicSize / Screen.height;
        scale = new Vector3(s, s, s);
    }
}
