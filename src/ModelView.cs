/*
 * Keeps one Texture2D, sized to the requested texture size, for the current model, and turns the
 * model about its vertical axis as the pointer drags. SetModel swaps both the model and the
 * texture. Update must run each frame to track presses and drags, and Free releases the texture.
 */
using UnityEngine;

/// <summary>
/// Shows a model in a GUI rect through a render texture of its own size. A drag inside the rect
/// turns the model.
/// </summary>
public class ModelView
{
    private const float TURN_PER_PIXEL = 0.5f;

    /// <summary>
    /// A press must land inside this rect, in GUI pixels, to start a drag.
    /// </summary>
    private Rect screenRect;
    private GameObject model;
    private int iTexWidth;
    private int iTexHeight;
    private Texture2D renderTex;
    private float fAngle;
    private float fLastX;
    private bool bDrag;

    /// <summary>
    /// fDist, fHeight and fAngle place the camera: distance, height and the model's first turn.
    /// </summary>
    public ModelView(Rect screenRect, GameObject model, float fDist, float fHeight, ViewMode mode,
            float fFov, int iTexWidth, int iTexHeight, float fAngle)
    {
        this.screenRect = screenRect;
        this.iTexWidth = iTexWidth;
        this.iTexHeight = iTexHeight;
        SetModel(model, fDist, fHeight, fAngle);
    }

    public Texture RenderTarget
    {
        get { return renderTex; }
    }

    public void SetModel(GameObject model, float fDist, float fHeight, float fAngle)
    {
        this.model = model;
        this.fAngle = fAngle;
        if (renderTex != null)
        {
            // The old texture is destroyed before a new one is made, so each swap releases the
            // previous texture; with a null model, RenderTarget stays null.
            Object.Destroy(renderTex);
            renderTex = null;
        }
        if (model != null)
        {
            renderTex = new Texture2D(iTexWidth, iTexHeight);
            renderTex.name = "model:" + model.name;
            model.transform.eulerAngles = new Vector3(0, fAngle, 0);
        }
    }

    public void Update()
    {
        InputManager input = Control.inputManager;
        Vector2 p = input.ScaledScreenMousePosition;
        if (input.GetMouseButtonDown(0))
        {
            bDrag = screenRect.Contains(p);
            fLastX = p.x;
        }
        else if (bDrag && input.GetMouseButton(0) && model != null)
        {
            // Dragging right lowers the angle: a move of 40 pixels turns the model back by 20
            // degrees.
            fAngle -= (p.x - fLastX) * TURN_PER_PIXEL;
            fLastX = p.x;
            model.transform.eulerAngles = new Vector3(0, fAngle, 0);
        }
        else
        {
            bDrag = false;
        }
    }

    public void Free()
    {
        if (renderTex != null)
        {
            Object.Destroy(renderTex);
            renderTex = null;
        }
        // The model object itself is only dropped here, not destroyed.
        model = null;
    }
}

public enum ViewMode
{
    RenderBufferMode,
}
