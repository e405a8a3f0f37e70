/*
 * Builds the page tree for EPS rendering and keeps a current canvas that drawing goes into. The
 * constructor sizes the page, creates the main canvas with the load-option transform and puts it
 * on the page, behind a background group when a colour is set. PushCanvas and PopCanvas move the
 * current canvas through nested child groups. The clip methods rely on that stack, so a BeginClip
 * or PushCanvas is expected to be matched by a pop. With opt-in JSON, only the members marked
 * JsonProperty are serialized.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SelneNo.FileFormats.Eps;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed partial class EpsRenderState : ICloneable
{
    /// <summary>
    /// Canvases saved by PushCanvas; the top is the canvas that PopCanvas makes current again.
    /// </summary>
    private readonly Stack<ShapeGroup2> canvasStack;
    /// <summary>
    /// Set by BeginClip, so that the next BeginClip knows whether the current canvas is one it
    /// opened itself.
    /// </summary>
    private bool hasCanvasClip;
    private PaperSettings document;
    private RectangleF boundingBox;
    private bool isFlipped;

    [JsonProperty]
    private ShapeGroup2 canvas;

    readonly TransformMatrix renderTransform;
    readonly Dictionary<string, string> replaceTextMapping;

    public EpsRenderState(EpsRenderSettings loadOptions, EpsImage image)
    {
        if (loadOptions == null)
            throw new ArgumentNullException(nameof(loadOptions));

        this.canvasStack = new Stack<ShapeGroup2>();

        SelneNo.SizeF docClip = loadOptions.UserClip;
        // The border is added on both sides: a 200 by 100 clip with BorderX 10 and BorderY 5 gives
        // a 220 by 110 page.
        docClip.Width += loadOptions.BorderX * 2;
        docClip.Height += loadOptions.BorderY * 2;
        this.Page = new PaperSettings(docClip.Width, docClip.Height);
        var transform = loadOptions.BuildTransform();
        // A separate clone is kept, so GetRenderOptions returns a matrix held apart from the one
        // handed to the main canvas.
        this.renderTransform = transform.Clone();

        var mainCanvas = new ShapeGroup2();
        mainCanvas.SetRenderTransform(transform);
        this.canvas = mainCanvas;
        ShapeGroup2 mainContent = mainCanvas;
        if(loadOptions.BackgroundColor.IsEmpty)
        {
            this.Page.AddChild(mainContent);
        }
        else
        {
            // The background rectangle covers the whole page, borders included, and is added
            // before the main content within the group.
            var background = CompositeShape.FromRectangle(new RectangleF(0, 0, docClip.Width, docClip.Height));
            background.SetBrush(new SolidFill(new ArgbColor(loadOptions.BackgroundColor.ToArgb())));
            var composedPage = new ShapeGroup2();
            composedPage.AddChild(background);
            composedPage.AddChild(mainContent);
            this.Page.AddChild(composedPage);
        }

        this.SetFlipped(loadOptions.IsFlipped);
        this.BoundingBox = loadOptions.BoundingBox;
        this.replaceTextMapping = loadOptions.ReplaceTextMapping;
    }

    [JsonProperty]
    public PaperSettings Page
    {
        get
        {
            return document;
        }
        private set
        {
            document = value;
        }
    }

    [JsonProperty]
    public ShapeGroup2 Canvas
    {
        get
        {
            return canvas;
        }
    }

    [JsonProperty]
    public RectangleF BoundingBox
    {
        get
        {
            return boundingBox;
        }
        private set
        {
            boundingBox = value;
        }
    }

    public bool GetIsFlipped()
    {
        return isFlipped;
    }

    private void SetFlipped(bool flipped)
    {
        isFlipped = flipped;
    }

    public TransformMatrix GetRenderOptions()
    {
        return renderTransform;
    }

    public Dictionary<string, string> GetReplaceTextMapping()
    {
        return replaceTextMapping;
    }

    public void BeginClip()
    {
        // A clip canvas still open from an earlier BeginClip is popped first, so a new clip
        // replaces it instead of nesting inside it.
        if (canvas.Clip != null && hasCanvasClip)
        {
            PopCanvas();
            hasCanvasClip = false;
        }
        PushCanvas();
        hasCanvasClip = true;
    }

    public void PushCanvas()
    {
        canvasStack.Push(canvas);
        ShapeGroup2 subCanvas = new ShapeGroup2();
        // The new group becomes a child of the current canvas before it takes over, so what is
        // drawn into it stays in the page tree.
        canvas.AddChild(subCanvas);
        canvas = subCanvas;
    }

    public void PopCanvas()
    {
        canvas = canvasStack.Pop();
    }

    public void EndClip()
    {
        // On an empty stack nothing happens, so an unmatched EndClip leaves the current canvas
        // unchanged.
        if (canvasStack.Count > 0)
        {
            PopCanvas();
        }
    }

    public void IntersectClip(CompositeShape clip)
    {
        if (clip == null)
            return;
        ShapeGroup2 cv = canvas;
        // An empty, unclipped canvas takes the clip itself. Otherwise a clipped child group
        // becomes current without being pushed, so a later PopCanvas returns past it to the last
        // saved canvas.
        if (cv.ChildCount() == 0 && cv.Clip == null)
        {
            cv.SetClip(clip);
        }
        else
        {
            ShapeGroup2 newCanvas = new ShapeGroup2();
            newCanvas.SetClip(clip);
            cv.AddChild(newCanvas);
            canvas = newCanvas;
        }
    }

    public void DrawElement(SceneNode element)
    {
        var targetCanvas = this.canvas;
        var inserIndex = targetCanvas.AddChild(element);
    }

    public EpsRenderState CloneState()
    {
        EpsRenderState clone = new EpsRenderState(this);
        // After the copy is built, the original moves to a fresh child group, so anything it draws
        // next lands in a separate canvas.
        PushCanvas();
        return clone;
    }

    object ICloneable.Clone()
    {
        return this.CloneState();
    }
}
