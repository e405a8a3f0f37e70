/*
 * Builds a CmxDocument from a stream of parser events: pages, layers, groups, objects, styles,
 * images, text and fonts. Layers and groups are pushed on a container stack, and an active
 * procedure, when set, takes precedence over that stack as the target for new elements. Each
 * object collects its spec, fill and outline until the next begin or end event, or GetDocument,
 * commits it to the current container. Fill and outline images, and a captured mask path, wait
 * until ApplyImageSpec consumes them. Text blocks that carry font dimensions are remembered so a
 * later ApplyTextFont can give them a matching Font.
 */
using System.Collections;
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

/// <summary>
/// Completes CMX document load from command tokens.
/// </summary>
internal sealed class CmxDocumentBuilder
{
    private readonly IResolver resolver;
    /// <summary>
    /// Open layers and groups; the top receives committed objects whenever no procedure is active.
    /// </summary>
    private readonly Stack containers;
    /// <summary>
    /// Last fill style seen, kept even with no open object so ApplyTextBlockSpec can hand it to an
    /// object it creates itself.
    /// </summary>
    private CmxFillStyle currentFillStyle;
    private CmxLayer currentLayer;
    private CmxObject currentObject;
    private CmxOutline currentOutline;
    /// <summary>
    /// When non-null, this is where committed objects go instead of the container stack;
    /// TakeProcedure hands it out and clears it.
    /// </summary>
    private CmxProcedure procedure;
    private readonly CmxDocument document;
    /// <summary>
    /// Path object captured by SetFillImage while path capture is on; ApplyImageSpec places the
    /// image inside it, then clears it.
    /// </summary>
    private CmxPathSpec maskPath;
    /// <summary>
    /// Set through SetPathCapture and reset by every successful commit, so it only affects the
    /// object open at that time.
    /// </summary>
    private bool isPathCaptured;
    /// <summary>
    /// Font dimensions that ApplyTextBlockSpec copies onto each following text block.
    /// </summary>
    private Dimensions textState;
    private Matrix transform;
    private readonly List<RenderState6> fonts = new List<RenderState6>();
    private CmxRasterImage fillImage;
    private CmxRasterImage outlineImage;
    private CmxPage currentPage;
    /// <summary>
    /// Text blocks that received font dimensions; ApplyTextFont scans them to assign a Font once a
    /// matching font record arrives.
    /// </summary>
    private readonly List<CmxTextBlockSpec> textBlocks = new List<CmxTextBlockSpec>();

    private Dimensions GetTextState()
    {
        return textState;
    }

    private void StoreTextState(Dimensions value)
    {
        this.textState = value;
    }

    private Matrix GetTransform()
    {
        return transform;
    }

    private void StoreTransform(Matrix value)
    {
        this.transform = value;
    }

    private CmxRasterImage GetFillImage()
    {
        return fillImage;
    }

    private void StoreFillImage(CmxRasterImage value)
    {
        this.fillImage = value;
    }

    private CmxRasterImage GetOutlineImage()
    {
        return outlineImage;
    }

    private void StoreOutlineImage(CmxRasterImage value)
    {
        this.outlineImage = value;
    }

    /// <summary>
    /// Resolves the target for committed objects: the procedure first, then the top of the stack,
    /// or null when nothing is open; a stack top that isn't an ICmxContainer also gives null
    /// through the as cast.
    /// </summary>
    private ICmxContainer GetCurrentContainer()
    {
        if (procedure != null)
        {
            return this.procedure;
        }

        if (containers.Count == 0)
        {
            return null;
        }

        return containers.Peek() as ICmxContainer;
    }

    /// <summary>
    /// Gets current CMX page, if any.
    /// </summary>
    public CmxPage GetCurrentPage()
    {
        return currentPage;
    }

    public void SetCurrentPage(CmxPage value)
    {
        this.currentPage = value;
    }

    /// <summary>
    /// Gets the result of CMX document build.
    /// </summary>
    public CmxDocument GetDocument()
    {
        // Flushes the object still open so the last one reaches its container.
        this.CommitObject();
        return document;
    }

