// Stand-in for 2D Toolkit (tk2d) text meshes: they keep their text and colours; nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
    public Color color2 = Color.white;

    public void Commit()
    {
    }
}
