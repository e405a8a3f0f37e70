/*
 * Holds several unrelated internal helpers: a keyword converter for a pitch enum, a workspace of
 * counters and lazily grown pools, a collection that mirrors a shape layer's effects as style
 * adapters, a page node list, a TIFF tag factory, a WMF font-record handler, a display name, a
 * JPEG 2000 loader and a gradient colour mapper. The layer-style collection keeps two lists in
 * step: each Build method edits the layer's effect list and its own style array, and may create a
 * pattern resource table that it announces through a change handler. The JPEG 2000 loader reads
 * the stream's first bytes to pick a codec, then builds a matching tile decoder and resets its
 * metadata counters. The gradient mapper builds its colour and opacity curves and a per-shape
 * mapping delegate once in its constructor, and then turns each pixel coordinate into a packed
 * ARGB value.
 */
using System;

internal sealed class PitchConverter : EnumConverterBase<Aspose.Css.Model.Type.Pitch>
{
    #region Public Methods

    /// <summary>
    /// ToString and TryParse read the same five string-table entries, so a keyword produced here
    /// parses back to the same value whenever the stored entry is already lower case.
    /// </summary>
    public override string ToString(Aspose.Css.Model.Type.Pitch value)
    {
        switch (value)
        {
            case Aspose.Css.Model.Type.Pitch.XLow: return StringTable.GetString(1522938883);
            case Aspose.Css.Model.Type.Pitch.Low: return StringTable.GetString(1522939127);
            case Aspose.Css.Model.Type.Pitch.Medium: return StringTable.GetString(1522928250);
            case Aspose.Css.Model.Type.Pitch.High: return StringTable.GetString(1522939129);
            case Aspose.Css.Model.Type.Pitch.XHigh: return StringTable.GetString(1522939106);
            // Reached only for a value outside the five named members, such as an integer cast to
            // the enum type.
            default: throw new ArgumentException(StringTable.GetString(1522930929));
        }
    }

    public override bool TryParse(string value, out Aspose.Css.Model.Type.Pitch result)
    {
        // ToLowerInvariant ignores the current culture, and a null value throws here. An unknown
        // keyword throws instead of returning false, so a successful call always returns true.
        string lowered = value.ToLowerInvariant();
        if (lowered == StringTable.GetString(1522938883))
        {
            result = Aspose.Css.Model.Type.Pitch.XLow;
        }
        else if (lowered == StringTable.GetString(1522939127))
        {
            result = Aspose.Css.Model.Type.Pitch.Low;
        }
        else if (lowered == StringTable.GetString(1522928250))
        {
            result = Aspose.Css.Model.Type.Pitch.Medium;
        }
        else if (lowered == StringTable.GetString(1522939129))
        {
            result = Aspose.Css.Model.Type.Pitch.High;
        }
        else if (lowered == StringTable.GetString(1522939106))
        {
            result = Aspose.Css.Model.Type.Pitch.XHigh;
        }
        else
        {
            throw new ArgumentException(StringTable.GetString(1522928160));
        }
        return true;
    }

    #endregion
}

/// <summary>
/// Holds one lazily allocated byte buffer, a set of plain int and uint fields behind get/set pairs,
/// and two pools of objects addressed by index that grow on demand.
/// </summary>
internal sealed class DecoderWorkspace : ArrayValueBase<byte[]>
{
    #region Fields

    private ImageBlock2[] _literalsLengths;
    private System.Collections.Generic.List<RecordMetrics> _distanceLengths;
    private byte[] _inputBuffer;
    private int _inputOffset;
    private int _outputOffset;
    private int _literalLength;
    private int _distanceLength;
    private uint _uncompressedSize;
    private uint _bitsAvailable;
    private uint _literalHuffmanCode;
    private uint _distanceHuffmanCode;
    private uint _subchunkLength;

    #endregion

    #region Public Constructors