    /// <summary>
    /// Processes the start of page event.
    /// </summary>
    public void BeginPage(DrawingState spec)
    {
        // Commits the pending object into the previous page's container before switching pages.
        this.CommitObject();
        document.Pages.Add(new CmxPage()
        {
            Flags = spec.GetColorValue(),
            BoundBox = spec.GetBounds(),
            PageNumber = spec.GetStyle(),
            Width = spec.GetScaleX(),
            Height = spec.GetScaleY(),
            IsRelativeOnly = spec.IsVisible()
        });

        // The new page becomes current, so layers added from here on go into it.
        this.SetCurrentPage(document.Pages[document.Pages.Count - 1]);
    }

    /// <summary>
    /// Processes the end of page event.
    /// </summary>
    public void NormalizePageSize()
    {
        // Relative-only pages take their size from the bound box; Abs turns a negative extent,
        // e.g. a width of -200, into 200.
        if (this.GetCurrentPage().IsRelativeOnly)
        {
            this.GetCurrentPage().Width = System.Math.Abs(this.GetCurrentPage().BoundBox.Width);
            this.GetCurrentPage().Height = System.Math.Abs(this.GetCurrentPage().BoundBox.Height);
        }
        this.CommitObject();
        // After this there is no current page, so BeginLayer must not be called again until the
        // next BeginPage.
        this.SetCurrentPage(null);
    }

    /// <summary>
    /// Processes the end of procedure event.
    /// </summary>
    public CmxProcedure TakeProcedure()
    {
        // Commits into the procedure first, then returns it and clears the field, so later objects
        // go back to the container stack.
        this.CommitObject();
        CmxProcedure result = procedure;
        this.procedure = null;
        return result;
    }

    /// <summary>
    /// Processes the start of layer event.
    /// </summary>
    public void BeginLayer(RawDecodeState spec)
    {
        this.CommitObject();

        // Requires a current page set by BeginPage.
        this.GetCurrentPage().Layers.Add(new CmxLayer()
        {
            Name = spec.GetLabel(),
            Number = spec.GetSecondValue(),
            Flags = spec.GetFirstCount(),
            IsVisible = spec.GetIsEnabled(),
        });

        this.currentLayer = this.GetCurrentPage().Layers[this.GetCurrentPage().Layers.Count - 1];
        // The new layer is both the current layer and the stack top; EndLayer pops it.
        this.containers.Push(this.currentLayer);
    }

    /// <summary>
    /// Processes the end of layer event.
    /// </summary>
    public void EndLayer()
    {
        this.CommitObject();

        this.currentLayer = null;
        // Unlike EndGroup there is no empty check, so each EndLayer must match a BeginLayer or Pop
        // throws.
        this.containers.Pop();
    }

    /// <summary>
    /// Processes the start of group event.
    /// </summary>
    public void BeginGroup(RectangleF boundBox)
    {
        this.CommitObject();
        // With nothing open, a default layer is created first so the group has a parent; this also
        // needs a current page.
        if (this.GetCurrentContainer() == null)
        {
            this.BeginLayer(new RawDecodeState());
        }

        this.GetCurrentContainer().Elements.Add(new CmxGroup() { BoundBox = boundBox });
        // The group just added is fetched back and pushed, so objects until EndGroup nest inside
        // it.
        CmxGroup group = (CmxGroup)this.GetCurrentContainer().Elements[this.GetCurrentContainer().Elements.Count - 1];
        this.containers.Push(group);
    }

    /// <summary>
    /// Processes the end of group event.
    /// </summary>
    public void EndGroup()
    {
        this.CommitObject();

        // An EndGroup with an empty stack is ignored.
        if (containers.Count == 0)
        {
            return;
        }
        this.containers.Pop();
    }

    /// <summary>
    /// Processes the start of object event.
    /// </summary>
    public void BeginObject()
    {
        this.CommitObject();
        // Styles set earlier are not copied onto the new object; only later SetFillStyle and
        // SetOutline calls reach it.
        currentObject = new CmxObject();
    }

