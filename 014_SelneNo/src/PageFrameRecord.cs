/*
 * Models a page-frame descriptor record as a keyed list of typed items, and keeps typed field
 * references into that list so accessors can read and write values in place. InitializeDerived
 * builds a new record by creating the default items and handing the array to SetChannels.
 * SetChannels always reruns LoadItems, which clears the optional comp fields and rebinds every
 * field to the entry found under its key, so the fields and the channel array share the same
 * objects. GetThirdCode and WriteBody both walk the non-null channels, so the reported size and
 * the written bytes cover the same items.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SelneNo;

/// <summary>
/// Only members marked JsonProperty are serialized, so the cached matrix, the comp flag and every
/// item reference round-trip through JSON along with the base state.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal abstract class PageFrameRecord : WarpDescriptorBase,
    IIdentifiable,
    IRenderOptions
{
    #region Static Items

    /// <summary>
    /// Keys passed to LoadProperties as required when loading the top-level channels; they are the
    /// same keys LoadItems maps to the comp-info list, the crop item and the comp item, in that
    /// order.
    /// </summary>
    internal static readonly string[] RequiredItemNames = new[] { StringDecoder.DecodeString(312982103), StringDecoder.DecodeString(312888789), StringDecoder.DecodeString(312888808) };

    #endregion

    #region Class Implementation
    [JsonProperty]
    private bool hasCompInfo;
    [JsonProperty]
    private double[] nonAffineTransformMatrix;
    [JsonProperty]
    private KeyedStreamBlock[] items;

    [JsonProperty]
    private IntegerBlock compIdItem;
    [JsonProperty]
    private IntegerBlock originalCompIdItem;
    [JsonProperty]
    private ClassDefinition warpItem;
    [JsonProperty]
    private StringValueItem uniqueIdItem;
    /// <summary>
    /// Cached GUID for the placed id; placedIdItem holds the same value as text.
    /// </summary>
    [JsonProperty]
    private Guid placedId;
    [JsonProperty]
    private StringValueItem placedIdItem;
    [JsonProperty]
    private IntegerBlock pageNumberItem;
    [JsonProperty]
    private IntegerBlock totalPagesItem;
    [JsonProperty]
    private IntegerBlock cropItem;
    [JsonProperty]
    private IntegerBlock frameCountItem;
    [JsonProperty]
    private IntegerBlock antiAliasPolicyItem;
    [JsonProperty]
    private IntegerBlock typeItem;
    [JsonProperty]
    private ContainerRecord transformItem;
    [JsonProperty]
    private ContainerRecord nonAffineTransformItem;
    [JsonProperty]
    private UnitValue2 resolutionItem;
    [JsonProperty]
    private IntegerBlock compItem;

    [JsonProperty]
    private NumericAttribute widthItem;

    [JsonProperty]
    private NumericAttribute heightItem;

    [JsonProperty]
    private IntegerBlock frameStepNumeratorItem;

    [JsonProperty]
    private IntegerBlock frameStepDenominatorItem;

    [JsonProperty]
    private IntegerBlock durationNumeratorItem;

    [JsonProperty]
    private IntegerBlock durationDenominatorItem;

    /// <summary>
    /// Passes guid and hasFau to the base and fixes the class id and version 4; hasCompInfo decides
    /// whether InitializeDerived adds the comp items.
    /// </summary>
    internal PageFrameRecord(Guid guid, bool hasFau, bool hasCompInfo) : base(guid, hasFau)
    {
        this.SetWarpClassId(new ClassIdentifier(StringDecoder.DecodeString(312692139)));
        this.SetVersion(4);
        this.hasCompInfo = hasCompInfo;
        this.nonAffineTransformMatrix = new double[8];
    }

    /// <summary>
    /// Used by Json.NET; it assumes comp info is present and leaves the serialized fields to be
    /// filled in after construction.
    /// </summary>
    [JsonConstructor]
    internal PageFrameRecord()
    {
        this.SetWarpClassId(new ClassIdentifier(StringDecoder.DecodeString(312692139)));
        this.SetVersion(4);
        this.hasCompInfo = true;
        this.nonAffineTransformMatrix = new double[8];
    }

    /// <summary>
    /// Returns -1 when the record has no comp-info list, so callers can't tell that case from a
    /// stored -1.
    /// </summary>
    public int GetCompId()
    {
        if (this.compIdItem != null)
            return this.compIdItem.GetValue();
        return -1;
    }
    /// <summary>
    /// Writing -1 when the item is absent is accepted as a no-op; any other value throws, since
    /// there is no item to hold it.
    /// </summary>
    public void SetCompId(int value)
    {
        if (this.compIdItem != null)
            this.compIdItem.SetValue(value);
        else if (value != -1)
            throw new ResourceException2(StringDecoder.DecodeString(312888831));
    }

    public int GetOriginalCompId()
    {
        if (this.originalCompIdItem != null)
            return this.originalCompIdItem.GetValue();
        return -1;
    }
    /// <summary>
    /// Same rule as SetCompId: without the item only -1 is accepted.
    /// </summary>
    internal void SetOriginalCompId(int value)
    {
        if (this.originalCompIdItem != null)
            this.originalCompIdItem.SetValue(value);
        else if (value != -1)
            throw new ResourceException2(StringDecoder.DecodeString(312888765));
    }

    public override Guid GetDocumentId()
    { return base.GetDocumentId(); }
    /// <summary>
    /// Updates the base id first, then rewrites the text item with the suffix appended;
    /// uniqueIdItem must already exist, which holds only after InitializeDerived or a channel load.
    /// </summary>
    public override void SetDocumentId(Guid value)
    {
        base.SetDocumentId(value);
        this.uniqueIdItem.SetText(value.ToString() + StringDecoder.DecodeString(312671224));
    }
    public Guid Id()
    {
        return this.placedId;
    }
    /// <summary>
    /// Keeps the GUID and its text item in step; LoadPlacedId trims trailing '\0' characters from
    /// the text before parsing it back.
    /// </summary>
    public void SetId(Guid value)
    {
        this.placedId = value;
        this.placedIdItem.SetText(value.ToString() + StringDecoder.DecodeString(312671224));
    }

    /// <summary>
    /// Page index and count go straight to their items, so they need the items created by
    /// InitializeDerived or bound by a channel load.
    /// </summary>
    public override int GetPageIndex() { return this.pageNumberItem.GetValue(); }
    public override void SetPageIndex(int value) { this.pageNumberItem.SetValue(value); }

    public override int GetPageCount() { return this.totalPagesItem.GetValue(); }
    public override void SetPageCount(int value) { this.totalPagesItem.SetValue(value); }

    /// <summary>
    /// The row count is stored in and read from antiAliasPolicyItem, which InitializeDerived sets
    /// to 16.
    /// </summary>
    public override int GetRowCount() { return this.antiAliasPolicyItem.GetValue(); }
    public override void SetRowCount(int value) { this.antiAliasPolicyItem.SetValue(value); }

    /// <summary>
    /// The stored integer is cast straight to ItemType without a range check, so an unknown value
    /// comes back as an unnamed enum value.
    /// </summary>
    public override ItemType GetLayout() { return (ItemType)this.typeItem.GetValue(); }
    public override void SetLayout(ItemType value) { this.typeItem.SetValue((int)value); }

    public override double[] GetWeights()
    {
        return base.GetWeights();
    }
    /// <summary>
    /// ApplyDoubleArray runs first and throws when the length differs from the transform list, so
    /// on a mismatch the base weights stay unchanged.
    /// </summary>
    public override void SetWeights(double[] value)
    {
        ApplyDoubleArray(this.transformItem, value);
        base.SetWeights(value);
    }

    /// <summary>
    /// Returns the cached array itself; changing its elements does not reach nonAffineTransformItem
    /// until SetNonAffineTransformMatrix is called.
    /// </summary>
    public double[] GetNonAffineTransformMatrix() { return this.nonAffineTransformMatrix; }
    /// <summary>
    /// Writes the values into the item list first, which throws on a length mismatch (eight entries
    /// by default), then keeps a reference to the caller's array.
    /// </summary>
    public void SetNonAffineTransformMatrix(double[] value)
    {
        ApplyDoubleArray(this.nonAffineTransformItem, value);
        this.nonAffineTransformMatrix = value;
    }

    public override int GetFirstCode() { return 943868237; }

    /// <summary>
    /// Body size: 12 bytes for the 4-character tag and the two big-endian version ints, the class
    /// name, 4 bytes for the item count, the class id, then each non-null item's GetAlignment
    /// value, aligned to 4. For example, a 20-byte name, an 8-byte id and items totalling 101 give
    /// 12+20+4+8+101 = 145 before AlignTo4.
    /// </summary>
    public override int GetThirdCode()
    {
        int size = 12 + PsdIoHelpers.GetUnicodeStringSize(this.GetWarpClassName()) + 4 + this.GetWarpClassId().GetTotalLength();
        size = this.AddItemSizes(size);
        size = PaddingHelper.AlignTo4(size);
        return size;
    }

    public override int GetFourthCode() { return 10; }

    /// <summary>
    /// Returns the stored array itself, not a copy.
    /// </summary>
    public override KeyedStreamBlock[] GetChannels()
    {
        return this.items;
    }
    /// <summary>
    /// Null throws; otherwise the array is stored and LoadItems rebinds every field to the entries
    /// in it, replacing whatever item objects the fields held before.
    /// </summary>
    public override void SetChannels(KeyedStreamBlock[] value)
    {
        if (value == null)
            throw new ResourceException2(StringDecoder.DecodeString(312888691));
        this.items = value;

        this.LoadItems();
    }

    /// <summary>
    /// Unlike the comp accessors, a missing crop item throws on both read and write instead of
    /// returning or accepting -1.
    /// </summary>
    public int GetCrop()
    {
        if (this.cropItem == null)
            throw new ResourceException2(StringDecoder.DecodeString(312888620));
        return this.cropItem.GetValue();
    }
    public void SetCrop(int value)
    {
        if (this.cropItem == null)
            throw new ResourceException2(StringDecoder.DecodeString(312888620));
        this.cropItem.SetValue(value);
    }

    /// <summary>
    /// Frame count, resolution, size and the rational timing values follow one pattern: the item
    /// must exist, and values pass through without checks.
    /// </summary>
    public int GetFrameCount()
    {
        return this.frameCountItem.GetValue();
    }
    public void SetFrameCount(int value)
    {
        this.frameCountItem.SetValue(value);
    }

    public double GetResolution()
    {
        return this.resolutionItem.GetValue();
    }
    public void SetResolution(double value)
    {
        this.resolutionItem.SetValue(value);
    }

    /// <summary>
    /// Resolution value and unit share one item; InitializeDerived sets 72 with unit Density.
    /// </summary>
    public MeasureUnit GetResolutionUnit()
    {
        return this.resolutionItem.GetUnitType();
    }
    public void SetResolutionUnit(MeasureUnit value)
    {
        this.resolutionItem.SetUnitType(value);
    }

    /// <summary>
    /// Returns -1 when no comp item was created or loaded.
    /// </summary>
    public int GetComp()
    {
        if (this.compItem == null)
            return -1;
        return this.compItem.GetValue();
    }
    public void SetComp(int value)
    {
        if (this.compItem != null)
            this.compItem.SetValue(value);
        else if (value != -1)
            throw new ResourceException2(StringDecoder.DecodeString(312888555));
    }

    public double GetWidth()
    {
        return this.widthItem.GetValue();
    }
    public void SetWidth(double value)
    {
        this.widthItem.SetValue(value);
    }

    public double GetHeight()
    {
        return this.heightItem.GetValue();
    }
    public void SetHeight(double value)
    {
        this.heightItem.SetValue(value);
    }

    public int GetFrameStepNumerator()
    {
        return this.frameStepNumeratorItem.GetValue();
    }
    public void SetFrameStepNumerator(int value)
    {
        this.frameStepNumeratorItem.SetValue(value);
    }

    public int GetFrameStepDenominator()
    {
        return this.frameStepDenominatorItem.GetValue();
    }
    public void SetFrameStepDenominator(int value)
    {
        this.frameStepDenominatorItem.SetValue(value);
    }

    public int GetDurationNumerator()
    {
        return this.durationNumeratorItem.GetValue();
    }
    public void SetDurationNumerator(int value)
    {
        this.durationNumeratorItem.SetValue(value);
    }

    public int GetDurationDenominator()
    {
        return this.durationDenominatorItem.GetValue();
    }
    public void SetDurationDenominator(int value)
    {
        this.durationDenominatorItem.SetValue(value);
    }

    internal override KeyedStreamBlock[] GetWarpItemList() { return this.warpItem.GetStructures(); }

    /// <summary>
    /// Replaces the structures inside warpItem and then updates the base copy, keeping both lists
    /// the same; warpItem must exist first.
    /// </summary>
    internal override void SetWarpItemList(KeyedStreamBlock[] value)
    {
        this.warpItem.SetStructures(value);
        base.SetWarpItemList(value);
    }

    /// <summary>
    /// Writes the default header, then the body measured from start: a 4-character fixed tag, the
    /// format and descriptor versions as big-endian ints, the class name, the class id, the count
    /// of non-null channels and each such channel via its Load call. Null entries are skipped in
    /// both the count and the output, matching GetThirdCode. With no channel array, four zero bytes
    /// stand for a count of zero. PadStream then pads relative to start.
    /// </summary>
    public override void WriteBody(StreamContainer stream, int dataLength)
    {
        this.WriteDefaultHeader(stream);
        long start = stream.Position;
        PsdIoHelpers.WriteFixedString(stream, StringDecoder.DecodeString(312888491), 4);
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(this.GetFormatVersion()));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(this.GetWarpDescriptorVersion()));
        PsdIoHelpers.WriteSwappedUnicodeString(stream, this.GetWarpClassName());
        this.GetWarpClassId().WriteTo(stream);

        if (this.GetChannels() != null)
        {
            stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(System.Linq.Enumerable.Count(this.GetChannels(), item => item != null)));
            foreach (KeyedStreamBlock item in this.GetChannels())
                if (item != null)
                    item.Load(stream);
        }
        else
        {
            stream.Write(new byte[4]);
        }

        PaddingHelper.PadStream(stream, start);
    }

    /// <summary>
    /// Reads each entry of the list as a NumericAttribute in order; an entry of another type throws
    /// InvalidCastException, and an empty list yields an empty array.
    /// </summary>
    static internal double[] ToDoubleArray(ContainerRecord list)
    {
        if (list == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312888510));

        double[] res = new double[list.GetTypeCount()];

        for (int i = 0; i < list.GetTypeCount(); i++)
        {
            NumericAttribute item = (NumericAttribute)list.Types[i];
            res[i] = item.GetValue();
        }
        return res;
    }
    /// <summary>
    /// Checks both arguments and the lengths before writing anything, so a failed check leaves
    /// every entry unchanged; entries must be NumericAttribute.
    /// </summary>
    static internal void ApplyDoubleArray(ContainerRecord list, double[] values)
    {
        if (list == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312888501));
        if (values == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312888392));
        if (list.GetTypeCount() != values.Length)
            throw new ResourceException2(StringDecoder.DecodeString(312888415));

        for (int i = 0; i < list.GetTypeCount(); i++)
        {
            NumericAttribute item = (NumericAttribute)list.Types[i];
            item.SetValue(values[i]);
        }
    }

    /// <summary>
    /// Builds the default items in a fixed order, which is also the order WriteBody writes them: 15
    /// items, plus the comp item and comp-info list when hasCompInfo is true, hence the capacity of
    /// 17.
    /// </summary>
    internal override void InitializeDerived()
    {
        List<KeyedStreamBlock> Types = new List<KeyedStreamBlock>(17);

        this.uniqueIdItem = new StringValueItem(new ClassIdentifier(StringDecoder.DecodeString(312975041)));
        // The id text is set here without the suffix that SetDocumentId appends.
        this.uniqueIdItem.SetText(this.GetDocumentId().ToString());
        Types.Add(this.uniqueIdItem);

        this.placedIdItem = new StringValueItem(new ClassIdentifier(StringDecoder.DecodeString(312888355)));
        this.placedIdItem.SetText(this.placedId.ToString());
        Types.Add(this.placedIdItem);

        this.pageNumberItem = new IntegerBlock(new ClassIdentifier(StringDecoder.DecodeString(312888372)));
        this.pageNumberItem.SetValue(1);
        Types.Add(this.pageNumberItem);

        this.totalPagesItem = new IntegerBlock(new ClassIdentifier(StringDecoder.DecodeString(312889291)));
        this.totalPagesItem.SetValue(1);
        Types.Add(this.totalPagesItem);

        this.cropItem = new IntegerBlock(new ClassIdentifier(StringDecoder.DecodeString(312888789)));
        this.cropItem.SetValue(1);
        Types.Add(this.cropItem);

        // The Create helpers assign their item fields as well as returning the list they add.
        Types.Add(this.CreateFrameStepList());

        Types.Add(this.CreateDurationList());

        this.frameCountItem = new IntegerBlock(new ClassIdentifier(StringDecoder.DecodeString(312889304)));
        this.frameCountItem.SetValue(1);
        Types.Add(this.frameCountItem);

        this.antiAliasPolicyItem = new IntegerBlock(new ClassIdentifier(StringDecoder.DecodeString(312970947)));
        this.antiAliasPolicyItem.SetValue(16);
        Types.Add(this.antiAliasPolicyItem);

        this.typeItem = new IntegerBlock(new ClassIdentifier(StringDecoder.DecodeString(312975281)));
        this.typeItem.SetValue(0);
        Types.Add(this.typeItem);

        // CreateTransformList sizes its list from the base weights as they stand now, so later
        // SetWeights calls must supply the same length.
        Types.Add(this.CreateTransformList());

        Types.Add(this.CreateNonAffineTransformList());

        Types.Add(this.CreateWarpList());

        Types.Add(this.CreateSizeList());

        this.resolutionItem = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312889321)));
        this.resolutionItem.SetValue(72d);
        this.resolutionItem.SetUnitType(MeasureUnit.Density);
        Types.Add(this.resolutionItem);

        // Without comp info the three comp fields are cleared, so GetComp, GetCompId and
        // GetOriginalCompId return -1 and their setters accept only -1.
        if (this.hasCompInfo)
        {
            this.compItem = new IntegerBlock(new ClassIdentifier(StringDecoder.DecodeString(312888808)));
            this.compItem.SetValue(-1);
            Types.Add(this.compItem);

            Types.Add(this.CreateCompInfoList());
        }
        else
        {
            this.compItem = null;
            this.compIdItem = null;
            this.originalCompIdItem = null;
        }

        // SetChannels reruns LoadItems over this array, which rebinds the fields to the objects
        // created above and sets hasCompInfo from the keys actually present.
        this.SetChannels(Types.ToArray());
    }

    /// <summary>
    /// Applies a rectangle to the geometry: base bounds, width and height, then the array
    /// Quadrilateral builds from it as weights and as the non-affine matrix. Both arrays go through
    /// ApplyDoubleArray, so a length that differs from the transform or non-affine list throws
    /// after bounds and size have already changed.
    /// </summary>
    internal void SetBounds2(Rectangle rect)
    {
        this.SetBounds(rect);
        this.SetWidth(rect.Width);
        this.SetHeight(rect.Height);
        this.SetWeights(new Quadrilateral(rect).ToDoubleArray());
        // Reads the weights back through GetWeights, so the non-affine matrix gets whatever the
        // base now holds.
        this.SetNonAffineTransformMatrix(this.GetWeights());
    }

    /// <summary>
    /// Adds each non-null channel's GetAlignment result to size; a null channel array adds nothing.
    /// </summary>
    private int AddItemSizes(int size)
    {
        if (this.GetChannels() != null)
            foreach (KeyedStreamBlock item in this.GetChannels())
                if (item != null)
                    size += item.GetAlignment();
        return size;
    }

    /// <summary>
    /// Creates numerator 0 and denominator 600 under the duration key; the frame-step list uses the
    /// same two child keys, so only the parent key tells the two lists apart on load.
    /// </summary>
    private ClassDefinition CreateDurationList()
    {
        this.durationNumeratorItem = new IntegerBlock(new ClassIdentifier(StringDecoder.DecodeString(312889340)));
        this.durationNumeratorItem.SetValue(0);
        this.durationDenominatorItem = new IntegerBlock(new ClassIdentifier(StringDecoder.DecodeString(312889228)));
        this.durationDenominatorItem.SetValue(600);

        ClassDefinition durationDividendList = new ClassDefinition(new ClassIdentifier(StringDecoder.DecodeString(312889242)), new ClassIdentifier(StringDecoder.DecodeString(312692139)), StringDecoder.DecodeString(312671224), new KeyedStreamBlock[] { this.durationNumeratorItem, this.durationDenominatorItem });
        return durationDividendList;
    }

    /// <summary>
    /// Same layout and defaults as the duration list, 0 over 600.
    /// </summary>
    private ClassDefinition CreateFrameStepList()
    {
        this.frameStepNumeratorItem = new IntegerBlock(new ClassIdentifier(StringDecoder.DecodeString(312889340)));
        this.frameStepNumeratorItem.SetValue(0);
        this.frameStepDenominatorItem = new IntegerBlock(new ClassIdentifier(StringDecoder.DecodeString(312889228)));
        this.frameStepDenominatorItem.SetValue(600);

        ClassDefinition frameStepDividendList = new ClassDefinition(new ClassIdentifier(StringDecoder.DecodeString(312889261)), new ClassIdentifier(StringDecoder.DecodeString(312692139)), StringDecoder.DecodeString(312671224), new KeyedStreamBlock[] { this.frameStepNumeratorItem, this.frameStepDenominatorItem });
        return frameStepDividendList;
    }

    /// <summary>
    /// Width and height start at 0 until SetWidth, SetHeight or SetBounds2 changes them.
    /// </summary>
    private ClassDefinition CreateSizeList()
    {
        this.widthItem = new NumericAttribute(new ClassIdentifier(StringDecoder.DecodeString(312889277)));
        this.widthItem.SetValue(0d);
        this.heightItem = new NumericAttribute(new ClassIdentifier(StringDecoder.DecodeString(312889264)));
        this.heightItem.SetValue(0d);

        ClassDefinition sizeList = new ClassDefinition(new ClassIdentifier(StringDecoder.DecodeString(312981480)), new ClassIdentifier(StringDecoder.DecodeString(312980140)), StringDecoder.DecodeString(312671224), new KeyedStreamBlock[] { this.widthItem, this.heightItem });
        return sizeList;
    }

    /// <summary>
    /// Component info definition
    /// </summary>
    /// <returns>Component info object</returns>
    private ClassDefinition CreateCompInfoList()
    {
        // Both ids start at -1, the same value the getters return when the list is absent.
        this.compIdItem = new IntegerBlock(new ClassIdentifier(StringDecoder.DecodeString(312885781)));
        this.compIdItem.SetValue(-1);
        this.originalCompIdItem = new IntegerBlock(new ClassIdentifier(StringDecoder.DecodeString(312885798)));
        this.originalCompIdItem.SetValue(-1);

        ClassDefinition compIdItemJoint = new ClassDefinition(new ClassIdentifier(StringDecoder.DecodeString(312982103)), new ClassIdentifier(StringDecoder.DecodeString(312692139)), StringDecoder.DecodeString(312671224), new KeyedStreamBlock[] { this.compIdItem, this.originalCompIdItem });

        return compIdItemJoint;
    }

    private ContainerRecord CreateTransformList()
    {
        int count = this.GetWeights().Length;
        KeyedStreamBlock[] items = new KeyedStreamBlock[count];
        for (int i = 0; i < count; i++)
        {
            NumericAttribute item = new NumericAttribute(new ClassIdentifier(i.ToString()));
            item.SetValue(this.GetWeights()[i]);
            items[i] = item;
        }
        this.transformItem = new ContainerRecord(new ClassIdentifier(StringDecoder.DecodeString(312513673)));
        this.transformItem.Types = items;

        return this.transformItem;
    }

    /// <summary>
    /// Same scheme as the transform list, sized from the cached matrix (eight entries unless
    /// replaced).
    /// </summary>
    private ContainerRecord CreateNonAffineTransformList()
    {
        int count = this.nonAffineTransformMatrix.Length;

        KeyedStreamBlock[] items = new KeyedStreamBlock[count];
        for (int i = 0; i < count; i++)
        {
            NumericAttribute item = new NumericAttribute(new ClassIdentifier(i.ToString()));
            item.SetValue(this.nonAffineTransformMatrix[i]);
            items[i] = item;
        }

        this.nonAffineTransformItem = new ContainerRecord(new ClassIdentifier(StringDecoder.DecodeString(312889159)));
        this.nonAffineTransformItem.Types = items;

        return this.nonAffineTransformItem;
    }

    /// <summary>
    /// Builds the warp entries, wraps them in a class definition whose key and class id are the
    /// same, and stores them in the base directly, since the override would also write them into
    /// warpItem, which already holds them.
    /// </summary>
    private ClassDefinition CreateWarpList()
    {
        KeyedStreamBlock[] warpItems = this.BuildWarpItems();

        this.warpItem = new ClassDefinition(new ClassIdentifier(StringDecoder.DecodeString(312887684), false),
            new ClassIdentifier(StringDecoder.DecodeString(312887684), false), StringDecoder.DecodeString(312671224), warpItems);
        base.SetWarpItemList(warpItems);

        return this.warpItem;
    }

    /// <summary>
    /// Rebinds the fields from the current channel array. InitializeProperties runs first, then the
    /// comp fields and flag are cleared, so an array without those keys leaves them absent instead
    /// of pointing at old items. The transform loader also pushes its values into the base weights
    /// through SetWeights, while the non-affine loader only refreshes the cached matrix.
    /// </summary>
    private void LoadItems()
    {
        this.InitializeProperties();

        this.hasCompInfo = false;
        this.compItem = null;
        this.compIdItem = null;
        this.originalCompIdItem = null;

        // Each key routes its item to a loader, and the three RequiredItemNames are passed along
        // with the map.
        this.LoadProperties(StringDecoder.DecodeString(312671224), this.GetChannels(), new Dictionary<string, Action<KeyedStreamBlock>>
        {
            { StringDecoder.DecodeString(312975041), this.LoadUniqueId },
            { StringDecoder.DecodeString(312888355), this.LoadPlacedId },
            { StringDecoder.DecodeString(312888372), this.LoadPageNumber },
            { StringDecoder.DecodeString(312889291), this.LoadTotalPages },
            { StringDecoder.DecodeString(312888789), this.LoadCrop },
            { StringDecoder.DecodeString(312889261), this.LoadFrameStep },
            { StringDecoder.DecodeString(312889242), this.LoadDuration },
            { StringDecoder.DecodeString(312889304), this.LoadFrameCount },
            { StringDecoder.DecodeString(312970947), this.LoadAntiAliasPolicy },
            { StringDecoder.DecodeString(312975281), a => { this.typeItem = (IntegerBlock)a; } },
            { StringDecoder.DecodeString(312513673), a => { this.transformItem = (ContainerRecord)a; this.SetWeights(ToDoubleArray(this.transformItem)); } },
            { StringDecoder.DecodeString(312889159), a => { this.nonAffineTransformItem = (ContainerRecord)a; this.nonAffineTransformMatrix = ToDoubleArray(this.nonAffineTransformItem); } },
            { StringDecoder.DecodeString(312887684), this.LoadWarp },
            { StringDecoder.DecodeString(312981480), this.LoadSize },
            { StringDecoder.DecodeString(312889321), this.LoadResolution },
            { StringDecoder.DecodeString(312888808), this.LoadComp },
            { StringDecoder.DecodeString(312982103), this.LoadCompInfo }
        }, RequiredItemNames);
    }

    /// <summary>
    /// Seeing this list sets hasCompInfo and binds the two id items; LoadComp sets the flag too, so
    /// either key alone marks comp info as present.
    /// </summary>
    private void LoadCompInfo(KeyedStreamBlock item)
    {
        ClassDefinition _item = (ClassDefinition)item;
        this.hasCompInfo = true;
        this.LoadProperties(StringDecoder.DecodeString(312982103), _item.GetStructures(), new Dictionary<string, Action<KeyedStreamBlock>>
        {
            { StringDecoder.DecodeString(312885781), this.LoadCompId },
            { StringDecoder.DecodeString(312885798), this.LoadOriginalCompId }
        });
    }

    private void LoadSize(KeyedStreamBlock item)
    {
        ClassDefinition cItem = (ClassDefinition)item;
        this.LoadProperties(StringDecoder.DecodeString(312981480), cItem.GetStructures(), new Dictionary<string, Action<KeyedStreamBlock>>
        {
            { StringDecoder.DecodeString(312889277), a => { this.widthItem = (NumericAttribute)a; } },
            { StringDecoder.DecodeString(312889264), this.LoadHeight }
        });
    }

    /// <summary>
    /// Keeps the nested definition as warpItem before RegisterPropertyLoaders runs.
    /// </summary>
    private void LoadWarp(KeyedStreamBlock item)
    {
        this.warpItem = (ClassDefinition)item;
        this.RegisterPropertyLoaders();
    }

    /// <summary>
    /// The numerator is bound inline and the denominator through a method; both only store the cast
    /// item.
    /// </summary>
    private void LoadDuration(KeyedStreamBlock item)
    {
        ClassDefinition _item = (ClassDefinition)item;
        this.LoadProperties(StringDecoder.DecodeString(312889242), _item.GetStructures(), new Dictionary<string, Action<KeyedStreamBlock>>
        {
            { StringDecoder.DecodeString(312889340), a => { this.durationNumeratorItem = (IntegerBlock)a; } },
            { StringDecoder.DecodeString(312889228), this.LoadDurationDenominator }
        });
    }

    private void LoadFrameStep(KeyedStreamBlock item)
    {
        ClassDefinition _item = (ClassDefinition)item;
        this.LoadProperties(StringDecoder.DecodeString(312889261), _item.GetStructures(), new Dictionary<string, Action<KeyedStreamBlock>>
        {
            { StringDecoder.DecodeString(312889340), this.LoadFrameStepNumerator },
            { StringDecoder.DecodeString(312889228), this.LoadFrameStepDenominator }
        });
    }

    /// <summary>
    /// Trailing '\0' characters are trimmed before parsing; text that is not a GUID makes the Guid
    /// constructor throw FormatException.
    /// </summary>
    private void LoadPlacedId(KeyedStreamBlock item)
    {
        this.placedIdItem = (StringValueItem)item;
        this.placedId = new Guid(this.placedIdItem.GetText().TrimEnd('\0'));
    }

    /// <summary>
    /// Sets the id on the base directly rather than through SetDocumentId, so the item's text stays
    /// as read.
    /// </summary>
    private void LoadUniqueId(KeyedStreamBlock item)
    {
        this.uniqueIdItem = (StringValueItem)item;
        base.SetDocumentId(new Guid(this.uniqueIdItem.GetText().TrimEnd('\0')));
    }

    /// <summary>
    /// These single-item loaders only store the item cast to its expected type; an item of another
    /// type under that key throws InvalidCastException.
    /// </summary>
    private void LoadPageNumber(KeyedStreamBlock item)
    {
        this.pageNumberItem = (IntegerBlock)item;
    }

    private void LoadTotalPages(KeyedStreamBlock item)
    {
        this.totalPagesItem = (IntegerBlock)item;
    }

    private void LoadCrop(KeyedStreamBlock item)
    {
        this.cropItem = (IntegerBlock)item;
    }

    private void LoadFrameCount(KeyedStreamBlock item)
    {
        this.frameCountItem = (IntegerBlock)item;
    }

    private void LoadAntiAliasPolicy(KeyedStreamBlock item)
    {
        this.antiAliasPolicyItem = (IntegerBlock)item;
    }

    private void LoadResolution(KeyedStreamBlock item)
    {
        this.resolutionItem = (UnitValue2)item;
    }

    /// <summary>
    /// The comp item alone is enough to mark comp info as present.
    /// </summary>
    private void LoadComp(KeyedStreamBlock item)
    {
        this.compItem = (IntegerBlock)item;
        this.hasCompInfo = true;
    }

    private void LoadCompId(KeyedStreamBlock item)
    {
        this.compIdItem = (IntegerBlock)item;
    }

    private void LoadOriginalCompId(KeyedStreamBlock item)
    {
        this.originalCompIdItem = (IntegerBlock)item;
    }

    private void LoadHeight(KeyedStreamBlock item)
    {
        this.heightItem = (NumericAttribute)item;
    }

    private void LoadDurationDenominator(KeyedStreamBlock item)
    {
        this.durationDenominatorItem = (IntegerBlock)item;
    }

    private void LoadFrameStepNumerator(KeyedStreamBlock item)
    {
        this.frameStepNumeratorItem = (IntegerBlock)item;
    }

    private void LoadFrameStepDenominator(KeyedStreamBlock item)
    {
        this.frameStepDenominatorItem = (IntegerBlock)item;
    }
    #endregion
}