    public DecoderWorkspace()
    {
        
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Allocates the 16384-byte array on the first call and returns that same array on later calls,
    /// so every caller shares its contents.
    /// </summary>
    public byte[] GetBuffer()
    {
        if (_inputBuffer != null)
        {
            return _inputBuffer;
        }
        return (_inputBuffer = new byte[16384]);
    }

    /// <summary>
    /// Each Get/Set pair below reads or writes exactly one field with no checks; the method names
    /// differ from the field names, so GetPosition reads _inputOffset, GetLength reads
    /// _outputOffset, GetOffset reads _literalLength, and so on down to GetReserved reading
    /// _subchunkLength.
    /// </summary>
    public int GetPosition()
    {
        return _inputOffset;
    }

    public void SetPosition(int value)
    {
        _inputOffset = value;
    }

    public int GetLength(
        )
    {
        return _outputOffset;
    }

    public void SetLength(
        int value)
    {
        _outputOffset = value;
    }

    public int GetOffset(
        )
    {
        return _literalLength;
    }

    public void SetOffset(
        int value)
    {
        _literalLength = value;
    }

    public int GetDepth(
        )
    {
        return _distanceLength;
    }

    public void SetDepth(
        int value)
    {
        _distanceLength = value;
    }

    public uint GetChecksum(
        )
    {
        return _uncompressedSize;
    }

    public void SetChecksum(
        uint value)
    {
        _uncompressedSize = value;
    }

    public uint GetSequence(
        )
    {
        return _bitsAvailable;
    }

    public void SetSequence(
        uint value)
    {
        _bitsAvailable = value;
    }

    public uint GetFlags(
        )
    {
        return _literalHuffmanCode;
    }

    public void SetFlags(
        uint value)
    {
        _literalHuffmanCode = value;
    }

    public uint GetMarker(
        )
    {
        return _distanceHuffmanCode;
    }

    public void SetMarker(
        uint value)
    {
        _distanceHuffmanCode = value;
    }

    public uint GetReserved(
        )
    {
        return _subchunkLength;
    }

    public void SetReserved(
        uint value)
    {
        _subchunkLength = value;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Grows the pool so that the index is valid, then returns the stored instance; calling again
    /// with the same index returns the same object, so changes made to it persist.
    /// </summary>
    public ImageBlock2 GetSegment(int index)
    {
        EnsureSegments(index);
        return _literalsLengths[index];
    }

    public RecordMetrics GetEntry(int index)
    {
        EnsureEntries(index);
        return _distanceLengths[index];
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Keeps the array length at least index + 1 and fills only the new slots with fresh instances;
    /// for example, a length of 3 and an index of 5 resizes the array to 6 and creates objects in
    /// slots 3, 4 and 5, while slots 0 to 2 keep their existing objects.
    /// </summary>
    private void EnsureSegments(int literalsToOutputCount)
    {
        if (_literalsLengths == null)
        {
            _literalsLengths = new ImageBlock2[literalsToOutputCount + 1];

            for (int i = 0; i <= literalsToOutputCount; i++)
            {
                _literalsLengths[i] = new ImageBlock2();
            }

            return;
        }

        if (_literalsLengths.Length < (literalsToOutputCount + 1))
        {
            int oldLength = _literalsLengths.Length;
            System.Array.Resize(ref _literalsLengths, literalsToOutputCount + 1);

            for (int i = oldLength; i <= literalsToOutputCount; i++)
            {
                _literalsLengths[i] = new ImageBlock2();
            }
        }
    }

    /// <summary>
    /// Works like EnsureSegments but on a List, so growth is done by Add; for example, a count of 2
    /// and an index of 4 adds three new entries, at positions 2, 3 and 4.
    /// </summary>
    private void EnsureEntries(int localLengthCodesCount)
    {
        if (_distanceLengths == null)
        {
            _distanceLengths = new System.Collections.Generic.List<RecordMetrics>();
            for (int i = 0; i <= localLengthCodesCount; i++)
            {
                _distanceLengths.Add(new RecordMetrics());
            }

            return;
        }

        if (_distanceLengths.Count < (localLengthCodesCount + 1))
        {
            for (int i = _distanceLengths.Count; i <= localLengthCodesCount; i++)
            {
                _distanceLengths.Add(new RecordMetrics());
            }
        }
    }

    #endregion
}

/// <summary>
/// Mirrors the shape layer's effect list as an array of style adapters. Each Build method edits the
/// layer's list and this array, replacing any entry with the same runtime type in each.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal sealed class LayerStyleCollection
{
    /// <summary>
    /// Invoked only by AddPattern, and only when it has just created a new resource table, which it
    /// passes in the event arguments.
    /// </summary>
    private System.EventHandler<ItemEventArgs> _changeHandler;

    [Serialized]
    private IRenderSettings[] _styles = new IRenderSettings[0];

    [Serialized]
    private PsdLayer2 _shapeLayer;

    [Serialized]
    private RecordTable _resources;

    /// <summary>
    /// Leaves the layer and resource fields null and loads no styles.
    /// </summary>
    [DefaultConstructor]
    private protected LayerStyleCollection(
        )
    {
    }

    /// <summary>
    /// Goes through SetSources, so the styles are read from the layer whenever either argument
    /// differs from the initial null fields.
    /// </summary>
    internal LayerStyleCollection(
        PsdLayer2 shapeLayer,
        RecordTable resources)
    {
        SetSources(shapeLayer, resources);
    }

    #region Events

    /// <summary>
    /// Combines the new handler with the current delegate and retries whenever another thread
    /// changed the field between the read and the CompareExchange, so concurrent adds are not lost.
    /// </summary>
    internal void AddChangeHandler(System.EventHandler<ItemEventArgs> value)
    {
        System.EventHandler<ItemEventArgs> tmp1 = _changeHandler;
        System.EventHandler<ItemEventArgs> tmp2;
        do
        {
            tmp2 = tmp1;
            var tmp3 = (System.EventHandler<ItemEventArgs>)System.Delegate.Combine(tmp2, value);
            tmp1 =
                System.Threading.Interlocked.CompareExchange(ref _changeHandler, tmp3, tmp2);
        } while ((object)tmp1 != (object)tmp2);
    }

    /// <summary>
    /// Uses the same retry loop as AddChangeHandler; Delegate.Remove drops the last matching
    /// occurrence and leaves the delegate unchanged when the handler is not present.
    /// </summary>
    internal void RemoveChangeHandler(System.EventHandler<ItemEventArgs> value)
    {
        System.EventHandler<ItemEventArgs> tmp1 = _changeHandler;
        System.EventHandler<ItemEventArgs> tmp2;
        do
        {
            tmp2 = tmp1;
            var tmp3 = (System.EventHandler<ItemEventArgs>)System.Delegate.Remove(tmp2, value);
            tmp1 =
                System.Threading.Interlocked.CompareExchange(ref _changeHandler, tmp3, tmp2);
        } while ((object)tmp1 != (object)tmp2);
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Returns the stored array itself; adds and removals replace the field with a new array, so an
    /// array returned earlier keeps its old contents.
    /// </summary>
    public IRenderSettings[] GetStyles()
    {
        return _styles;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// The order is: create a default effect group, add it to the layer, remove the child named by
    /// the string-table key, wrap the group with antialiasing on, swap it into the layer's effect
    /// list, and then wrap it in an adapter that replaces any colour-overlay entry in _styles.
    /// </summary>
    public ColorOverlayAdapter BuildColorOverlay()
    {
        var radial = _shapeLayer;
        var group = ColorOverlayEffect.CreateDefaultLayerGroup();
        radial.AddChild(group);
        radial.RemoveChild(StringTable.GetString(1522725790));
        var options =
            new ColorOverlayEffect(
                group);
        options.SetUseAntialias(
            true);
        var colorOverlayEffect = options;
        ReplaceEffect(
            radial,
            colorOverlayEffect);
        var result = CreateColorOverlay(colorOverlayEffect);
        AddOrReplaceStyle(result);
        return result;
    }

    /// <summary>
    /// Follows the same steps as BuildColorOverlay, using the gradient-overlay group, string key
    /// and adapter.
    /// </summary>
    public GradientOverlayAdapter BuildGradientOverlay()
    {
        var radial = _shapeLayer;
        var group = GradientOverlayEffect.CreateDefaultGroup();
        radial.AddChild(group);
        radial.RemoveChild(StringTable.GetString(1522725493));
        var settings =
            new GradientOverlayEffect(
                group);
        settings.SetUseAntialias(
            true);
        var gradientOverlayEffect = settings;
        ReplaceEffect(
            radial,
            gradientOverlayEffect);
        var result = CreateGradientOverlay(
            gradientOverlayEffect);
        AddOrReplaceStyle(result);
        return result;
    }

    /// <summary>
    /// Removes no child. It appends a pattern record, which may create the resource table and raise
    /// the change handler. It then applies default fill settings and copies the record's id and
    /// name into the settings' caption and label, which LoadStyles later matches against record
    /// ids.
    /// </summary>
    public PatternOverlayEffect BuildPatternOverlay()
    {
        var radial = _shapeLayer;
        var group = PatternOverlayEffect2.CreateDefault();
        radial.AddChild(group);
        var pattern = AddPattern(radial.Owner);
        var options =
            new PatternOverlayEffect2(
                group);
        options.SetUseAntialias(
            true);
        var imageLayer = options;
        PatternFill.ApplyDefaults(imageLayer.GetSettings());
        // Fills the pattern from the settings' sizes, using a rectangle at the origin whose last
        // two arguments come from GetMinHeight and GetMaxHeight.
        pattern.SetPixels(
            imageLayer.GetSettings().GetSizes(),
            new SelneNo.Rectangle(0, 0, imageLayer.GetSettings().GetMinHeight(), imageLayer.GetSettings().GetMaxHeight()));
        imageLayer.GetSettings().SetCaption(
            pattern.GetId());
        imageLayer.GetSettings().SetLabel(
            pattern.GetName());
        ReplaceEffect(
            radial,
            imageLayer);
        var result = CreatePatternOverlay(imageLayer);
        AddOrReplaceStyle(result);
        return result;
    }

    /// <summary>
    /// Follows the same steps as BuildColorOverlay, using the drop-shadow group, string key and
    /// StyleProxy adapter.
    /// </summary>
    public StyleProxy BuildDropShadow()
    {
        var radial = _shapeLayer;
        var group = DropShadowEffect.CreateDefaultEffectGroup();
        radial.AddChild(group);
        radial.RemoveChild(StringTable.GetString(1522725485));
        var options =
            new DropShadowEffect(
                group);
        options.SetUseAntialias(
            true);
        var dropShadowEffect = options;
        ReplaceEffect(
            radial,
            dropShadowEffect);
        var result = CreateDropShadow(
            dropShadowEffect);
        AddOrReplaceStyle(result);
        return result;
    }

    /// <summary>
    /// Follows the same steps as BuildColorOverlay, using the inner-shadow group, string key and
    /// adapter.
    /// </summary>
    public InnerShadowEffectAdapter BuildInnerShadow()
    {
        var radial = _shapeLayer;
        var group = InnerShadowEffect.CreateDefaultGroup();
        radial.AddChild(group);
        radial.RemoveChild(StringTable.GetString(1522725467));
        var options =
            new InnerShadowEffect(
                group);
        options.SetUseAntialias(
            true);
        var innerShadowEffect = options;
        ReplaceEffect(
            radial,
            innerShadowEffect);
        var result = CreateInnerShadow(
            innerShadowEffect);
        AddOrReplaceStyle(result);
        return result;
    }

    /// <summary>
    /// Builds the stroke group for the requested fill kind; only FillKind.Pattern also appends a
    /// pattern record and pushes it into the stroke's fill, which is cast to PatternFill.
    /// </summary>
    public StrokeWrapper BuildStroke(FillKind strokeType)
    {
        var radial = _shapeLayer;
        StrokeEffect border;
        var group =
            StrokeEffect.CreateDefinition(strokeType);
        radial.AddChild(group);
        radial.RemoveChild(StringTable.GetString(1522725424));
        border =
            new StrokeEffect(group);
        border.SetUseAntialias(
            true);
        if (strokeType == FillKind.Pattern)
        {
            var pattern =
                AddPattern(radial.Owner);
            ((PatternFill)border.GetFillData()).ApplyOptions(pattern);
        }
        ReplaceEffect(
            radial,
            border);
        var result = CreateStroke(border);
        AddOrReplaceStyle(result);
        return result;
    }

    /// <summary>
    /// Compares by reference, because != on an interface type does not call user-defined operators.
    /// Every occurrence of the instance is dropped, and the layer's own effect list is not touched.
    /// </summary>
    internal void RemoveStyle(IRenderSettings layeredEffectsBase)
    {
        var list = new System.Collections.Generic.List<IRenderSettings>();
        for (int i = 0; i < _styles.Length; i++)
        {
            if (_styles[i] != layeredEffectsBase)
            {
                list.Add(_styles[i]);
            }
        }
        _styles = list.ToArray();
    }

    /// <summary>
    /// Reloads the styles only when the layer or the table changes; passing the same pair again
    /// keeps the current _styles array.
    /// </summary>
    internal void SetSources(
        PsdLayer2 shapeLayer,
        RecordTable resources)
    {
        if (shapeLayer != _shapeLayer ||
            resources != _resources)
        {
            _shapeLayer = shapeLayer;
            _resources = resources;
            LoadStyles(shapeLayer);
        }
    }
    #endregion

    #region Private Methods

    private static ColorOverlayAdapter CreateColorOverlay(
        IBitmapRenderer baseShape)
    {
        return new ColorOverlayAdapter(baseShape);
    }

    private static StyleProxy CreateDropShadow(
        IBitmapRenderer baseShape)
    {
        return new StyleProxy(baseShape);
    }

    private static InnerShadowEffectAdapter CreateInnerShadow(
        IBitmapRenderer baseShape)
    {
        return new InnerShadowEffectAdapter(baseShape);
    }

    private static StrokeWrapper CreateStroke(
        IBitmapRenderer baseShape)
    {
        return new StrokeWrapper(baseShape);
    }

    private static GradientOverlayAdapter CreateGradientOverlay(
        IBitmapRenderer baseShape)
    {
        return new GradientOverlayAdapter(baseShape);
    }

    private static PatternOverlayEffect CreatePatternOverlay(
        IBitmapRenderer baseShape)
    {
        return new PatternOverlayEffect(baseShape);
    }

    /// <summary>
    /// Replaces the first layer effect whose runtime type exactly matches the new effect, and
    /// appends the new effect when none matches. The list is copied from the layer and written back
    /// with SetEffects, so the layer receives a new list.
    /// </summary>
    private static void ReplaceEffect(
        PsdLayer2 baseShapeLayer,
        IBitmapRenderer shapeEffectBase)
    {
        System.Type type = shapeEffectBase.GetType();
        var shapeEffects = new System.Collections.Generic.List<IBitmapRenderer>(
            baseShapeLayer.GetEffects());
        bool flag = false;
        int i = 0;
        while (i < shapeEffects.Count)
        {
            if (shapeEffects[i].GetType() == type)
            {
                shapeEffects[i] = shapeEffectBase;
                flag = true;
                break;
            }
            i++;
        }
        if (!flag)
        {
            shapeEffects.Add(shapeEffectBase);
        }
        baseShapeLayer.SetEffects(shapeEffects);
    }

    /// <summary>
    /// A null layer leaves _styles as it was; otherwise the array is rebuilt from the layer's
    /// effects in their order.
    /// </summary>
    private void LoadStyles(PsdLayer2 shapeLayer)
    {
        if (shapeLayer == null)
        {
            return;
        }
        var baseShapeEffects = shapeLayer.GetEffects();
        var layeredEffects = new System.Collections.Generic.List<IRenderSettings>();
        IRenderSettings layeredEffectsBase;
        foreach (var baseShapeEffect in baseShapeEffects)
        {
            // Any exception while wrapping one effect or matching its pattern skips the rest of
            // that effect's work, and loading carries on with the next effect.
            try
            {
                layeredEffectsBase = CreateStyle(baseShapeEffect);
                if (layeredEffectsBase != null)
                {
                    layeredEffects.Add(layeredEffectsBase);
                    PatternFill pattern = null;
                    var patternOverlay =
                        layeredEffectsBase as PatternOverlayEffect;
                    if (patternOverlay != null)
                    {
                        pattern = patternOverlay.GetPattern();
                    }
                    var stroke =
                        layeredEffectsBase as StrokeWrapper;
                    // A stroke's cap is used as its pattern only when the cap implements
                    // IPictureSettings; the PatternFill cast assumes that such a cap is a
                    // PatternFill.
                    if (stroke != null && stroke.GetCap() is IPictureSettings)
                    {
                        pattern = (PatternFill)stroke.GetCap();
                    }
                    // The first record whose id equals the pattern's caption, compared ignoring
                    // case, is applied; records after it are not checked.
                    if (_resources != null &&
                        pattern != null)
                    {
                        foreach (var currPattern in _resources.Records)
                        {
                            if (string.Compare(
                                    currPattern.GetId(),
                                    pattern.GetCaption(),
                                    true) == 0)
                            {
                                pattern.ApplyOptions(currPattern);
                                break;
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }
        // Replaces the whole array, even with an empty one when every effect failed or the layer
        // had none.
        _styles = layeredEffects.ToArray();
    }

    /// <summary>
    /// Matches by exact runtime type, as ReplaceEffect does: the first entry of the same type is
    /// replaced in place, keeping its position, and otherwise the new adapter goes at the end.
    /// </summary>
    private void AddOrReplaceStyle(IRenderSettings layeredEffectsBase)
    {
        System.Type type = layeredEffectsBase.GetType();
        var layeredEffects = new System.Collections.Generic.List<IRenderSettings>(
            _styles);
        bool flag = false;
        int i = 0;
        while (i < layeredEffects.Count)
        {
            if (layeredEffects[i].GetType() == type)
            {
                layeredEffects[i] = layeredEffectsBase;
                flag = true;
                break;
            }
            i++;
        }
        if (!flag)
        {
            layeredEffects.Add(layeredEffectsBase);
        }
        _styles = layeredEffects.ToArray();
    }

    /// <summary>
    /// Chooses the adapter from the effect's tag; an effect whose runtime type does not match its
    /// tag fails the cast with InvalidCastException, and an unlisted tag raises
    /// NotSupportedException, both of which LoadStyles catches.
    /// </summary>
    private IRenderSettings CreateStyle(IBitmapRenderer baseShapeEffect)
    {
        var type = baseShapeEffect.GetTag();
        switch (type)
        {
            case LayerEffect.ColorOverlay:
                return CreateColorOverlay((ColorOverlayEffect)baseShapeEffect);
            case LayerEffect.InnerShadow:
                return CreateInnerShadow((InnerShadowEffect)baseShapeEffect);
            case LayerEffect.DropShadow:
                return CreateDropShadow((DropShadowEffect)baseShapeEffect);
            case LayerEffect.Stroke:
                return CreateStroke((StrokeEffect)baseShapeEffect);
            case LayerEffect.GradientOverlay:
                return CreateGradientOverlay((GradientOverlayEffect)baseShapeEffect);
            case LayerEffect.PatternOverlay:
                return CreatePatternOverlay((PatternOverlayEffect2)baseShapeEffect);
        }
        throw new System.NotSupportedException(
            StringTable.GetString(1522725421) +
            baseShapeEffect.GetTag().ToString() +
            StringTable.GetString(1523047624));
    }

    /// <summary>
    /// Creates the table with the header's bits per channel the first time and announces it through
    /// the handler; later calls append a record to the existing table. In both cases the method
    /// returns the table's last record.
    /// </summary>
    private PsdPattern AddPattern(PsdHeader value)
    {
        if (_resources == null)
        {
            _resources = RecordTable.CreateForBitDepth(value.GetBitsPerChannel());
            _resources.Owner = value;
            // The handler is copied to a local first, so a concurrent RemoveChangeHandler cannot
            // null it between the check and the call.
            var handler = _changeHandler;
            if (handler != null)
            {
                handler(this, new ItemEventArgs(_resources));
            }
        }
        else
        {
            RecordTable.AppendEndRecord(_resources);
        }
        return _resources.Records[_resources.Records.Length - 1];
    }
    #endregion
}

/// <summary>
/// Serialized page that keeps its nodes in an IList and its header values in a dictionary keyed by
/// name. Nodes read through the indexer get this page attached; nodes being stored get their page
/// cleared first.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class PageNodeCollection : Aspose.Rendering.GarmenixPage, IRecordWriter
{
    #region Fields

    [Serialized]
    private System.Collections.Generic.Dictionary<string, BinaryValueStore> _headers;

    [Serialized]
    private System.Collections.Generic.IList<Aspose.Rendering.GarmenixNode> _nodes;

    #endregion

    #region Public Constructors

    [DefaultConstructor]
    private protected PageNodeCollection(
        )
    {
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Reads the header stored under one string-table key; a missing key throws
    /// KeyNotFoundException, and a value of another type fails the cast.
    /// </summary>
    public override AttributeList GetRoot()
    {
        return (AttributeList)_headers[StringTable.GetString(1522912110)].ReadValue();
    }

    public override int GetNodeCount()
    {
        return _nodes.Count;
    }

    /// <summary>
    /// Reading sets this page on the node every time; writing rejects null, clears the node's page
    /// and overwrites the slot without changing the node that was there.
    /// </summary>
    public override Aspose.Rendering.GarmenixNode this[int index]
    {
        get
        {
            Aspose.Rendering.GarmenixNode tmp1 = _nodes[index];
            tmp1.SetPage(this);
            return tmp1;
        }
        set
        {
            Aspose.Rendering.GarmenixNode tmp1 = value;
            if (tmp1 == null)
            {
                throw new System.ArgumentNullException();
            }
            tmp1.SetPage(
                null);
            _nodes[index] = tmp1;
        }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Clears the node's page before inserting it; IList.Insert accepts an index from 0 to the
    /// count, where an index equal to the count appends.
    /// </summary>
    public override void InsertNode(
        int index,
        Aspose.Rendering.GarmenixNode node)
    {
        node.SetPage(
            null);
        _nodes.Insert(index, node);
    }

    /// <summary>
    /// Returns the new node's position, which is the count after the add minus one; for example,
    /// adding to three nodes returns 3.
    /// </summary>
    public override int AddNode(
        Aspose.Rendering.GarmenixNode node)
    {
        node.SetPage(
            null);
        _nodes.Add(node);
        return GetNodeCount() - 1;
    }

    /// <summary>
    /// Removes the first equal node, and does nothing when the node is absent; its page reference
    /// is left as it is.
    /// </summary>
    public override void RemoveNode(
        Aspose.Rendering.GarmenixNode node)
    {
        _nodes.Remove(node);
    }

    public override void ClearNodes(
        )
    {
        _nodes.Clear();
    }

    /// <summary>
    /// Binds the given position and type to the named header; the header must already be in the
    /// dictionary, or the lookup throws KeyNotFoundException.
    /// </summary>
    public void WriteRecord(
        string headerName,
        long position,
        System.Type type)
    {
        _headers[headerName].Bind(position, type);
    }
    #endregion
}

internal sealed class TiffSLongTagCreator : SelneNo.FileFormats.Tiff.InstanceFactory.ITiffTagCreator
{
    #region Public Methods

    /// <summary>
    /// Returns a new signed-long tag type object built from the given value on every call.
    /// </summary>
    public SelneNo.FileFormats.Tiff.TiffDataType CreateInstance(ushort value)
    {
        return new SelneNo.FileFormats.Tiff.TiffTagTypes.TiffSLongType(value);
    }

    #endregion
}

internal sealed class WmfCreateFontHandler2 : WmfObjectHandler
{
    #region Public Methods

    /// <summary>
    /// Accepts only a create-font-indirect record; any other record throws ArgumentException, with
    /// a message built from this handler's type name and the record's type name.
    /// </summary>
    public override void ProcessObject(
        SelneNo.FileFormats.Wmf.Objects.WmfObject emfObject,
        bool allowFonts,
        IBorderSettings emfPlusContext)
    {
        var createFontInDirect =
            emfObject as SelneNo.FileFormats.Wmf.Objects.WmfCreateFontInDirect;
        if (createFontInDirect == null)
        {
            throw
                new System.ArgumentException(
                GetType().Name +
                StringTable.GetString(1522765473) +
                emfObject.GetType().Name);
        }
        // Stores the record's font at the record's index in the context's object table.
        emfPlusContext.GetStyle().GetObjectTable().SetFont(
            createFontInDirect.Index,
            createFontInDirect.LogFont);
    }

    #endregion
}

[Label]
internal sealed class DisplayNameProvider : DisplayNameProviderBase
{
    #region Public Properties

    public override string GetDisplayName()
    {
        return StringTable.GetString(1522679092);
    }

    #endregion
}

/// <summary>
/// Chooses a J2K or JP2 decoder from the stream's leading bytes, attaches the memory tracker as the
/// decoder's state, and gives the decoder fresh metadata with both counters at zero.
/// </summary>
internal sealed class Jpeg2000Loader2
{
    #region Fields

    private readonly SelneNo.FileFormats.Jpeg2000.Jpeg2000Codec _codec;
    private System.IO.Stream _stream;
    private Jpeg2000TileDecoder2 _reader;

    #endregion

    #region Public Constructors

    /// <summary>
    /// The steps depend on each other: the codec must be detected before CreateReader switches on
    /// it, and the reader must exist before its state and metadata are set.
    /// </summary>
    public Jpeg2000Loader2(
        System.IO.Stream stream,
        MemoryTracker pixelUpdater,
        SelneNo.LoadOptions loadOptions)
    {
        _stream = stream;
        // Passing true makes an unrecognised header throw, so construction fails instead of going
        // on with the default codec.
        TryDetectCodec(stream, true, out _codec);
        SetReader(CreateReader(
            loadOptions as SelneNo.ImageLoadOptions.Jpeg2000LoadOptions));
        GetReader().State =
            pixelUpdater;
        InitializeMetadata();
    }

    /// <summary>
    /// Runs the full base construction first, so the metadata that InitializeMetadata created is
    /// then replaced by the given one.
    /// </summary>
    public Jpeg2000Loader2(
        System.IO.Stream stream,
        MemoryTracker pixelUpdater,
        CounterSet2 rectangle,
        SelneNo.ImageLoadOptions.Jpeg2000LoadOptions loadOptions)
        : this(
        stream,
        pixelUpdater,
        loadOptions)
    {
        GetReader().GetDecodeContext().GetPalette().SetInfo(
            rectangle);
    }

    #endregion

    #region Public Properties

    public Jpeg2000TileDecoder2 GetReader()
    {
        return _reader;
    }

    /// <summary>
    /// Returns the counter set currently held by the decoder's palette, which is the zeroed one
    /// unless the second constructor or a caller replaced it.
    /// </summary>
    public CounterSet2 GetMetadata()
    {
        return GetReader().GetDecodeContext().GetPalette().GetInfo();
    }

    #endregion

    #region Public Methods

    public void SetReader(
        Jpeg2000TileDecoder2 pixelUpdater)
    {
        _reader = pixelUpdater;
    }

    /// <summary>
    /// Reads the first 12 bytes from the start of the stream. A JP2 result comes from a match on
    /// all 12 bytes against one table, or on the first 4 bytes against either of two tables; a
    /// match of the first 4 bytes against the remaining table gives J2K. On no match, codec keeps
    /// its default J2K and the method returns false, or throws when requested.
    /// </summary>
    public static bool TryDetectCodec(System.IO.Stream input, bool throwExceptionIfIncorrect, out SelneNo.FileFormats.Jpeg2000.Jpeg2000Codec codec)
    {
        byte[] jp2Header = new byte[] { 0, 0, 0, 12, 106, 80, 32, 32, 13, 10, 135, 10 };
        byte[] startOfStreamEndPatter = new byte[] { 13, 10, 135, 10 };
        byte[] startOfStreamPattern = new byte[] { 255, 79, 255, 81 };
        byte[] newJp2HeaderPattern = new byte[] { 0, 0, 0, 12 };
        codec = SelneNo.FileFormats.Jpeg2000.Jpeg2000Codec.J2K;
        SelneNo.FileFormats.Jpeg2000.Jpeg2000Codec? tempCodec = default(SelneNo.FileFormats.Jpeg2000.Jpeg2000Codec?);
        byte[] header = new byte[12], startOfStreamEnd;
        // Seeking the wrapper to 0 makes the result independent of the caller's current position;
        // any bytes that Read does not fill stay zero.
        using (var checkingStream = new RangeStream(input, null))
        {
            checkingStream.Seek(0, System.IO.SeekOrigin.Begin);
            checkingStream.Read(header, 0, 12);
        }
        startOfStreamEnd = new byte[4];
        // Copies the first 4 header bytes, which the three 4-byte tables are compared against.
        System.Array.Copy(header, startOfStreamEnd, 4);
        if (NativeHelpers.BytesEqual(header, jp2Header) ||
            NativeHelpers.BytesEqual(startOfStreamEnd, startOfStreamEndPatter) ||
            NativeHelpers.BytesEqual(startOfStreamEnd, newJp2HeaderPattern))
        {
            tempCodec = SelneNo.FileFormats.Jpeg2000.Jpeg2000Codec.Jp2;
        }
        else if (NativeHelpers.BytesEqual(startOfStreamEnd, startOfStreamPattern))
        {
            tempCodec = SelneNo.FileFormats.Jpeg2000.Jpeg2000Codec.J2K;
        }
        else
        {
            if (throwExceptionIfIncorrect && !tempCodec.HasValue)
            {
                throw new System.Exception(
                    StringTable.GetString(1522705798));
            }
            return false;
        }
        if (tempCodec.HasValue)
        {
            codec = tempCodec.Value;
            return true;
        }
        return false;
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Uses a tile timeout of 130 when no options were given, or when the options are not
    /// Jpeg2000LoadOptions (the as cast then yields null); otherwise it uses
    /// MaximumDecodingTimeForTile. Any codec other than J2K or JP2 throws.
    /// </summary>
    private Jpeg2000TileDecoder2 CreateReader(SelneNo.ImageLoadOptions.Jpeg2000LoadOptions loadOptions)
    {
        int timeout =
            loadOptions == null ? 130 : loadOptions.MaximumDecodingTimeForTile;
        switch (_codec)
        {
            case SelneNo.FileFormats.Jpeg2000.Jpeg2000Codec.J2K:
                return new DefaultMatchRule(timeout);
            case SelneNo.FileFormats.Jpeg2000.Jpeg2000Codec.Jp2:
                return new ColorIndexHandler(timeout);
        }
        throw new SelneNo.FileFormats.Jpeg2000.Jpeg2000CustomException(
            StringTable.GetString(1522705457));
    }

    /// <summary>
    /// Creates a palette object only when the decoder has none, but always installs a new counter
    /// set and sets both of its counters to 0.
    /// </summary>
    private void InitializeMetadata()
    {
        var component = GetReader().GetDecodeContext();
        if (component.GetPalette() == null)
        {
            component.SetPalette(new ImageInfo());
        }
        component.GetPalette().SetInfo(
            new CounterSet2());
        var settings1 = component.GetPalette().GetInfo();
        settings1.SetSecondCounter(0);
        settings1.SetFirstCounter(0);
    }
    #endregion
}

/// <summary>
/// Turns a pixel position into a packed ARGB value. Each gradient shape first maps the point to a
/// pair of coordinates, and MapLinear then projects that pair along the gradient direction and
/// reads four curves.
/// </summary>
[Label]
internal sealed class GradientColorMapper
{
    #region Fields

    private readonly int _width;
    private readonly int _height;
    private readonly IStyledObject _parameters;
    /// <summary>
    /// Slots 0 to 2 hold the colour channel curves that MapLinear reads as r, g and b, and slot 3
    /// holds the opacity curve.
    /// </summary>
    private readonly CurveInterpolator[] _components = new CurveInterpolator[] { new CurveInterpolator(), new CurveInterpolator(), new CurveInterpolator(), new CurveInterpolator() };
    private readonly SelneNo.PointF _delta;
    private readonly SelneNo.PointF _scaledDelta;
    private readonly SelneNo.PointF _center;
    /// <summary>
    /// Chosen once from the gradient shape; the Linear lambda reads _delta when it is called, not
    /// when it is created.
    /// </summary>
    private readonly Combiner<double, double, int> _func;
    private SelneNo.PointF[] _diamondPoints;
    private SelneNo.PointF[] _reflectedPoints;

    #endregion

    #region Public Constructors

    public GradientColorMapper(
        IStyledObject parameters,
        int width,
        int height)
    {
        _width = width;
        _height = height;
        _parameters = parameters;
        _center =
            GeometryHelper2.GetEdgePoint(
            parameters.GetWeight(),
            width,
            height);
        // CreateMapper runs before _delta is assigned. This works because the mappers read _delta
        // only when Map is called, after the constructor has finished.
        _func = CreateMapper(parameters.GetPalette());
        var parts = BuildColorCurves(
            parameters.GetSwatches());
        var parts1 = BuildOpacityCurve(
            parameters.GetLayers());
        InitializeCurves(
            parts,
            parts1);
        // Scales 4096 over the width and height by the cosine and sine of the weight (multiplied
        // by the constant), so dividing _delta by 4096/width or 4096/height in other methods gives
        // back the bare cosine or sine.
        _delta = new SelneNo.PointF((float)(1f / _width * 4096d * System.Math.Cos(parameters.GetWeight() * 0.017453292519943295)), (float)(1f / _height * 4096d * System.Math.Sin(parameters.GetWeight() * 0.017453292519943295)));
        _scaledDelta = new SelneNo.PointF((float)(1f / _width * 4096d), (float)(1f / _height * 4096d));
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Forwards to the mapper chosen for the shape; Diamond and Reflected rely on the point arrays
    /// that InitializeCurves filled.
    /// </summary>
    public int Map(double x, double y)
    {
        return _func(x, y);
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Produces 2n − 1 points: each stop at its depth and scale, and between two stops a midpoint
    /// with the average scale, placed at the next stop's priority percentage along the gap. For
    /// example, stops (0, 100) and (4096, 0) with priority 50 give (0, 100), (2048, 50), (4096, 0).
    /// At least one stop is needed, because an empty array gives a negative length.
    /// </summary>
    private static SelneNo.PointF[] BuildOpacityCurve(IMetrics[] keyPoints)
    {
        SelneNo.PointF[] points = new SelneNo.PointF[keyPoints.Length * 2 - 1];
        int index = 0;
        for (int i = 0; i < keyPoints.Length - 1; i++)
        {
            points[index++] =
                new SelneNo.PointF(
                keyPoints[i].GetDepth(), (float)keyPoints[i].GetScale());
            float rightCorner =
                keyPoints[i + 1].GetDepth() - keyPoints[i].GetDepth();
            float pos =
                keyPoints[i].GetDepth() + rightCorner * (keyPoints[i + 1].GetPriority() / 100f);
            points[index++] =
                new SelneNo.PointF(
                pos,
                (float)(keyPoints[i].GetScale() + keyPoints[i + 1].GetScale()) / 2);
        }
        int last =
            keyPoints.Length - 1;
        points[index] =
            new SelneNo.PointF(
            keyPoints[last].GetDepth(), (float)keyPoints[last].GetScale());
        return points;
    }

    /// <summary>
    /// Builds three parallel curves of 2n − 1 points, with one channel from each unpacked colour.
    /// Each stop gives its channel value at its offset, and each gap gives a midpoint valued at the
    /// average channel value, placed at the next stop's index percentage; for example, 0 and 200
    /// with index 25 over offsets 0–100 give a point (25, 100).
    /// </summary>
    private static SelneNo.PointF[][] BuildColorCurves(IColorStop[] keyPoints)
    {
        int i, j;
        byte[] c1 = new byte[3];
        byte[] c2 = new byte[3];
        int length = keyPoints.Length * 2 - 1;
        SelneNo.PointF[][] points =
            new SelneNo.PointF[3][];
        for (j = 0; j < points.Length; j++)
        {
            points[j] =
                new SelneNo.PointF[length];
        }
        for (i = 0; i < keyPoints.Length - 1; i++)
        {
            int index =
                i * 2;
            SelneNo.Color color =
                keyPoints[i].GetColor();
            ColorConverter.UnpackRgb(
                color.ToArgb(),
                out c1[0],
                out c1[1],
                out c1[2]);
            color = keyPoints[i + 1].GetColor();
            ColorConverter.UnpackRgb(
                color.ToArgb(),
                out c2[0],
                out c2[1],
                out c2[2]);
            for (j = 0; j < 3; j++)
            {
                points[j][index] =
                    new SelneNo.Point(
                    keyPoints[i].GetOffset(), c1[j]);
                float rightCorner =
                    keyPoints[i + 1].GetOffset() - keyPoints[i].GetOffset();
                float pos =
                    keyPoints[i].GetOffset() + rightCorner * (keyPoints[i + 1].GetIndex() / 100f);
                points[j][index + 1] =
                    new SelneNo.PointF(
                    pos, (c1[j] + c2[j]) / 2f);
            }
        }
        int last =
            keyPoints.Length - 1;
        SelneNo.Color endColor =
            keyPoints[last].GetColor();
        ColorConverter.UnpackRgb(
            endColor.ToArgb(),
            out c1[0],
            out c1[1],
            out c1[2]);
        for (j = 0; j < 3; j++)
        {
            points[j][length - 1] =
                new SelneNo.Point(
                keyPoints[last].GetOffset(), c1[j]);
        }
        return points;
    }

    /// <summary>
    /// Returns the two endpoints that GetOffsetPoint gives for the image centre and the gradient's
    /// edge point, with offsets of plus and minus (width + height); MapReflected measures distances
    /// to the segment between them.
    /// </summary>
    private static SelneNo.PointF[] GetReflectedEdges(double width, double height, SelneNo.PointF center)
    {
        double rightCorner = width + height;
        double centerX = width / 2;
        double centerY = height / 2;
        SelneNo.PointF edge0 =
            GeometryHelper2.GetOffsetPoint(
            centerX,
            centerY,
            center.X,
            center.Y,
            0,
            rightCorner);
        SelneNo.PointF edge1 =
            GeometryHelper2.GetOffsetPoint(
            centerX,
            centerY,
            center.X,
            center.Y,
            0,
            -rightCorner);
        return new[] { edge0, edge1 };
    }

    /// <summary>
    /// Limits the value to 0–255, and the cast truncates fractions toward zero; for example, −5
    /// gives 0, 300 gives 255 and 12.7 gives 12.
    /// </summary>
    private static byte Clamp(double value)
    {
        if (value < 0)
        {
            return 0;
        }
        if (value > 255)
        {
            return 255;
        }
        return (byte)value;
    }

    /// <summary>
    /// The colour curves fill slots 0 to 2 and the opacity curve fills slot 3; only the Diamond and
    /// Reflected shapes get their extra geometry computed, and only those mappers read it.
    /// </summary>
    private void InitializeCurves(SelneNo.PointF[][] points, SelneNo.PointF[] points2)
    {

        for (int i = 0; i < points.Length; i++)
        {
            _components[i].SetPoints(points[i]);
        }
        _components[3].SetPoints(points2);
        if (_parameters.GetPalette() == GradientShape.Diamond)
        {
            _diamondPoints = GeometryHelper2.GetArcPoints(
                _parameters.GetWeight(),
                _width,
                _height,
                _center);
        }
        if (_parameters.GetPalette() == GradientShape.Reflected)
        {
            _reflectedPoints =
                GetReflectedEdges(
                _width,
                _height,
                _center);
        }
    }

    /// <summary>
    /// Linear wraps MapLinear in a coordinate flip, while the other listed shapes use their methods
    /// directly; any other shape value throws ArgumentOutOfRangeException.
    /// </summary>
    private Combiner<double, double, int> CreateMapper(GradientShape gradientType)
    {
        switch (gradientType)
        {
            case GradientShape.Linear:
                return (x, y) =>
                {
                    // Flips y first; then each axis is mirrored again when its delta component is
                    // negative. For example, with a height of 100, y = 30 becomes 70, and becomes
                    // 30 again if _delta.Y is below zero.
                    y = _height - y;
                    if (_delta.X < 0)
                    {
                        x = _width - x;
                    }
                    if (_delta.Y < 0)
                    {
                        y = _height - y;
                    }
                    return MapLinear(x, y);
                };
            case GradientShape.Radial:
                return MapRadial;
            case GradientShape.Angle:
                return MapAngle;
            case GradientShape.Reflected:
                return MapReflected;
            case GradientShape.Diamond:
                return MapDiamond;
            default:
                throw
                    new System.ArgumentOutOfRangeException(
                    StringTable.GetString(1522725933) +
                    gradientType.ToString() +
                    StringTable.GetString(1522725900));
        }
    }

    /// <summary>
    /// The absolute cosine and sine of the direction are added, and twice the distance to the image
    /// centre is divided by that sum. Both coordinates get the same value, so MapLinear sees a
    /// point on its diagonal; for example, with weight 0, a point 10 to the right of the centre
    /// gives 20 for both.
    /// </summary>
    private int MapRadial(double x, double y)
    {
        double absX = System.Math.Abs(_delta.X / (1.0 / _width * 4096));
        double distance = absX + System.Math.Abs(_delta.Y / (1.0 / _height * 4096));
        double d = GeometryHelper2.GetDistance(x, y, _width / 2d, _height / 2d) * 2;
        double rX = d / distance;
        double rY = d / distance;
        return MapLinear(rX, rY);
    }

    /// <summary>
    /// Measures the point's angle around the centre relative to the gradient's start angle, adding
    /// 360 when the difference is negative, and scales the width and height by that fraction of a
    /// turn. For example, a weight of 90 and a point angle of 0 give offset 90, so the coordinates
    /// are a quarter of the width and height.
    /// </summary>
    private int MapAngle(double x, double y)
    {
        const double qAngle = 360;
        double gradStartAngle = qAngle - (_parameters.GetWeight() + 180);
        double ptAngle = qAngle - (GeometryHelper2.GetAngle(_width / 2d, _height / 2d, x, y) + 180);
        double offset = ptAngle - gradStartAngle;
        if (offset < 0)
        {
            offset = qAngle + offset;
        }
        double scale = offset / 360;
        double rX = _width * scale;
        double rY = _height * scale;
        return MapLinear(rX, rY);
    }

    /// <summary>
    /// Divides the point's distance to the reflected segment by the distance from the image centre
    /// to the gradient's edge point, and scales the width and height by that ratio, so points at
    /// equal distances on either side get the same colour.
    /// </summary>
    private int MapReflected(double x, double y)
    {
        double buffer;
        SelneNo.PointF intresectPt;
        double dist =
            GeometryHelper2.GetDistanceToSegment(
            new SelneNo.PointF((float)x, (float)y),
            _reflectedPoints[0],
            _reflectedPoints[1],
            out intresectPt);
        double centerX = _width / 2d;
        double centerY = _height / 2d;
        double maxDist =
            GeometryHelper2.GetDistance(centerX, centerY, _center.X, _center.Y);
        buffer = dist / maxDist;
        double rX = _width * buffer;
        double rY = _height * buffer;
        return MapLinear(rX, rY);
    }

    /// <summary>
    /// Projects from the image centre toward the edge point in the pixel's direction, finds where
    /// that line crosses the diamond's outline, and sets the ratio of the crossing distance to the
    /// pixel's distance; the width and height are divided by this ratio.
    /// </summary>
    private int MapDiamond(double x, double y)
    {
        SelneNo.PointF diamondCenter =
            new SelneNo.PointF((float)(_width / 2d), (float)(_height / 2d));
        var transfPt =
            GeometryHelper2.GetEdgePoint(
                GeometryHelper2.GetAngle(
                    diamondCenter.X,
                    diamondCenter.Y,
                    x,
                    y),
                _width,
                _height);
        int edge;
        SelneNo.PointF? inters = null;
        for (edge = 0; edge < _diamondPoints.Length; edge++)
        {
            // Edge 0 is paired with the last point and every other edge with the point before it,
            // so the loop walks the closed outline and stops at the first crossing found.
            int nextEdge = edge == 0 ? _diamondPoints.Length - 1 : edge - 1;
            inters =
                GeometryHelper2.IntersectSegments(
                    diamondCenter, transfPt, _diamondPoints[nextEdge], _diamondPoints[edge]);
            if (inters.HasValue)
            {
                break;
            }
        }
        if (!inters.HasValue)
        {
            throw new PsdFormatException2(StringTable.GetString(1522726135));
        }
        SelneNo.PointF d1 = diamondCenter;
        SelneNo.PointF d11 = diamondCenter;
        SelneNo.PointF iPoint1 = inters.Value;
        double distance =
            GeometryHelper2.GetDistance(d1.X, d11.Y, iPoint1.X, iPoint1.Y);
        double distance1 =
            GeometryHelper2.GetDistance(diamondCenter.X, diamondCenter.Y, x, y);
        double rL =
            distance / distance1;
        double rX =
            _width / rL;
        double rY =
            _height / rL;
        return MapLinear(rX, rY);
    }

    /// <summary>
    /// Projects the coordinates, offset by GetMinSize and GetMaxSize, onto _delta and weights each
    /// axis again by its cosine or sine, then adds them to get the curve position vL. The colour
    /// and opacity curves are evaluated at vL, clamped, and packed as ARGB.
    /// </summary>
    private int MapLinear(double x, double y)
    {
        double vX =
            x * _delta.X + _parameters.GetMinSize() * _scaledDelta.X;
        double vY =
            y * _delta.Y + _parameters.GetMaxSize() * _scaledDelta.Y;
        vX *= _delta.X / (1d / _width * 4096d);
        vY *= _delta.Y / (1d / _height * 4096d);
        double vL = vX + vY;
        // Scales the position by 100 over GetIndex; for example, an index of 50 doubles vL and so
        // covers the curves in half the distance.
        vL *=
            100.0 / _parameters.GetIndex();
        // When the flag is set, the position is mirrored within 0–4096, so the curves are read
        // from the opposite end.
        if (_parameters.GetFlag3())
        {
            vL = 4096.0 - vL;
        }
        // The opacity curve is multiplied by 2.55 before clamping, so a curve value of 100 gives
        // alpha 255 and 50 gives 127.
        byte alpha =
            Clamp(
            _components[3].Evaluate(vL) * 2.55);
        int r =
            Clamp(
            _components[0].Evaluate(vL));
        int g =
            Clamp(
            _components[1].Evaluate(vL));
        int b =
            Clamp(
            _components[2].Evaluate(vL));
        return SelneNo.Color.FromArgb(alpha, r, g, b).ToArgb();
    }
    #endregion
}

[Label]
internal sealed class ColorStopSet
{
    #region Fields

    private lhvArrayHolder _unused;

    #endregion
}