    /// <summary>
    /// Processes the rectangle style event.
    /// </summary>
    public void ApplyRectangleSpec(CmxRectangleSpec spec)
    {
        // Needs an open object; unlike ApplyPathSpec there is no null check here.
        this.currentObject.ObjectSpec = spec;
    }

    /// <summary>
    /// Processes the ellipse style event.
    /// </summary>
    public void ApplyEllipseSpec(CmxEllipseSpec spec)
    {
        this.currentObject.ObjectSpec = spec;
    }

    /// <summary>
    /// Processes the CmxPathSpec style event.
    /// </summary>
    public void ApplyPathSpec(CmxPathSpec spec)
    {
        // A path that arrives with no open object is dropped.
        if (this.currentObject == null)
        {
            return;
        }

        this.currentObject.ObjectSpec = spec;
    }

    /// <summary>
    /// Processes the mask event.
    /// </summary>
    public void SetPathCapture(bool value)
    {
        this.isPathCaptured = value;
    }

    /// <summary>
    /// Processes the image object.
    /// </summary>
    public void ApplyImageSpec(CmxImageSpec spec)
    {
        // The spec is used as is when no fill image is pending or it already has images; otherwise
        // the pending images are attached and it is placed inside the mask path or by its own
        // bound box.
        if (this.GetFillImage() == null || spec.Images != null)
        {
            this.currentObject.ObjectSpec = spec;
            spec.SetTopLevel(true);
        }
        else
        {
            // Fill image first, then the outline image when one is pending.
            List<CmxRasterImage> images = new List<CmxRasterImage>() { this.GetFillImage() };
            if (this.GetOutlineImage() != null)
            {
                images.Add(this.GetOutlineImage());
            }

            spec.Images = images.ToArray();
            // Bounding box of the mask path's points, e.g. points (1,2) and (4,7) give x 1, right
            // 4, y 2, bottom 7.
            if ((this.maskPath != null) && this.maskPath.Points.Length > 0)
            {
                float x = float.MaxValue;
                float y = float.MaxValue;
                float right = float.MinValue;
                float bottom = float.MinValue;
                foreach (CmxPathPointSpec point in this.maskPath.Points)
                {
                    if (point.X < x)
                    {
                        x = point.X;
                    }

                    if (point.X > right)
                    {
                        right = point.X;
                    }

                    if (point.Y < y)
                    {
                        y = point.Y;
                    }

                    if (point.Y > bottom)
                    {
                        bottom = point.Y;
                    }
                }

                // With the example above, height is (7-2)*-1 = -5 and y becomes 2+5 = 7, giving
                // RectangleF(1, 7, 3, -5): anchored at the largest Y with a negative height.
                float height = (bottom - y) * -1;
                y -= height;
                spec.BoundBox = new RectangleF(x, y, right - x, height);

                // The mask path is closed and given a new procedure holding an object with this
                // image, so the image sits inside the path instead of being top level; the open
                // object keeps the path as its spec.
                this.maskPath.SetMarked(true);
                this.maskPath.IsClosed = true;
                this.maskPath.Procedure = new CmxProcedure();
                {
                    CmxObject cmxImageObject = new CmxObject();
                    cmxImageObject.ObjectSpec = spec;
                    this.maskPath.Procedure.Elements.Add(cmxImageObject);
                    spec.SetTopLevel(false);
                }
            }
            else
            {
                // Without a mask, position and size are divided by 72, e.g. a 144 by 72 fill image
                // gives a 2 by 1 box.
                spec.BoundBox = new RectangleF(
                    spec.BoundBox.X / 72F,
                    spec.BoundBox.Y / 72F,
                    (float)this.GetFillImage().Width / 72F,
                    (float)this.GetFillImage().Height / 72F);
                currentObject.ObjectSpec = spec;
                spec.SetTopLevel(true);
            }
        }

        // Pending images and mask are cleared after every image spec so the next one cannot reuse
        // them.
        this.StoreFillImage(null);
        this.StoreOutlineImage(null);
        this.maskPath = null;
    }

