/// <summary>
/// Keeps a stack of offscreen FilterCanvas layers above a root canvas that wraps the caller's
/// Graphics and Bitmap. PushState starts a new layer sized to the current layer's bitmap and makes
/// it current. PopState renders that layer, draws it into the layer below or into the root, and
/// disposes it, so pushes and pops must be paired. SaveState and RestoreState copy the root's clip
/// and transform onto the current layer.
/// </summary>
internal sealed class GraphicsStateStack
{
    private readonly MetafileRasterizer rasterizer;
    private FilterCanvas current;
    private FilterCanvas root;
    private readonly System.Collections.Generic.Stack<FilterCanvas> states = new System.Collections.Generic.Stack<FilterCanvas>();
    /// <summary>
    /// This stays true when the three-argument constructor is used, and every new layer receives
    /// this flag.
    /// </summary>
    private readonly bool isEnabled = true;

    public GraphicsStateStack(MetafileRasterizer rasterizer, System.Drawing.Graphics graphics, System.Drawing.Bitmap bitmap, bool isEnabled)
    {
        this.rasterizer = rasterizer;
        this.SetRoot(new FilterCanvas(rasterizer, this, graphics, bitmap, isEnabled));
        this.SetCurrent(this.Root());
        this.isEnabled = isEnabled;
    }

    public GraphicsStateStack(MetafileRasterizer rasterizer, System.Drawing.Graphics graphics, System.Drawing.Bitmap bitmap)
    {
        this.rasterizer = rasterizer;
        this.SetRoot(new FilterCanvas(rasterizer, this, graphics, bitmap));
        this.SetCurrent(this.Root());
    }

    public FilterCanvas Current()
    {
        return this.current;
    }

    private void SetCurrent(FilterCanvas canvas)
    {
        this.current = canvas;
    }

    public System.Drawing.Drawing2D.Matrix GetTransform()
    {
        return this.Root().GetGraphics().Transform;
    }

    public System.Drawing.Region GetClip()
    {
        return this.Root().GetGraphics().Clip;
    }

    public FilterCanvas Root()
    {
        return this.root;
    }

    public void SetRoot(FilterCanvas canvas)
    {
        this.root = canvas;
    }

    public void PushState(FilterGraph graph, System.Drawing.RectangleF bounds, bool flag)
    {
        FilterCanvas canvas = new FilterCanvas(this.rasterizer, this, this.isEnabled);
        // The new layer matches the size of the current bitmap, falling back to the root when
        // nothing is current, and its origin is at 0,0.
        FilterCanvas target = this.Current() == null ? this.Root() : this.Current();
        System.Drawing.RectangleF rectangleF = new System.Drawing.RectangleF()
        {
            Width = (float) target.GetBitmap().Width,
            Height = (float) target.GetBitmap().Height
        };
        canvas.BeginRender(graph, bounds, rectangleF, flag);
        // The previous layer goes onto the stack so PopState can return to it; on the first push
        // that layer is the root.
        if (this.Current() != null)
            this.states.Push(this.Current());
        this.SetCurrent(canvas);
    }

    public void RestoreState()
    {
        if (this.Current() != this.Root())
        {
            if (this.Current() != null)
            {
                if (this.Current().GetGraphics() != null)
                {
                    // This is skipped while the root itself is current or the layer has no
                    // Graphics. SaveState does the same but assigns clones.
                    this.Current().GetGraphics().Transform = this.GetTransform();
                    this.Current().GetGraphics().Clip = this.GetClip();
                }
            }
        }
    }

    public void SaveState()
    {
        if (this.Current() != this.Root())
        {
            if (this.Current() != null)
            {
                if (this.Current().GetGraphics() != null)
                {
                    this.Current().GetGraphics().Clip = this.GetClip().Clone();
                    this.Current().GetGraphics().Transform = this.GetTransform().Clone();
                }
            }
        }
    }

    public void PopState()
    {
        this.Current().Render();
        // An empty stack makes the root the destination.
        FilterCanvas previous = this.states.Count > 0 ? this.states.Pop() : this.Root();
        this.Current().DrawInto(previous.GetGraphics());
        this.Current().Dispose();
        this.SetCurrent(previous);
    }
}
