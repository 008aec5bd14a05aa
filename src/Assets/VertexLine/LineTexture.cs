/*
 * Gives the attached LineRenderer a new Sprites/Default material and a fixed three-point bent line
 * on start. An on-screen toggle then switches it between tiled and stretched texturing, and a
 * slider sets the tile amount in tiled mode. OnGUI only writes the two public fields, and Update
 * copies them onto the renderer each frame.
 */
using UnityEngine;

public class LineTexture : MonoBehaviour
{
    public LineTextureMode textureMode;
    LineRenderer lr;
    // Factor to control the texture           
    public float tileAmount = 1;

    // Use this for initialization
    void Start()
    {
        lr = GetComponent<LineRenderer>();
        lr.material = new Material(Shader.Find("Sprites/Default"));
        Vector3[] points = new Vector3[3];
        points[0] = new Vector3(-2f, -1.0f, 0.0f);
        points[1] = new Vector3(0f, -0.5f, 0.0f);
        points[2] = new Vector3(2f, -1f, 0.0f);
        lr.positionCount = points.Length;
        lr.SetPositions(points);


    }

    // Update is called once per frame
    void Update()
    {
        lr.textureMode = textureMode;
        lr.material.SetTextureScale("_MainTex", new Vector2(tileAmount, 1));

    }

    void OnGUI()
    {
        // GUI.Toggle returns its current state on every call, so unchecking it makes the else
        // branch set Stretch.
        if (GUI.Toggle(new Rect(25, 25, 200, 30), (textureMode == LineTextureMode.Tile), "Tiled"))
        {
            textureMode = LineTextureMode.Tile;
        }
        else
        {
            textureMode = LineTextureMode.Stretch;
        }


        if (textureMode == LineTextureMode.Tile)
        {
            GUI.Label(new Rect(25, 60, 200, 30), "Tile Amount");
            tileAmount = GUI.HorizontalSlider(new Rect(125, 65, 200, 30), tileAmount, .1f, 4f);
        }
    }
}
