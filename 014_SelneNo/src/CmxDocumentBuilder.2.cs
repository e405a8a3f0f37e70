/*
 * Assembles a CmxDocument from a sequence of begin/end and setter calls. Pages receive layers, and
 * layers and groups are pushed on a container stack. The builder holds one pending object at a
 * time and adds it to the current container (a procedure if one is set, otherwise the stack top)
 * whenever the next Begin/End call or GetDocument flushes it. Text blocks that carry a text format
 * are remembered so that later font records can assign their fonts. Raster images and a captured
 * clip path are held until ApplyImageSpec combines them into an image spec and clears them.
 */
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using System.Collections.Generic;

internal sealed class CmxDocumentBuilder
{
    private readonly IDisposableProvider _provider;
    /// <summary>
    /// Open layers and groups, innermost on top; the top receives flushed objects while no
    /// procedure is set.
    /// </summary>
    private readonly System.Collections.Stack _containers;
    private SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle _currentFillStyle;
    private SelneNo.FileFormats.Cmx.ObjectModel.CmxLayer _currentLayer;
    private SelneNo.FileFormats.Cmx.ObjectModel.CmxObject _currentObject;
    private SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxOutline _currentOutline;
    private SelneNo.FileFormats.Cmx.ObjectModel.CmxProcedure _procedure;
    private readonly SelneNo.FileFormats.Cmx.ObjectModel.CmxDocument _document;
    private readonly List<FontRecord2> _fonts;
    /// <summary>
    /// Text blocks that had a text format when added and can still be matched by a later font
    /// record.
    /// </summary>
    private readonly List<SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxTextBlockSpec> _textBlocks;
    /// <summary>
    /// Path spec of the current object, captured as a clipping outline when path capture is on and
    /// a first raster image arrives.
    /// </summary>
    private SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxPathSpec _clipPath;
    private bool _pathCapture;
    private TextFormat _textFormat;
    private SelneNo.Matrix _matrix;
    private SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRasterImage _firstRasterImage;
    private SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRasterImage _secondRasterImage;
    private SelneNo.FileFormats.Cmx.ObjectModel.CmxPage _currentPage;

    private TextFormat GetTextFormat() { return _textFormat; }

    private void StoreTextFormat(TextFormat value) { _textFormat = value; }

    private SelneNo.Matrix GetMatrix() { return _matrix; }

    private void StoreMatrix(SelneNo.Matrix value) { _matrix = value; }

    private SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRasterImage GetFirstRasterImage() { return _firstRasterImage; }

    private void StoreFirstRasterImage(SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRasterImage value) { _firstRasterImage = value; }

    private SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRasterImage GetSecondRasterImage() { return _secondRasterImage; }

    private void StoreSecondRasterImage(SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRasterImage value) { _secondRasterImage = value; }

    /// <summary>
    /// The procedure takes priority over the stack. The as-cast yields null if the stack top is not
    /// an ICmxContainer, and so does an empty stack.
    /// </summary>
    private SelneNo.FileFormats.Cmx.ObjectModel.ICmxContainer GetCurrentContainer()
    {
        if (_procedure != null)
        {
            return _procedure;
        }
        if (_containers.Count == 0)
        {
            return null;
        }
        return _containers.Peek() as SelneNo.FileFormats.Cmx.ObjectModel.ICmxContainer;
    }

    public SelneNo.FileFormats.Cmx.ObjectModel.CmxPage GetCurrentPage() { return _currentPage; }

    public void SetCurrentPage(SelneNo.FileFormats.Cmx.ObjectModel.CmxPage page) { _currentPage = page; }

    public SelneNo.FileFormats.Cmx.ObjectModel.CmxDocument GetDocument()
    {
        // Flushing first keeps the last pending object from being dropped.
        FlushCurrentObject();
        return _document;
    }

    public void BeginPage(PageInfo pageInfo)
    {
        FlushCurrentObject();
        _document.Pages.Add(new SelneNo.FileFormats.Cmx.ObjectModel.CmxPage()
        {
            Flags = pageInfo.apep(),
            BoundBox = pageInfo.aper(),
            PageNumber = pageInfo.apel(),
            Width = pageInfo.apez(),
            Height = pageInfo.apfb(),
            dqtx = pageInfo.apfd()
        });
        SetCurrentPage(_document.Pages[_document.Pages.Count - 1]);
    }

    public void EndPage()
    {
        // For pages with this flag set, the size comes from the bound box; Math.Abs covers a
        // negative width or height.
        if (GetCurrentPage().dqtx)
        {
            GetCurrentPage().Width = System.Math.Abs(GetCurrentPage().BoundBox.Width);
            GetCurrentPage().Height = System.Math.Abs(GetCurrentPage().BoundBox.Height);
        }
        // The pending object is flushed while the page and its containers are still current.
        FlushCurrentObject();
        SetCurrentPage(null);
    }

