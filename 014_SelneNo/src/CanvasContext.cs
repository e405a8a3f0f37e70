using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Manages a stack of off-screen layers over a root renderer that wraps the given Graphics and
/// Bitmap. PushLayer builds a renderer with parent bounds taken from the current renderer's bitmap,
/// saves the current renderer on the stack and makes the new one current. PopLayer renders the
/// current layer, draws it into the renderer beneath it and disposes it. ApplyState and
/// CaptureState copy the root's transform and clip into a non-root current layer, the second
/// through clones. Each PopLayer needs a current layer, so pushes and pops must pair up.
/// </summary>
internal sealed class CanvasContext
{
    private readonly IGraphicsCanvas canvas;
    private ShapeRenderer3 current;
    private ShapeRenderer3 root;
    private readonly Stack<ShapeRenderer3> layers = new Stack<ShapeRenderer3>();
    private readonly bool layerFlag = true;

    public CanvasContext(IGraphicsCanvas canvas, Graphics graphics, Bitmap bitmap, bool layerFlag)
    {
        this.canvas = canvas;
        SetRoot(new ShapeRenderer3(canvas, this, graphics, bitmap, layerFlag));
        SetCurrent(GetRoot());
        // This is set after the root is built, so the root gets the parameter directly and the
        // field only feeds later layers.
        this.layerFlag = layerFlag;
    }

    /// <summary>
    /// This overload leaves layerFlag at its initial true for every later layer.
    /// </summary>
    public CanvasContext(IGraphicsCanvas canvas, Graphics graphics, Bitmap bitmap)
    {
        this.canvas = canvas;
        SetRoot(new ShapeRenderer3(canvas, this, graphics, bitmap));
        SetCurrent(GetRoot());
    }

    public ShapeRenderer3 GetCurrent()
    {
        return current;
    }

    private void SetCurrent(ShapeRenderer3 renderer)
    {
        current = renderer;
    }

    public Matrix GetTransform()
    {
        return GetRoot().GetGraphics().Transform;
    }

    public Region GetClip()
    {
        return GetRoot().GetGraphics().Clip;
    }

    public ShapeRenderer3 GetRoot()
    {
        return root;
    }

    public void SetRoot(ShapeRenderer3 renderer)
    {
        root = renderer;
    }

    public void PushLayer(ContainerNode2 node, RectangleF bounds, bool flag)
    {
        ShapeRenderer3 layer = new ShapeRenderer3(canvas, this, layerFlag);
        // The parent bounds come from the bitmap of the renderer this layer will later be drawn
        // into.
        ShapeRenderer3 parent = GetCurrent() == null ? GetRoot() : GetCurrent();
        RectangleF parentBounds = new RectangleF(0f, 0f, parent.GetBitmap().Width, parent.GetBitmap().Height);
        layer.Begin(node, bounds, parentBounds, flag);
        if (GetCurrent() != null)
        {
            layers.Push(GetCurrent());
        }

        SetCurrent(layer);
    }

    public void ApplyState()
    {
        ShapeRenderer3 layer = GetCurrent();
        // The root owns the Graphics whose transform and clip are read, so nothing is copied onto
        // it.
        if ((object)layer == (object)GetRoot())
        {
            return;
        }

        if (GetCurrent() != null && (object)GetCurrent().GetGraphics() != null)
        {
            GetCurrent().GetGraphics().Transform = GetTransform();
            GetCurrent().GetGraphics().Clip = GetClip();
        }
    }

    public void CaptureState()
    {
        ShapeRenderer3 layer = GetCurrent();
        if ((object)layer == (object)GetRoot())
        {
            return;
        }

        if (GetCurrent() != null && (object)GetCurrent().GetGraphics() != null)
        {
            GetCurrent().GetGraphics().Clip = GetClip().Clone();
            GetCurrent().GetGraphics().Transform = GetTransform().Clone();
        }
    }

    public void PopLayer()
    {
        GetCurrent().Render();
        // With the stack empty, the layer is drawn onto the root.
        ShapeRenderer3 parent = layers.Count > 0 ? layers.Pop() : GetRoot();
        GetCurrent().DrawTo(parent.GetGraphics());
        GetCurrent().Dispose();
        SetCurrent(parent);
    }
}