    /// <summary>
    /// Processes the CmxText spec
    /// </summary>
    public void ApplyTextBlockSpec(CmxTextBlockSpec spec)
    {
        // Text may arrive with no open object; one is started and given the last fill style, which
        // BeginObject alone would not set.
        if (this.currentObject == null)
        {
            CmxFillStyle fillStyle = this.currentFillStyle;
            this.BeginObject();
            this.currentObject.FillStyle = fillStyle;
        }
        // Only blocks given font dimensions are remembered for font matching in ApplyTextFont.
        if (this.GetTextState() != null)
        {
            spec.FontDimensions = this.GetTextState();
            this.textBlocks.Add(spec);
        }
        if (this.GetTransform() != null)
        {
            spec.Matrix = this.GetTransform();
        }
        this.currentObject.ObjectSpec = spec;
        // Each text block is committed at once, so every object holds a single block.
        this.CommitObject();
    }

    /// <summary>
    /// Processes the fill style event.
    /// </summary>
    public void SetFillStyle(CmxFillStyle style)
    {
        // Stored even when no object is open, for ApplyTextBlockSpec to use later.
        this.currentFillStyle = style;
        if (this.currentObject == null)
        {
            return;
        }

        this.currentObject.FillStyle = style;
    }

    /// <summary>
    /// Processes the transformation of a fill style.
    /// </summary>
    public void ApplyTransform(Matrix value)
    {
        // Needs an open object whose fill style is already set.
        this.currentObject.FillStyle.Transform = value;
    }

    /// <summary>
    /// Processes the outline style event
    /// </summary>
    public void SetOutline(CmxOutline style)
    {
        this.currentOutline = style;
        if (this.currentObject == null)
        {
            return;
        }

        this.currentObject.Outline = style;
    }

    /// <summary>
    /// Processes the font being used.
    /// </summary>
    public void ApplyTextFont(RenderState6 fontInfo)
    {
        // Each remembered block whose dimension height equals the font's end index and width
        // equals its start index gets a Font from the font label and dimension ratio; blocks added
        // after this call are not matched by it.
        this.fonts.Add(fontInfo);
        foreach (CmxTextBlockSpec spec in this.textBlocks)
        {
            if (spec.FontDimensions == null)
            {
                continue;
            }

            if ((spec.FontDimensions.GetHeight() == fontInfo.GetEndIndex()) &&
                (spec.FontDimensions.GetWidth() == fontInfo.GetStartIndex()))
            {
                // Depth below 700 gives Regular, 700 or more Bold, and IsEnabled adds Italic, e.g.
                // depth 700 with IsEnabled gives Bold | Italic.
                FontStyle fontStyle = fontInfo.GetDepth() < 700 ? FontStyle.Regular : FontStyle.Bold;
                fontStyle |= fontInfo.IsEnabled() ? FontStyle.Italic : FontStyle.Regular;
                spec.Font = new Font(fontInfo.GetLabel(), spec.FontDimensions.GetRatio(), fontStyle);
            }
        }
    }
    public void SetTextState(Dimensions value)
    {
        this.StoreTextState(value);
    }

    public void SetTransform(Matrix value)
    {
        this.StoreTransform(value);
    }

    public void SetFillImage(CmxRasterImage value)
    {
        // While path capture is on and the open object is a path, that path becomes the mask that
        // ApplyImageSpec places the image in.
        if (this.isPathCaptured && this.currentObject != null && this.currentObject.ObjectSpec is CmxPathSpec)
        {
            this.maskPath = (CmxPathSpec)this.currentObject.ObjectSpec;
        }

        this.StoreFillImage(value);
    }

    public void SetOutlineImage(CmxRasterImage value)
    {
        this.StoreOutlineImage(value);
    }

    private void CommitObject()
    {
        if (this.currentObject == null)
        {
            return;
        }

        // With no container the object stays open rather than being lost, and the next commit
        // tries again.
        if (this.GetCurrentContainer() == null)
        {
            return;
        }

        ICmxContainer objectContainer = this.GetCurrentContainer();
        objectContainer.Elements.Add(this.currentObject);
        this.currentObject = null;
        // Path capture ends with the object it applied to.
        this.isPathCaptured = false;
    }
}