    public SelneNo.FileFormats.Cmx.ObjectModel.CmxProcedure TakeProcedure()
    {
        FlushCurrentObject();
        // Hands over the procedure and clears it, so later objects go to the container stack
        // again.
        SelneNo.FileFormats.Cmx.ObjectModel.CmxProcedure procedure = _procedure;
        _procedure = null;
        return procedure;
    }

    public void BeginLayer(LayerInfo layerInfo)
    {
        FlushCurrentObject();
        // Requires a current page; with none, GetCurrentPage() returns null and this call throws.
        GetCurrentPage().Layers.Add(new SelneNo.FileFormats.Cmx.ObjectModel.CmxLayer()
        {
            Name = layerInfo.GetName(),
            Number = layerInfo.GetMinorType(),
            Flags = layerInfo.GetStartOffset(),
            IsVisible = layerInfo.IsVisible()
        });
        _currentLayer = GetCurrentPage().Layers[GetCurrentPage().Layers.Count - 1];
        _containers.Push(_currentLayer);
    }

    public void EndLayer()
    {
        FlushCurrentObject();
        _currentLayer = null;
        // Pops whatever is on top, so groups opened inside the layer must be ended first;
        // Stack.Pop throws on an empty stack.
        _containers.Pop();
    }

    public void BeginGroup(SelneNo.RectangleF boundBox)
    {
        FlushCurrentObject();
        // With no open container, a default layer from an empty LayerInfo is opened first, which
        // again needs a current page.
        if (GetCurrentContainer() == null)
        {
            BeginLayer(new LayerInfo());
        }
        GetCurrentContainer().Elements.Add(new SelneNo.FileFormats.Cmx.ObjectModel.CmxGroup()
        {
            BoundBox = boundBox
        });
        SelneNo.FileFormats.Cmx.ObjectModel.CmxGroup group = (SelneNo.FileFormats.Cmx.ObjectModel.CmxGroup)GetCurrentContainer().Elements[GetCurrentContainer().Elements.Count - 1];
        // Pushing the group makes it the target of the objects that follow, until EndGroup.
        _containers.Push(group);
    }

    public void EndGroup()
    {
        FlushCurrentObject();
        // Unlike EndLayer, an unbalanced EndGroup is tolerated.
        if (_containers.Count == 0)
        {
            return;
        }
        _containers.Pop();
    }

    public void BeginObject()
    {
        FlushCurrentObject();
        // The new object is not attached to any container until the next flush.
        _currentObject = new SelneNo.FileFormats.Cmx.ObjectModel.CmxObject();
    }

    public void SetRectangleSpec(SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRectangleSpec spec)
    {
        // No null check here: it needs BeginObject to have been called, unlike SetPathSpec, which
        // ignores the call.
        _currentObject.ObjectSpec = spec;
    }

    public void SetEllipseSpec(SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxEllipseSpec spec)
    {
        _currentObject.ObjectSpec = spec;
    }

    public void SetPathSpec(SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxPathSpec spec)
    {
        if (_currentObject == null)
        {
            return;
        }
        _currentObject.ObjectSpec = spec;
    }

    public void SetPathCapture(bool value) { _pathCapture = value; }

    public void ApplyImageSpec(SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxImageSpec imageSpec)
    {
        // Pending raster images are used only when the spec has no images of its own; otherwise
        // the spec is taken as given.
        if (GetFirstRasterImage() != null && imageSpec.Images == null)
        {
            float minY;
            float minX;
            System.Collections.Generic.List<SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRasterImage> images = new System.Collections.Generic.List<SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRasterImage>();
            images.Add(GetFirstRasterImage());
            if (GetSecondRasterImage() != null)
            {
                images.Add(GetSecondRasterImage());
            }
            imageSpec.Images = images.ToArray();
            // With a non-empty clip path, the image's bound box is the bounding box of the path
            // points and the image goes into a new procedure on the path, while the current object
            // keeps its path spec.
            if (_clipPath != null && _clipPath.Points.Length != 0)
            {
                minX = float.MaxValue;
                minY = float.MaxValue;
                float maxX = float.MinValue;
                float maxY = float.MinValue;
                foreach (SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxPathPointSpec point in _clipPath.Points)
                {
                    if (point.X < minX)
                    {
                        minX = point.X;
                    }
                    if (point.X > maxX)
                    {
                        maxX = point.X;
                    }
                    if (point.Y < minY)
                    {
                        minY = point.Y;
                    }
                    if (point.Y > maxY)
                    {
                        maxY = point.Y;
                    }
                }
                {
                    // Height is negated and the origin moved to the top edge: Y from 10 to 50
                    // gives height -40 and minY 10 + 40 = 50.
                    float height = (maxY - minY) * -1f;
                    minY -= height;
                    imageSpec.BoundBox = new SelneNo.RectangleF(minX, minY, maxX - minX, height);
                    _clipPath.dkrj(true);
                    _clipPath.dqty = true;
                    _clipPath.dqtz = new SelneNo.FileFormats.Cmx.ObjectModel.CmxProcedure();
                    {
                        SelneNo.FileFormats.Cmx.ObjectModel.CmxObject imageObject = new SelneNo.FileFormats.Cmx.ObjectModel.CmxObject();
                        imageObject.ObjectSpec = imageSpec;
                        _clipPath.dqtz.Elements.Add(imageObject);
                        imageSpec.dkqt(false);
                    }
                }
            }
            else
            {
                // Without a clip path, the box position is divided by 72 and its size comes from
                // the raster's pixel size over 72: a 144x72 image gives 2 by 1.
                imageSpec.BoundBox = new SelneNo.RectangleF(imageSpec.BoundBox.X / 72f, imageSpec.BoundBox.Y / 72f, (float)GetFirstRasterImage().Width / 72f, (float)GetFirstRasterImage().Height / 72f);
                _currentObject.ObjectSpec = imageSpec;
                imageSpec.dkqt(true);
            }
        }
        else
        {
            _currentObject.ObjectSpec = imageSpec;
            imageSpec.dkqt(true);
        }
        // Cleared on every path, so images and clip path never carry over into the next image
        // spec.
        StoreFirstRasterImage(null);
        StoreSecondRasterImage(null);
        _clipPath = null;
    }

