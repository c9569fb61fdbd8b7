/*
 * Draws a UI graphic as one textured quad whose four corners can be set freely, so the texture can
 * be stretched into any quadrilateral. Corners are given as fractions of the RectTransform size,
 * and each one is tied to a fixed texture corner.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]
public class uGUIExImage : Graphic
{
    public Texture texture;
    /// <summary>
    /// Defaults span the rect centred on its pivot, from (-0.5,-0.5) to (0.5,0.5) of the size.
    /// </summary>
    public Vector3 pos1 = new Vector3(-0.5f, -0.5f);
    public Vector3 pos2 = new Vector3(0.5f, -0.5f);
    public Vector3 pos3 = new Vector3(0.5f, 0.5f);
    public Vector3 pos4 = new Vector3(-0.5f, 0.5f);

    /// <summary>
    /// Texture to be used.
    /// </summary>
    public override Texture mainTexture
    {
        get
        {
            return texture;
        }
    }

    /// <summary>
    /// Draw the Image.
    /// </summary>
    /// <param name="vbo"></param>
    protected override void OnFillVBO(List<UIVertex> vbo)
    {
        UIVertex vert = UIVertex.simpleVert;
        var p1 = pos1;
        // Scale multiplies each component, so with a 200x100 sizeDelta pos1 (-0.5,-0.5) becomes
        // (-100,-50).
        p1.Scale(rectTransform.sizeDelta);
        var p2 = pos2;
        p2.Scale(rectTransform.sizeDelta);
        var p3 = pos3;
        p3.Scale(rectTransform.sizeDelta);
        var p4 = pos4;
        p4.Scale(rectTransform.sizeDelta);

        // Vertices go bottom-left, bottom-right, top-right, top-left, each tinted with the
        // graphic's color and given the matching texture-corner UV.
        vert.position = p1;
        vert.color = color;
        vert.uv0 = new Vector2(0.0f, 0.0f);
        vbo.Add(vert);

        vert.position = p2;
        vert.color = color;
        vert.uv0 = new Vector2(1.0f, 0.0f);
        vbo.Add(vert);

        vert.position = p3;
        vert.color = color;
        vert.uv0 = new Vector2(1.0f, 1.0f);
        vbo.Add(vert);

        vert.position = p4;
        vert.color = color;
        vert.uv0 = new Vector2(0.0f, 1.0f);
        vbo.Add(vert);
    }
}
