/*
 * Maps a layer resource between a binary descriptor tree and a flat array of LayerRecord2 values.
 * SetChildren parses the container item into layer records. Each record's source descriptor is
 * remembered by id in m_RecordsById. Before sizing or writing, UpdateContainer rebuilds the
 * container's records from m_LayerRecords. It reuses a remembered descriptor for each id and
 * rewrites only records marked modified, creating new descriptors for unseen ids. The generic
 * ProcessDictionaryItem dispatcher drives both directions: it runs one handler per child key and
 * fails when a handled key is absent.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

/// <summary>
/// Layer resource holding a list of descriptor-based layer records.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal sealed class LayerInfoBlock : ImageHeaderBase
{
    /// <summary>
    /// Class identifier of the record descriptors.
    /// </summary>
    [Serialized]
    private PrefixedValue m_ClassId;

    /// <summary>
    /// Written as a Unicode string after the class id, and reused as the name of every descriptor
    /// that CreateRecord builds.
    /// </summary>
    [Serialized]
    private string m_BlockName;

    /// <summary>
    /// Top-level items written by ReadFields; once a container has been built or parsed, it is one
    /// of these items.
    /// </summary>
    [Serialized]
    private WmfObjectBase[] m_Children;

    /// <summary>
    /// Null until SetChildren parses items or SetLayerRecords supplies records; while null,
    /// UpdateContainer does nothing and GetLayerRecords throws.
    /// </summary>
    [Serialized]
    private LayerRecord2[] m_LayerRecords;

    /// <summary>
    /// The children entry whose own children are one descriptor per layer record; null until parsed
    /// or first built.
    /// </summary>
    [Serialized]
    private ChildContainerRecord m_Container;

    private int m_Version;

    /// <summary>
    /// Maps each layer record id to the descriptor that holds it, so unmodified records are written
    /// back with their descriptors unchanged; BuildRecords replaces it with only the ids still
    /// present.
    /// </summary>
    [Serialized]
    private Dictionary<Guid, NamedGroupRecord> m_RecordsById = new Dictionary<Guid, NamedGroupRecord>();

    /// <summary>
    /// Same four keys, in the same order, as the handlers in ReadCorners and WriteCorners;
    /// CreateCornersRecord uses this order for its point groups.
    /// </summary>
    private static readonly string[] CornerDescriptorKeys = { StringTable.GetString(1522729126), StringTable.GetString(1522729119), StringTable.GetString(1522729844), StringTable.GetString(1522729837) };
    /// <summary>
    /// The two coordinate keys handled by WritePoint; CreatePointRecord builds one double item per
    /// key in this order.
    /// </summary>
    private static readonly string[] PositionDescriptorKeys = { StringTable.GetString(1522714677), StringTable.GetString(1522722038) };

    #region Constructors

    /// <summary>
    /// Initializes the block with the default class identity.
    /// </summary>
    [DefaultConstructor]
    public LayerInfoBlock()
    {
        // Sets the default name and class id, which CreateRecord later copies into every new layer
        // descriptor.
        this.SetClassIdentity(StringTable.GetString(1523033245), new PrefixedValue(StringTable.GetString(1522930163)));
    }

    #endregion

    #region ImageHeaderBase Members

    /// <summary>
    /// Gets the signature ('8BIM').
    /// </summary>
    public override int GetSignature() => 0x3842494D;

    /// <summary>
    /// Gets the resource key ('vogk').
    /// </summary>
    public override int GetVersion() => 0x766F676B;

    public override int GetReserved() => 6;

    /// <summary>
    /// Gets or sets the version.
    /// </summary>
    [Serialized]
    public int Version
    {
        get
        {
            return this.m_Version;
        }
        set
        {
            this.m_Version = value;
        }
    }

    /// <summary>
    /// Gets length of data field.
    /// </summary>
    public override int GetFlags()
    {
        this.UpdateContainer();
        // Counts the version and the fixed value 16 that ReadFields writes right after the
        // signature.
        int len = 8; // two 4-byte integers
        // Counts the name as a 4-byte length plus two bytes per character; a three-character name
        // adds 4 + 6 = 10 bytes.
        len += 4 + (this.m_BlockName.Length * 2);
        len += this.m_ClassId.GetSize();
        len += 4; // item count
        // Adds the minimum payload size of each non-null child; UpdateContainer must already have
        // run so the container's current records are counted.
        len = this.SizeOf(len);
        // The length is rounded up to the same alignment that ReadFields pads to, so the declared
        // size matches the bytes written.
        len = Alignment.AlignUp(len);
        return len;
    }

    /// <summary>
    /// Saves resource to stream.
    /// </summary>
    /// <param name="stream">Stream to save to.</param>
    /// <param name="paddingLength">Length of padding.</param>
    public override void ReadFields(StreamContainer stream, int paddingLength)
    {
        // ensure the updated records are serialized to the descriptor items
        this.UpdateContainer();

        // The start position is taken after the signature, so padding is measured from the version
        // field onward.
        this.WriteSignature(stream);
        long startPosition = stream.Position;
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.Version));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(16));
        PsdStrings.WriteUnicodeString(stream, this.m_BlockName);
        this.m_ClassId.WriteTo(stream);
        // Only non-null children are counted, matching the loop below that skips nulls, so the
        // stored count equals the number of items written.
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(System.Linq.Enumerable.Count(this.GetChildren(), item => item != null)));
        foreach (WmfObjectBase item in this.GetChildren())
        {
            if (item != null)
            {
                item.WriteRecord(stream);
            }
        }

        // Pads the bytes written since startPosition to the alignment that GetFlags assumes.
        Alignment.PadToAlignment(stream, startPosition);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Throws instead of returning null, so callers must first call SetChildren or SetLayerRecords.
    /// </summary>
    public LayerRecord2[] GetLayerRecords()
    {
        if (this.m_LayerRecords == null)
        {
            throw new NotSupportedException(StringTable.GetString(1522729818));
        }

        return this.m_LayerRecords;
    }

    /// <summary>
    /// Rebuilds the container right away, so the children array holds descriptors for the new
    /// records before any size or write call.
    /// </summary>
    public void SetLayerRecords(LayerRecord2[] layerRecords)
    {
        if (layerRecords == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522729888));
        }

        this.m_LayerRecords = layerRecords;
        this.UpdateContainer();
    }

    internal WmfObjectBase[] GetChildren()
    {
        return this.m_Children;
    }

    /// <summary>
    /// Storing the array and parsing it together keeps m_Container, m_RecordsById and
    /// m_LayerRecords consistent with the items that will be written.
    /// </summary>
    internal void SetChildren(WmfObjectBase[] children)
    {
        this.m_Children = children;
        this.ReadItems(children);
    }

    /// <summary>
    /// Sets the identity without touching the existing children; only descriptors created later
    /// pick up the new name and class id.
    /// </summary>
    internal void SetClassIdentity(string blockName, PrefixedValue classId)
    {
        this.m_BlockName = blockName;
        this.m_ClassId = classId;
    }

    /// <summary>
    /// Builds a layer record from its descriptor.
    /// </summary>
    private static LayerRecord2 ReadLayerRecord(NamedGroupRecord record)
    {
        LayerRecord2 layerRecord = new LayerRecord2();
        foreach (WmfObjectBase item in record.GetChildren())
        {
            // Each child is dispatched on its key text; a key that matches but has the wrong item
            // type throws InvalidCastException from the cast in its branch.
            string key = item.GetHandler().GetText();
            if (key == StringTable.GetString(1522911993))
            {
                layerRecord.SetFlag(((FillStyleRecord)item).GetFlag());
            }
            else if (key == StringTable.GetString(1522911955))
            {
                layerRecord.SetFirstInteger(((HeaderRecord2)item).GetHeaderFlags());
            }
            else if (key == StringTable.GetString(1522911950))
            {
                layerRecord.SetSecondInteger(((HeaderRecord2)item).GetHeaderFlags());
            }
            else if (key == StringTable.GetString(1522911930))
            {
                layerRecord.SetDoubleValue(((EmfPlusDoubleRecord)item).GetWeight());
            }
            else if (key == StringTable.GetString(1522911900))
            {
                layerRecord.SetBounds(ReadBounds((NamedGroupRecord)item));
            }
            else if (key == StringTable.GetString(1522910583))
            {
                layerRecord.SetFillSettings(ReadFillSettings((NamedGroupRecord)item));
            }
            else if (key == StringTable.GetString(1522910531))
            {
                layerRecord.SetTransform(ReadTransform((NamedGroupRecord)item));
            }
            else if (key == StringTable.GetString(1522910569))
            {
                layerRecord.SetCorners(ReadCorners((NamedGroupRecord)item));
            }
            else
            {
                // Unknown items are not converted; the flag lets WriteLayerRecord keep them when
                // the record is written back instead of throwing.
                layerRecord.SetHasUnknownEntries(true);
            }
        }

        // Cleared after all setters, so a record freshly read counts as unmodified and
        // BuildRecords reuses its descriptor without rewriting it.
        layerRecord.SetIsModified(false);
        return layerRecord;
    }

    private static RectangleBounds ReadBounds(NamedGroupRecord record)
    {
        RectangleBounds bounds = new RectangleBounds();
        // All five keys must be present or ProcessDictionaryItem throws; each edge must be in
        // pixels because ReadPixels rejects other units.
        ProcessDictionaryItem(record.GetHandler().GetText(), record.GetChildren(), new Dictionary<string, Action<WmfObjectBase>> {
            { StringTable.GetString(1522729564), d => bounds.SetOrder(((HeaderRecord2)d).GetHeaderFlags()) },
            { StringTable.GetString(1522715011), d => bounds.SetTop(ReadPixels(d)) },
            { StringTable.GetString(1522715038), d => bounds.SetLeft(ReadPixels(d)) },
            { StringTable.GetString(1522714745), d => bounds.SetBottom(ReadPixels(d)) },
            { StringTable.GetString(1522714740), d => bounds.SetRight(ReadPixels(d)) }
        });
        return bounds;
    }

    private static FillSettings ReadFillSettings(NamedGroupRecord record)
    {
        FillSettings settings = new FillSettings();
        // Requires the kind plus all four edges; same pixel-only rule as ReadBounds, but under
        // this group's own keys.
        ProcessDictionaryItem(record.GetHandler().GetText(), record.GetChildren(), new Dictionary<string, Action<WmfObjectBase>> {
            { StringTable.GetString(1522729564), d => settings.SetKind(((HeaderRecord2)d).GetHeaderFlags()) },
            { StringTable.GetString(1522729521), d => settings.SetLeft(ReadPixels(d)) },
            { StringTable.GetString(1522729511), d => settings.SetTop(ReadPixels(d)) },
            { StringTable.GetString(1522729492), d => settings.SetRight(ReadPixels(d)) },
            { StringTable.GetString(1522729478), d => settings.SetBottom(ReadPixels(d)) }
        });
        return settings;
    }

    private static double[] ReadCorners(NamedGroupRecord record)
    {
        // Eight slots hold four x,y pairs: slots 0 and 1 for the first key, 2 and 3 for the
        // second, and so on; all four points are required.
        double[] corners = new double[8];
        ProcessDictionaryItem(record.GetHandler().GetText(), record.GetChildren(), new Dictionary<string, Action<WmfObjectBase>> {
            { StringTable.GetString(1522729126), d => ReadPair(d, ref corners[0], ref corners[1]) },
            { StringTable.GetString(1522729119), d => ReadPair(d, ref corners[2], ref corners[3]) },
            { StringTable.GetString(1522729844), d => ReadPair(d, ref corners[4], ref corners[5]) },
            { StringTable.GetString(1522729837), d => ReadPair(d, ref corners[6], ref corners[7]) }
        });
        return corners;
    }

    private static AffineMatrix ReadTransform(NamedGroupRecord record)
    {
        AffineMatrix transform = new AffineMatrix();
        // Each of the six matrix elements must be present as a double item or
        // ProcessDictionaryItem throws.
        ProcessDictionaryItem(record.GetHandler().GetText(), record.GetChildren(), new Dictionary<string, Action<WmfObjectBase>> {
            { StringTable.GetString(1522910440), d => transform.SetM11(ReadDouble(d)) },
            { StringTable.GetString(1522910419), d => transform.SetM12(ReadDouble(d)) },
            { StringTable.GetString(1522910426), d => transform.SetM21(ReadDouble(d)) },
            { StringTable.GetString(1522910413), d => transform.SetM22(ReadDouble(d)) },
            { StringTable.GetString(1522910388), d => transform.SetDx(ReadDouble(d)) },
            { StringTable.GetString(1522910399), d => transform.SetDy(ReadDouble(d)) }
        });
        return transform;
    }

    private static double ReadDouble(WmfObjectBase item)
    {
        EmfPlusDoubleRecord value = item as EmfPlusDoubleRecord;
        // The null check comes before the type check so a missing item and a wrongly typed one
        // report different errors.
        if (item == null)
        {
            throw new PsdFormatException2(StringTable.GetString(1522729713));
        }

        if (value == null)
        {
            throw new PsdFormatException2(item.GetHandler().GetText() + StringTable.GetString(1522729640));
        }

        return value.GetWeight();
    }

    /// <summary>
    /// Fills both outputs only when the item is a group of exactly two children, read in order as
    /// first then second through ReadDouble.
    /// </summary>
    private static void ReadPair(WmfObjectBase item, ref double first, ref double second)
    {
        NamedGroupRecord group = item as NamedGroupRecord;
        if (item == null)
        {
            throw new PsdFormatException2(StringTable.GetString(1522744690));
        }

        if (group == null)
        {
            throw new PsdFormatException2(item.GetHandler().GetText() + StringTable.GetString(1522744619));
        }

        // Rejects a point group with a missing child list or with any count other than two, before
        // indexing into it.
        if (group.GetChildren() == null || group.GetChildren().Length != 2)
        {
            throw new PsdFormatException2(item.GetHandler().GetText() + StringTable.GetString(1522744788));
        }

        WmfObjectBase firstItem = group.GetChildren()[0];
        WmfObjectBase secondItem = group.GetChildren()[1];
        first = ReadDouble(firstItem);
        second = ReadDouble(secondItem);
    }

    private static double ReadPixels(WmfObjectBase item)
    {
        // A non-NumberProperty item throws InvalidCastException here; ProcessDictionaryItem wraps
        // it with the key and group name.
        NumberProperty number = (NumberProperty)item;
        // Only pixel values are accepted; for example, a value stored in another unit stops the
        // read with NotSupportedException naming that unit.
        if (number.GetUnit() != LengthUnit.Pixels)
        {
            throw new NotSupportedException(number.GetUnit().ToString() + StringTable.GetString(1522744730));
        }

        return number.GetValue();
    }

    /// <summary>
    /// Writes the values of a layer record into its descriptor, keeping existing items.
    /// </summary>
    private static void WriteLayerRecord(NamedGroupRecord record, LayerRecord2 layerRecord)
    {
        // Indexing existing children by key lets known items be updated in place, so their other
        // settings survive. Two children with the same key make Add throw.
        Dictionary<string, WmfObjectBase> existing = new Dictionary<string, WmfObjectBase>(LayerRecord2.KeyNames.Length);
        foreach (WmfObjectBase item in record.GetChildren())
        {
            existing.Add(item.GetHandler().GetText(), item);
        }

        List<WmfObjectBase> items = new List<WmfObjectBase>();
        // Output order follows LayerRecord2.KeyNames, not the descriptor's previous order.
        foreach (string key in LayerRecord2.KeyNames)
        {
            bool exists = existing.ContainsKey(key);
            // A key that exists in the descriptor but has no value in the record is removed below
            // without being added, so it is dropped from the output.
            if (layerRecord.HasValue(key))
            {
                if (key == StringTable.GetString(1522911993))
                {
                    // Reuses the existing item when present; otherwise a new item is created with
                    // this key.
                    FillStyleRecord flag = exists ? (FillStyleRecord)existing[key] : new FillStyleRecord(new PrefixedValue(key));
                    flag.SetFlag(layerRecord.GetFlag());
                    items.Add(flag);
                }
                else if (key == StringTable.GetString(1522911955))
                {
                    HeaderRecord2 first = exists ? (HeaderRecord2)existing[key] : new HeaderRecord2(new PrefixedValue(key));
                    first.SetHeaderFlags(layerRecord.GetFirstInteger());
                    items.Add(first);
                }
                else if (key == StringTable.GetString(1522911950))
                {
                    HeaderRecord2 second = exists ? (HeaderRecord2)existing[key] : new HeaderRecord2(new PrefixedValue(key));
                    second.SetHeaderFlags(layerRecord.GetSecondInteger());
                    items.Add(second);
                }
                else if (key == StringTable.GetString(1522911930))
                {
                    EmfPlusDoubleRecord value = exists ? (EmfPlusDoubleRecord)existing[key] : new EmfPlusDoubleRecord(new PrefixedValue(key));
                    value.SetWeight(layerRecord.GetDoubleValue());
                    items.Add(value);
                }
                else if (key == StringTable.GetString(1522911900))
                {
                    // A new group is built with every sub-key the write handlers require; an
                    // existing group must already have all of them or WriteBounds throws.
                    NamedGroupRecord bounds = exists ? (NamedGroupRecord)existing[key] : CreateBoundsRecord();
                    WriteBounds(bounds, layerRecord.GetBounds());
                    items.Add(bounds);
                }
                else if (key == StringTable.GetString(1522910583))
                {
                    NamedGroupRecord fill = exists ? (NamedGroupRecord)existing[key] : CreateFillSettingsRecord();
                    WriteFillSettings(fill, layerRecord.GetFillSettings());
                    items.Add(fill);
                }
                else if (key == StringTable.GetString(1522910531))
                {
                    NamedGroupRecord transform = exists ? (NamedGroupRecord)existing[key] : CreateTransformRecord();
                    WriteTransform(transform, layerRecord.GetTransform());
                    items.Add(transform);
                }
                else if (key == StringTable.GetString(1522910569))
                {
                    NamedGroupRecord corners = exists ? (NamedGroupRecord)existing[key] : CreateCornersRecord();
                    WriteCorners(corners, layerRecord.GetCorners());
                    items.Add(corners);
                }
                else
                {
                    throw new NotSupportedException(StringTable.GetString(1522744401) + key);
                }
            }

            // Removes every KeyNames entry from existing, whether written or dropped, so only keys
            // outside KeyNames remain afterward.
            if (exists)
            {
                existing.Remove(key);
            }
        }

        // Leftovers are kept only for records that saw unknown entries on read; for example, a
        // record built in code meets a descriptor with extra keys and throws.
        if (existing.Count > 0)
        {
            if (layerRecord.GetHasUnknownEntries())
            {
                // Unknown items are appended after the known ones, in the dictionary's enumeration
                // order.
                items.AddRange(existing.Values);
            }
            else
            {
                throw new PsdImageException(StringTable.GetString(1522744564));
            }
        }

        // The descriptor's children are replaced in one step, after all checks have passed.
        record.SetChildren(items.ToArray());
    }

    private static NamedGroupRecord CreateCornersRecord()
    {
        // Builds one point group per corner key, each with zero-valued coordinates, so
        // WriteCorners finds every key it requires.
        List<WmfObjectBase> corners = new List<WmfObjectBase>(CornerDescriptorKeys.Length);
        foreach (string key in CornerDescriptorKeys)
        {
            NamedGroupRecord point = CreatePointRecord(key);
            corners.Add(point);
        }

        return new NamedGroupRecord(new PrefixedValue(StringTable.GetString(1522910569)), new PrefixedValue(StringTable.GetString(1522930163)), '\0'.ToString(), corners.ToArray());
    }

    private static NamedGroupRecord CreatePointRecord(string name)
    {
        List<WmfObjectBase> coordinates = new List<WmfObjectBase>(PositionDescriptorKeys.Length);
        foreach (string key in PositionDescriptorKeys)
        {
            EmfPlusDoubleRecord coordinate = new EmfPlusDoubleRecord(new PrefixedValue(key));
            coordinates.Add(coordinate);
        }

        // Each coordinate is a new double item with its default value until WritePoint sets it.
        return new NamedGroupRecord(new PrefixedValue(name), new PrefixedValue(StringTable.GetString(1522721805)), '\0'.ToString(), coordinates.ToArray());
    }

    private static NamedGroupRecord CreateTransformRecord()
    {
        // Element keys come from AffineMatrix.ElementKeys, so the new group has exactly the items
        // that WriteTransform handles by key.
        List<WmfObjectBase> elements = new List<WmfObjectBase>(AffineMatrix.ElementKeys.Length);
        foreach (string key in AffineMatrix.ElementKeys)
        {
            EmfPlusDoubleRecord element = new EmfPlusDoubleRecord(new PrefixedValue(key));
            elements.Add(element);
        }

        return new NamedGroupRecord(new PrefixedValue(StringTable.GetString(1522910531)), new PrefixedValue(StringTable.GetString(1522910531)), StringTable.GetString(1522744497), elements.ToArray());
    }

    private static NamedGroupRecord CreateFillSettingsRecord()
    {
        NumberProperty left, top, bottom, right;
        HeaderRecord2 kind = new HeaderRecord2(new PrefixedValue(StringTable.GetString(1522729564)));
        left = new NumberProperty(new PrefixedValue(StringTable.GetString(1522729521)));
        top = new NumberProperty(new PrefixedValue(StringTable.GetString(1522729511)));
        bottom = new NumberProperty(new PrefixedValue(StringTable.GetString(1522729478)));
        right = new NumberProperty(new PrefixedValue(StringTable.GetString(1522729492)));
        // Units are set to pixels so that a later ReadFillSettings on this group passes the
        // ReadPixels unit check.
        left.SetUnit(LengthUnit.Pixels);
        top.SetUnit(LengthUnit.Pixels);
        bottom.SetUnit(LengthUnit.Pixels);
        right.SetUnit(LengthUnit.Pixels);
        WmfObjectBase[] items = { kind, left, top, bottom, right };
        return new NamedGroupRecord(new PrefixedValue(StringTable.GetString(1522910583)), new PrefixedValue(StringTable.GetString(1522744480)), '\0'.ToString(), items);
    }

    private static NamedGroupRecord CreateBoundsRecord()
    {
        NumberProperty top, left, bottom, right;
        HeaderRecord2 order = new HeaderRecord2(new PrefixedValue(StringTable.GetString(1522729564)));
        top = new NumberProperty(new PrefixedValue(StringTable.GetString(1522715011)));
        left = new NumberProperty(new PrefixedValue(StringTable.GetString(1522715038)));
        bottom = new NumberProperty(new PrefixedValue(StringTable.GetString(1522714745)));
        right = new NumberProperty(new PrefixedValue(StringTable.GetString(1522714740)));
        // Same pixel rule as the fill settings group; the item order here is order, top, left,
        // bottom, right.
        left.SetUnit(LengthUnit.Pixels);
        top.SetUnit(LengthUnit.Pixels);
        bottom.SetUnit(LengthUnit.Pixels);
        right.SetUnit(LengthUnit.Pixels);
        WmfObjectBase[] items = { order, top, left, bottom, right };
        return new NamedGroupRecord(new PrefixedValue(StringTable.GetString(1522911900)), new PrefixedValue(StringTable.GetString(1522744468)), '\0'.ToString(), items);
    }

    private static void WriteFillSettings(NamedGroupRecord record, FillSettings settings)
    {
        // Every key must already exist in the group; a group from CreateFillSettingsRecord has all
        // five, while an existing group missing one throws after the others are written.
        ProcessDictionaryItem(record.GetHandler().GetText(), record.GetChildren(), new Dictionary<string, Action<WmfObjectBase>> {
            { StringTable.GetString(1522729564), d => ((HeaderRecord2)d).SetHeaderFlags(settings.GetKind()) },
            { StringTable.GetString(1522729521), d => ((NumberProperty)d).SetValue(settings.GetLeft()) },
            { StringTable.GetString(1522729511), d => ((NumberProperty)d).SetValue(settings.GetTop()) },
            { StringTable.GetString(1522729478), d => ((NumberProperty)d).SetValue(settings.GetBottom()) },
            { StringTable.GetString(1522729492), d => ((NumberProperty)d).SetValue(settings.GetRight()) }
        });
    }

    private static void WriteTransform(NamedGroupRecord record, AffineMatrix transform)
    {
        // Sets each of the six element items by key; an item of another type throws
        // InvalidCastException, which is wrapped with the key.
        ProcessDictionaryItem(record.GetHandler().GetText(), record.GetChildren(), new Dictionary<string, Action<WmfObjectBase>> {
            { StringTable.GetString(1522910440), d => ((EmfPlusDoubleRecord)d).SetWeight(transform.M11()) },
            { StringTable.GetString(1522910419), d => ((EmfPlusDoubleRecord)d).SetWeight(transform.M12()) },
            { StringTable.GetString(1522910426), d => ((EmfPlusDoubleRecord)d).SetWeight(transform.M21()) },
            { StringTable.GetString(1522910413), d => ((EmfPlusDoubleRecord)d).SetWeight(transform.M22()) },
            { StringTable.GetString(1522910388), d => ((EmfPlusDoubleRecord)d).SetWeight(transform.Dx()) },
            { StringTable.GetString(1522910399), d => ((EmfPlusDoubleRecord)d).SetWeight(transform.Dy()) }
        });
    }

    private static void WriteCorners(NamedGroupRecord record, double[] corners)
    {
        // Corner pairs are read from the same slot layout that ReadCorners fills, so corners must
        // hold at least eight values.
        ProcessDictionaryItem(record.GetHandler().GetText(), record.GetChildren(), new Dictionary<string, Action<WmfObjectBase>> {
            { StringTable.GetString(1522729126), d => WritePoint(d, corners[0], corners[1]) },
            { StringTable.GetString(1522729119), d => WritePoint(d, corners[2], corners[3]) },
            { StringTable.GetString(1522729844), d => WritePoint(d, corners[4], corners[5]) },
            { StringTable.GetString(1522729837), d => WritePoint(d, corners[6], corners[7]) }
        });
    }

    private static void WritePoint(WmfObjectBase item, double x, double y)
    {
        NamedGroupRecord point = item as NamedGroupRecord;
        // A corner item that is not a group throws with the item's key before any coordinate is
        // written.
        if (point == null)
        {
            throw new PsdImageException(string.Format(StringTable.GetString(1522744453), item.GetHandler().GetText()));
        }

        // Both coordinate keys must be present inside the point group, or ProcessDictionaryItem
        // throws and names the missing one.
        ProcessDictionaryItem(point.GetHandler().GetText(), point.GetChildren(), new Dictionary<string, Action<WmfObjectBase>> {
            { StringTable.GetString(1522714677), d => ((EmfPlusDoubleRecord)d).SetWeight(x) },
            { StringTable.GetString(1522722038), d => ((EmfPlusDoubleRecord)d).SetWeight(y) }
        });
    }

    private static void WriteBounds(NamedGroupRecord record, RectangleBounds bounds)
    {
        // Writes the order value and the four edges by key; units already on the items are left as
        // they are.
        ProcessDictionaryItem(record.GetHandler().GetText(), record.GetChildren(), new Dictionary<string, Action<WmfObjectBase>> {
            { StringTable.GetString(1522729564), d => ((HeaderRecord2)d).SetHeaderFlags(bounds.GetOrder()) },
            { StringTable.GetString(1522715011), d => ((NumberProperty)d).SetValue(bounds.GetTop()) },
            { StringTable.GetString(1522715038), d => ((NumberProperty)d).SetValue(bounds.GetLeft()) },
            { StringTable.GetString(1522714745), d => ((NumberProperty)d).SetValue(bounds.GetBottom()) },
            { StringTable.GetString(1522714740), d => ((NumberProperty)d).SetValue(bounds.GetRight()) }
        });
    }

    /// <summary>
    /// Runs the handler of each item by its key and checks that every handled key was present.
    /// </summary>
    private static void ProcessDictionaryItem(string name, WmfObjectBase[] items, Dictionary<string, Action<WmfObjectBase>> handlers)
    {
        // Starts with all handled keys and removes each one that is seen. Whatever is left after
        // the loop was absent from the items.
        List<string> missingKeys = new List<string>(handlers.Keys);
        foreach (WmfObjectBase item in items)
        {
            // Removing the key before the handler runs means a key counts as present even when its
            // handler later throws.
            string key = item.GetHandler().GetText();
            missingKeys.Remove(key);
            try
            {
                // An item whose key has no handler raises KeyNotFoundException from the indexer,
                // which is ignored. The same exception thrown inside a handler is ignored too.
                handlers[key](item);
            }
            catch (KeyNotFoundException)
            {
            }
            catch (InvalidCastException ex)
            {
                // Wraps a wrong item type with both the key and the group name, keeping the cast
                // error as the inner exception.
                throw new PsdImageException(string.Format(StringTable.GetString(1522745179), key, name), ex);
            }
        }

        if (missingKeys.Count > 0)
        {
            // Reports all missing keys in one message. The group name is trimmed of trailing '\0'
            // characters, since new char[1] holds one '\0'.
            throw new PsdImageException(string.Format(StringTable.GetString(1522745315), name.TrimEnd(new char[1]), string.Join(StringTable.GetString(1522929999), missingKeys.ToArray())));
        }
    }

    private void CreateContainer()
    {
        // A null children array is treated as empty, so the container becomes the only child.
        List<WmfObjectBase> children = new List<WmfObjectBase>(this.m_Children ?? new WmfObjectBase[0]);
        // The container is appended last and also kept in m_Container, so later UpdateContainer
        // calls only replace its records.
        children.Add(this.m_Container = this.BuildContainer());
        this.m_Children = children.ToArray();
    }

    /// <summary>
    /// Does nothing until layer records exist. The first call builds a container and adds it to the
    /// children; later calls only replace the container's records.
    /// </summary>
    private void UpdateContainer()
    {
        if (this.m_LayerRecords != null)
        {
            if (this.m_Children == null || this.m_Container == null)
            {
                this.CreateContainer();
                return;
            }

            // Replaces only the container's records; the container stays in the same place in the
            // children array.
            this.m_Container.Children = this.BuildRecords().ToArray();
        }
    }

    private ChildContainerRecord BuildContainer()
    {
        List<WmfObjectBase> records = this.BuildRecords();
        // Uses the same key that ReadItems looks for, so a built container is found again when
        // these children are parsed.
        ChildContainerRecord container = new ChildContainerRecord(new PrefixedValue(StringTable.GetString(1522745257)));
        container.Children = records.ToArray();
        return container;
    }

    private List<WmfObjectBase> BuildRecords()
    {
        NamedGroupRecord record;
        List<WmfObjectBase> records = new List<WmfObjectBase>();
        if (this.GetLayerRecords() != null)
        {
            // A fresh map is filled during the loop and then swapped in, so ids of removed layer
            // records no longer keep their descriptors.
            Dictionary<Guid, NamedGroupRecord> recordsById = new Dictionary<Guid, NamedGroupRecord>(this.GetLayerRecords().Length);
            foreach (LayerRecord2 layerRecord in this.GetLayerRecords())
            {
                // An id seen before reuses its descriptor. Only modified records are rewritten;
                // unmodified ones keep their exact items.
                if (this.m_RecordsById.ContainsKey(layerRecord.GetId()))
                {
                    record = this.m_RecordsById[layerRecord.GetId()];
                    if (layerRecord.GetIsModified())
                    {
                        WriteLayerRecord(record, layerRecord);
                    }
                }
                else
                {
                    record = this.CreateRecord(layerRecord);
                }

                records.Add(record);
                // Two layer records with the same id make this Add throw, since the new map does
                // not allow duplicate keys.
                recordsById.Add(layerRecord.GetId(), record);
            }

            this.m_RecordsById = recordsById;
        }

        return records;
    }

    private NamedGroupRecord CreateRecord(LayerRecord2 layerRecord)
    {
        // New descriptors start empty, so WriteLayerRecord creates an item for every key that has
        // a value and finds no leftovers.
        NamedGroupRecord record = new NamedGroupRecord(PrefixedValue.CreateEmpty(), this.m_ClassId, this.m_BlockName, new WmfObjectBase[0]);
        // Registers the id in the map being replaced; BuildRecords still adds it to its new map
        // itself.
        this.m_RecordsById.Add(layerRecord.GetId(), record);
        WriteLayerRecord(record, layerRecord);
        return record;
    }

    private void ReadItems(WmfObjectBase[] items)
    {
        // Clearing the old container and map first means parsed items fully replace any earlier
        // state.
        this.m_Container = null;
        this.m_RecordsById = new Dictionary<Guid, NamedGroupRecord>();
        List<LayerRecord2> layerRecords = new List<LayerRecord2>();
        foreach (WmfObjectBase item in items)
        {
            // Only items with the container key are parsed; all other children are left untouched
            // and written back as they are.
            if (item.GetHandler().GetText() == StringTable.GetString(1522745257))
            {
                ChildContainerRecord container = (ChildContainerRecord)item;
                // Only the first container is used; a second one ends the scan, so any items after
                // it are not examined.
                if (this.m_Container != null)
                {
                    break;
                }

                this.m_Container = container;
                for (int i = 0; i < container.Children.Length; i++)
                {
                    // Each container child must be a named group, or the cast throws
                    // InvalidCastException.
                    NamedGroupRecord record = (NamedGroupRecord)container.Children[i];
                    LayerRecord2 layerRecord = ReadLayerRecord(record);
                    this.m_RecordsById.Add(layerRecord.GetId(), record);
                    layerRecords.Add(layerRecord);
                }
            }
        }

        // Set even when no container was found, giving an empty array; GetLayerRecords then
        // returns it instead of throwing.
        this.m_LayerRecords = layerRecords.ToArray();
    }

    private int SizeOf(int length)
    {
        // A null children array adds nothing, and null entries are skipped, matching what
        // ReadFields writes.
        if (this.GetChildren() != null)
        {
            foreach (WmfObjectBase item in this.GetChildren())
            {
                if (item != null)
                {
                    length += item.GetMinPayloadSize();
                }
            }
        }

        return length;
    }

    #endregion
}