    public void AddTextBlock(SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxTextBlockSpec textBlock)
    {
        // BeginObject does not carry the fill style, so the current one is copied onto the object
        // created here.
        if (_currentObject == null)
        {
            SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle fillStyle = _currentFillStyle;
            BeginObject();
            _currentObject.FillStyle = fillStyle;
        }
        // Text format and matrix stay set across calls, so every later block gets them until they
        // are changed.
        if (GetTextFormat() != null)
        {
            textBlock.dqub = GetTextFormat();
            _textBlocks.Add(textBlock);
        }
        if (GetMatrix() != null)
        {
            textBlock.Matrix = GetMatrix();
        }
        _currentObject.ObjectSpec = textBlock;
        // Flushed at once, so each text block becomes its own object.
        FlushCurrentObject();
    }

    public void SetFillStyle(SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle fillStyle)
    {
        // Kept so that text objects created later by AddTextBlock get this fill too.
        _currentFillStyle = fillStyle;
        if (_currentObject != null)
        {
            _currentObject.FillStyle = fillStyle;
        }
    }

    public void SetFillTransform(SelneNo.Matrix transform)
    {
        // Requires a current object whose FillStyle is already set.
        _currentObject.FillStyle.Transform = transform;
    }

    public void SetOutline(SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxOutline outline)
    {
        _currentOutline = outline;
        if (_currentObject != null)
        {
            _currentObject.Outline = outline;
        }
    }

    public void AddFontRecord(FontRecord2 fontRecord)
    {
        _fonts.Add(fontRecord);
        foreach (SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxTextBlockSpec textBlock in _textBlocks)
        {
            // Blocks are matched on two keys of their text format against the record. They stay in
            // the list, so a later matching record replaces the font.
            if (textBlock.dqub != null && textBlock.dqub.ddzs() == fontRecord.cucr() && textBlock.dqub.ddzq() == fontRecord.cucp())
            {
                SelneNo.FontStyle style;
                // Weight below 700 is regular, 700 and above bold; e.g. weight 400 with the italic
                // flag gives Regular | Italic.
                if (fontRecord.cucv() < 700)
                {
                    style = SelneNo.FontStyle.Regular;
                }
                else
                {
                    style = SelneNo.FontStyle.Bold;
                }
                if (fontRecord.cucx())
                {
                    style |= SelneNo.FontStyle.Italic;
                }
                textBlock.Font = new SelneNo.Font(fontRecord.cuct(), textBlock.dqub.ddzu(), style);
            }
        }
    }

    public void SetTextFormat(TextFormat textFormat) { StoreTextFormat(textFormat); }

    public void SetMatrix(SelneNo.Matrix matrix) { StoreMatrix(matrix); }

    public void SetFirstRasterImage(SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRasterImage image)
    {
        // Capture only happens while path capture is on and the pending object holds a path spec.
        if (_pathCapture && _currentObject != null && _currentObject.ObjectSpec is SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxPathSpec)
        {
            _clipPath = (SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxPathSpec)_currentObject.ObjectSpec;
        }
        StoreFirstRasterImage(image);
    }

    public void SetSecondRasterImage(SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRasterImage image) { StoreSecondRasterImage(image); }

    private void FlushCurrentObject()
    {
        if (_currentObject == null)
        {
            return;
        }
        // With no container the object stays pending and is retried on the next flush.
        if (GetCurrentContainer() == null)
        {
            return;
        }
        GetCurrentContainer().Elements.Add(_currentObject);
        _currentObject = null;
        // Path capture lasts for one object only and resets on every flush.
        _pathCapture = false;
    }
}
