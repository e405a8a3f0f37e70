/*
 * Models a PSD layer resource whose settings live in a tree of descriptor records held in the
 * frames array. ApplyState builds a default record list and passes it to SetFrames. SetFrames runs
 * UpdateStructs, which binds each typed field to the record whose key matches, so later getters
 * and setters read and write through those records. The record objects themselves hold the state
 * that ReadFields serializes. Accessors for delay, width, height and the other records need
 * ApplyState or SetFrames to have run first, and the optional group-id and divider records use -1
 * to mean absent.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Psd.Projective;

[Configuration(FormatKind.Serializable)]
[Label]
internal abstract class PsdAdjustmentLayer : PsdLayerBase, ILayerDescriptor, IAnimationSettings
{
    /// <summary>
    /// Tells whether the group-id record and divider group are present. The constructor argument
    /// sets it, UpdateStructs clears it, and it is set again only when one of those records is
    /// found.
    /// </summary>
    [Serialized]
    private bool hasVectorMaskSection;

    /// <summary>
    /// Eight doubles mirrored in the children of lanTiltQuad; GetChannelValues hands out this array
    /// itself, not a copy.
    /// </summary>
    [Serialized]
    private double[] vectorMaskPoint;

    [Serialized]
    private WmfObjectBase[] items;

    [Serialized]
    private HeaderRecord2 dividerTypeRecord;

    [Serialized]
    private HeaderRecord2 dividerKeyRecord;

    [Serialized]
    private NamedGroupRecord metadataSection;

    [Serialized]
    private StringRecordObject idRecord;

    [Serialized]
    private Guid linkedId;

    [Serialized]
    private StringRecordObject linkedIdRecord;

    [Serialized]
    private HeaderRecord2 delayRecord;

    [Serialized]
    private HeaderRecord2 widthRecord;

    [Serialized]
    private HeaderRecord2 flagsRecord;

    [Serialized]
    private HeaderRecord2 blendModeRecord;

    [Serialized]
    private HeaderRecord2 heightRecord;

    [Serialized]
    private HeaderRecord2 disposalRecord;

    [Serialized]
    private ChildContainerRecord lanCornerPoints;

    [Serialized]
    private ChildContainerRecord lanTiltQuad;

    [Serialized]
    private NumberProperty resolutionRecord;

    [Serialized]
    private HeaderRecord2 groupIdRecord;

    [Serialized]
    private EmfPlusDoubleRecord positionXRecord;

    [Serialized]
    private EmfPlusDoubleRecord positionYRecord;

    [Serialized]
    private HeaderRecord2 rangeStartRecord;

    [Serialized]
    private HeaderRecord2 rangeEndRecord;

    [Serialized]
    private HeaderRecord2 curveStartRecord;

    [Serialized]
    private HeaderRecord2 curveEndRecord;

    /// <summary>
    /// fillDefaultProperties only decides whether ApplyState adds the group-id and divider records.
    /// </summary>
    internal PsdAdjustmentLayer(Guid key, bool needsUpdate, bool fillDefaultProperties)
        : base(key, needsUpdate)
    {
        this.SetNameValue(new PrefixedValue(StringTable.GetString(1522930163)));
        this.Depth(4);
        hasVectorMaskSection = fillDefaultProperties;
        vectorMaskPoint = new double[8];
    }

    [DefaultConstructor]
    internal PsdAdjustmentLayer()
    {
        this.SetNameValue(new PrefixedValue(StringTable.GetString(1522930163)));
        this.Depth(4);
        hasVectorMaskSection = true;
        vectorMaskPoint = new double[8];
    }

    /// <summary>
    /// Passed to ApplyHandlers with the top-level handler map. The entries use the same
    /// string-table keys as the divider group, flags and group-id records.
    /// </summary>
    internal static readonly string[] resourceKeys = new string[]
    {
        StringTable.GetString(1522736346),
        StringTable.GetString(1522732868),
        StringTable.GetString(1522732873)
    };

    public int GetDividerType()
    {
        // -1 stands for an absent record, which matches the only value SetDividerType accepts as a
        // no-op.
        return this.dividerTypeRecord != null ? this.dividerTypeRecord.GetHeaderFlags() : -1;
    }

    public void SetDividerType(int value)
    {
        // With no divider record, only -1 is accepted and it changes nothing; any other value
        // throws because there is no record to hold it.
        if (this.dividerTypeRecord == null)
        {
            if (value == -1)
            {
                return;
            }

            throw new PsdFormatException2(StringTable.GetString(1522732850));
        }

        this.dividerTypeRecord.SetHeaderFlags(value);
    }

    public int GetDividerKey()
    {
        return this.dividerKeyRecord != null ? this.dividerKeyRecord.GetHeaderFlags() : -1;
    }

    internal void SetDividerKey(int value)
    {
        if (this.dividerKeyRecord == null)
        {
            if (value == -1)
            {
                return;
            }

            throw new PsdFormatException2(StringTable.GetString(1522733052));
        }

        this.dividerKeyRecord.SetHeaderFlags(value);
    }

    public override Guid GetId()
    {
        return base.GetId();
    }

    public override void SetId(Guid value)
    {
        // The base id is set first and then mirrored into the text of idRecord. idRecord must
        // already be bound by ApplyState or SetFrames, and GetId reads only the base value.
        base.SetId(value);
        this.idRecord.SetText(value.ToString() + StringTable.GetString(1523033245));
    }

    public Guid GetLinkedId()
    {
        return this.linkedId;
    }

    public void SetLinkedId(Guid value)
    {
        // linkedId and its record text are kept in step here and in SetLinkedIdRecord, which
        // parses the text back.
        this.linkedId = value;
        this.linkedIdRecord.SetText(value.ToString() + StringTable.GetString(1523033245));
    }

    public override int GetDelay()
    {
        return this.delayRecord.GetHeaderFlags();
    }

    public override void SetDelay(int value)
    {
        this.delayRecord.SetHeaderFlags(value);
    }

    public override int GetWidth()
    {
        return this.widthRecord.GetHeaderFlags();
    }

    public override void SetWidth(int value)
    {
        this.widthRecord.SetHeaderFlags(value);
    }

    public override int GetHeight()
    {
        return this.heightRecord.GetHeaderFlags();
    }

    public override void SetHeight(int value)
    {
        this.heightRecord.SetHeaderFlags(value);
    }

    public override BlendModeType GetDisposal()
    {
        return (BlendModeType)this.disposalRecord.GetHeaderFlags();
    }

    public override void SetDisposal(BlendModeType value)
    {
        this.disposalRecord.SetHeaderFlags((int)value);
    }

    public override double[] GetMatrix()
    {
        return base.GetMatrix();
    }

    public override void SetMatrix(double[] value)
    {
        // The record is written before the base matrix, so a value whose length differs from the
        // corner-point child count throws before anything changes. lanCornerPoints must already be
        // bound.
        WriteDoubleArray(this.lanCornerPoints, value);
        base.SetMatrix(value);
    }

    public double[] GetChannelValues()
    {
        return vectorMaskPoint;
    }

    public void SetChannelValues(double[] value)
    {
        // Writes each value into lanTiltQuad and then stores the caller's array. Later edits to
        // that array do not reach the records.
        WriteDoubleArray(this.lanTiltQuad, value);
        this.vectorMaskPoint = value;
    }

    public override int GetSignature()
    {
        return 943868237;
    }

    public override int GetFlags()
    {
        // The 12 covers the padded four-character key and the two big-endian ints that ReadFields
        // writes after the signature, and the 4 covers the item count. With a label of 10 bytes, a
        // name of 8 and frames totalling 100, the sum is 134 before Alignment.AlignUp.
        int num = 12 + PsdStrings.GetUnicodeStringSize(this.GetLabel()) + 4 + this.GetNameValue().GetSize();
        num = GetSizeOnResources(num);
        num = Alignment.AlignUp(num);
        return num;
    }

    public override int GetReserved()
    {
        return 10;
    }

    public override WmfObjectBase[] GetFrames()
    {
        return this.items;
    }

    public override void SetFrames(WmfObjectBase[] value)
    {
        // A null array is refused because UpdateStructs walks the array to rebind every field.
        if (value == null)
        {
            throw new PsdFormatException2(StringTable.GetString(1522732966));
        }

        this.items = value;
        // Rebinding keeps the typed fields pointing at records inside the new array.
        UpdateStructs();
    }

    public int GetFlags2()
    {
        // Unlike the group-id and divider accessors, an absent flags record throws even on read.
        if (this.flagsRecord == null)
        {
            throw new PsdFormatException2(StringTable.GetString(1522732941));
        }

        return this.flagsRecord.GetHeaderFlags();
    }

    public void SetFlags(int value)
    {
        if (this.flagsRecord == null)
        {
            throw new PsdFormatException2(StringTable.GetString(1522732941));
        }

        this.flagsRecord.SetHeaderFlags(value);
    }

    public int GetBlendMode()
    {
        return this.blendModeRecord.GetHeaderFlags();
    }

    public void SetBlendMode(int value)
    {
        this.blendModeRecord.SetHeaderFlags(value);
    }

    public double GetResolutionValue()
    {
        return this.resolutionRecord.GetValue();
    }

    public void SetResolutionValue(double value)
    {
        this.resolutionRecord.SetValue(value);
    }

    public LengthUnit GetResolutionUnit()
    {
        return this.resolutionRecord.GetUnit();
    }

    public void SetResolutionUnit(LengthUnit value)
    {
        this.resolutionRecord.SetUnit(value);
    }

    public int GetGroupId()
    {
        return this.groupIdRecord != null ? this.groupIdRecord.GetHeaderFlags() : -1;
    }

    public void SetGroupId(int value)
    {
        if (this.groupIdRecord == null)
        {
            if (value == -1)
            {
                return;
            }

            throw new PsdFormatException2(StringTable.GetString(1522732622));
        }

        this.groupIdRecord.SetHeaderFlags(value);
    }

    public double GetPositionX()
    {
        return this.positionXRecord.GetWeight();
    }

    public void SetPositionX(double value)
    {
        this.positionXRecord.SetWeight(value);
    }

    public double GetPositionY()
    {
        return this.positionYRecord.GetWeight();
    }

    public void SetPositionY(double value)
    {
        this.positionYRecord.SetWeight(value);
    }

    public int GetRangeStart()
    {
        return this.rangeStartRecord.GetHeaderFlags();
    }

    public void SetRangeStart(int value)
    {
        this.rangeStartRecord.SetHeaderFlags(value);
    }

    public int GetRangeEnd()
    {
        return this.rangeEndRecord.GetHeaderFlags();
    }

    public void SetRangeEnd(int value)
    {
        this.rangeEndRecord.SetHeaderFlags(value);
    }

    public int GetCurveStart()
    {
        return this.curveStartRecord.GetHeaderFlags();
    }

    public void SetCurveStart(int value)
    {
        this.curveStartRecord.SetHeaderFlags(value);
    }

    public int GetCurveEnd()
    {
        return this.curveEndRecord.GetHeaderFlags();
    }

    public void SetCurveEnd(int value)
    {
        this.curveEndRecord.SetHeaderFlags(value);
    }

    internal override WmfObjectBase[] GetChildItems()
    {
        // Children come from the metadata section record, which SetChildItems keeps in step with
        // the base list.
        return this.metadataSection.GetChildren();
    }

    internal override void SetChildItems(WmfObjectBase[] value)
    {
        this.metadataSection.SetChildren(value);
        base.SetChildItems(value);
    }

    public override void ReadFields(StreamContainer stream, int length)
    {
        // Despite its name, this method writes. It writes the signature, then, starting from pos,
        // a padded key, the frame count, the pixel bits, the label, the name value and the item
        // records. Finally it pads the output relative to pos.
        this.WriteSignature(stream);
        long pos = stream.Position;
        PsdStrings.WritePaddedAscii(stream, StringTable.GetString(1522732558), 4);
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.GetFrameCount()));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.GetPixelBits()));
        PsdStrings.WriteUnicodeString(stream, this.GetLabel());
        this.GetNameValue().WriteTo(stream);
        if (this.GetFrames() != null)
        {
            stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.GetFrames().Length));
            foreach (WmfObjectBase item in this.GetFrames())
            {
                item.WriteRecord(stream);
            }
        }
        else
        {
            // Four zero bytes stand for an item count of 0.
            stream.Write(new byte[4]);
        }

        Alignment.PadToAlignment(stream, pos);
    }

    internal static double[] ToDoubleArray(ChildContainerRecord tiltQuad)
    {
        if (tiltQuad == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522732787));
        }

        double[] result = new double[tiltQuad.GetChildCount()];
        for (int i = 0; i < tiltQuad.GetChildCount(); i++)
        {
            // Every child must be an EmfPlusDoubleRecord, or the cast throws InvalidCastException.
            EmfPlusDoubleRecord unitFloat = (EmfPlusDoubleRecord)tiltQuad.Children[i];
            result[i] = unitFloat.GetWeight();
        }

        return result;
    }

    internal static void WriteDoubleArray(ChildContainerRecord tilltQuad, double[] value)
    {
        if (tilltQuad == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522732772));
        }

        if (value == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522732777));
        }

        // The record list is never resized, so the array must match the child count exactly: eight
        // points need eight children.
        if (tilltQuad.GetChildCount() != value.Length)
        {
            throw new PsdFormatException2(StringTable.GetString(1522732754));
        }

        for (int i = 0; i < tilltQuad.GetChildCount(); i++)
        {
            ((EmfPlusDoubleRecord)tilltQuad.Children[i]).SetWeight(value[i]);
        }
    }

    internal override void ApplyState()
    {
        // Fifteen records always go in. The group-id record and divider group add two more when
        // hasVectorMaskSection is set, which gives the capacity of 17. The order here is the order
        // in which ReadFields writes them.
        List<WmfObjectBase> data = new List<WmfObjectBase>(17);

        this.idRecord = new StringRecordObject(new PrefixedValue(StringTable.GetString(1522726992)));
        this.idRecord.SetText(this.GetId().ToString());
        data.Add(this.idRecord);

        this.linkedIdRecord = new StringRecordObject(new PrefixedValue(StringTable.GetString(1522731382)));
        this.linkedIdRecord.SetText(this.linkedId.ToString());
        data.Add(this.linkedIdRecord);

        // The defaults are: delay, width, flags and blend mode 1; height 16; disposal 0; range and
        // curve 0 to 600; positions 0; and resolution 72 in density units.
        this.delayRecord = new HeaderRecord2(new PrefixedValue(StringTable.GetString(1522731365)));
        this.delayRecord.SetHeaderFlags(1);
        data.Add(this.delayRecord);

        this.widthRecord = new HeaderRecord2(new PrefixedValue(StringTable.GetString(1522731374)));
        this.widthRecord.SetHeaderFlags(1);
        data.Add(this.widthRecord);

        this.flagsRecord = new HeaderRecord2(new PrefixedValue(StringTable.GetString(1522732868)));
        this.flagsRecord.SetHeaderFlags(1);
        data.Add(this.flagsRecord);

        data.Add(this.CreateRangeGroup());
        data.Add(this.CreateCurveGroup());

        this.blendModeRecord = new HeaderRecord2(new PrefixedValue(StringTable.GetString(1522731353)));
        this.blendModeRecord.SetHeaderFlags(1);
        data.Add(this.blendModeRecord);

        this.heightRecord = new HeaderRecord2(new PrefixedValue(StringTable.GetString(1522714659)));
        this.heightRecord.SetHeaderFlags(16);
        data.Add(this.heightRecord);

        this.disposalRecord = new HeaderRecord2(new PrefixedValue(StringTable.GetString(1522727392)));
        this.disposalRecord.SetHeaderFlags(0);
        data.Add(this.disposalRecord);

        // The corner points copy the current base matrix, so GetMatrix must return a non-null
        // array here.
        data.Add(this.CreateLanCornerPoints());
        data.Add(this.CreateLanTiltQuad());
        data.Add(this.CreateMetadataSection());
        data.Add(this.CreatePositionGroup());

        this.resolutionRecord = new NumberProperty(new PrefixedValue(StringTable.GetString(1522731336)));
        this.resolutionRecord.SetValue(72d);
        this.resolutionRecord.SetUnit(LengthUnit.Density);
        data.Add(this.resolutionRecord);

        // Without the section, the optional fields are cleared so that their getters return -1 and
        // their setters accept only -1.
        if (this.hasVectorMaskSection)
        {
            this.groupIdRecord = new HeaderRecord2(new PrefixedValue(StringTable.GetString(1522732873)));
            this.groupIdRecord.SetHeaderFlags(-1);
            data.Add(this.groupIdRecord);
            data.Add(this.CreateDividerGroup());
        }
        else
        {
            this.groupIdRecord = null;
            this.dividerTypeRecord = null;
            this.dividerKeyRecord = null;
        }

        // SetFrames runs UpdateStructs, which rebinds the fields to the records just built.
        this.SetFrames(data.ToArray());
    }

    internal void ApplyBounds(Rectangle bounds)
    {
        // Position X and Y take the width and height of the bounds. SetMatrix runs before
        // SetChannelValues because the channel values are copied from the new matrix. Both calls
        // need bound records whose child counts match the quadrilateral array.
        this.SetClipBounds(bounds);
        this.SetPositionX(bounds.Width);
        this.SetPositionY(bounds.Height);
        this.SetMatrix(new Quadrilateral(bounds).ToArray());
        this.SetChannelValues(this.GetMatrix());
    }

    private int GetSizeOnResources(int result)
    {
        if (this.GetFrames() != null)
        {
            foreach (WmfObjectBase resourceData in this.GetFrames())
            {
                // Null entries add nothing to the size.
                if (resourceData != null)
                {
                    result += resourceData.GetMinPayloadSize();
                }
            }
        }

        return result;
    }

    private NamedGroupRecord CreateCurveGroup()
    {
        // The range and curve groups reuse the same two child keys and the same defaults; only the
        // group key differs. Each group's children are matched in their own ApplyHandlers call, so
        // the shared keys do not clash.
        this.curveStartRecord = new HeaderRecord2(new PrefixedValue(StringTable.GetString(1522731325)));
        this.curveStartRecord.SetHeaderFlags(0);
        this.curveEndRecord = new HeaderRecord2(new PrefixedValue(StringTable.GetString(1522731309)));
        this.curveEndRecord.SetHeaderFlags(600);
        return new NamedGroupRecord(
            new PrefixedValue(StringTable.GetString(1522731295)),
            new PrefixedValue(StringTable.GetString(1522930163)),
            StringTable.GetString(1523033245),
            new WmfObjectBase[] { this.curveStartRecord, this.curveEndRecord });
    }

    private NamedGroupRecord CreateRangeGroup()
    {
        this.rangeStartRecord = new HeaderRecord2(new PrefixedValue(StringTable.GetString(1522731325)));
        this.rangeStartRecord.SetHeaderFlags(0);
        this.rangeEndRecord = new HeaderRecord2(new PrefixedValue(StringTable.GetString(1522731309)));
        this.rangeEndRecord.SetHeaderFlags(600);
        return new NamedGroupRecord(
            new PrefixedValue(StringTable.GetString(1522731276)),
            new PrefixedValue(StringTable.GetString(1522930163)),
            StringTable.GetString(1523033245),
            new WmfObjectBase[] { this.rangeStartRecord, this.rangeEndRecord });
    }

    private NamedGroupRecord CreatePositionGroup()
    {
        this.positionXRecord = new EmfPlusDoubleRecord(new PrefixedValue(StringTable.GetString(1522731516)));
        this.positionXRecord.SetWeight(0d);
        this.positionYRecord = new EmfPlusDoubleRecord(new PrefixedValue(StringTable.GetString(1522731489)));
        this.positionYRecord.SetWeight(0d);
        return new NamedGroupRecord(
            new PrefixedValue(StringTable.GetString(1522721097)),
            new PrefixedValue(StringTable.GetString(1522721805)),
            StringTable.GetString(1523033245),
            new WmfObjectBase[] { this.positionXRecord, this.positionYRecord });
    }

    private NamedGroupRecord CreateDividerGroup()
    {
        this.dividerTypeRecord = new HeaderRecord2(new PrefixedValue(StringTable.GetString(1522734212)));
        this.dividerTypeRecord.SetHeaderFlags(-1);
        this.dividerKeyRecord = new HeaderRecord2(new PrefixedValue(StringTable.GetString(1522734219)));
        this.dividerKeyRecord.SetHeaderFlags(-1);
        return new NamedGroupRecord(
            new PrefixedValue(StringTable.GetString(1522736346)),
            new PrefixedValue(StringTable.GetString(1522930163)),
            StringTable.GetString(1523033245),
            new WmfObjectBase[] { this.dividerTypeRecord, this.dividerKeyRecord });
    }

    private ChildContainerRecord CreateLanCornerPoints()
    {
        // Each child record is named by its index as a string, such as "0" or "1", and takes the
        // matching matrix value.
        int count = this.GetMatrix().Length;
        WmfObjectBase[] values = new WmfObjectBase[count];
        for (int i = 0; i < count; i++)
        {
            EmfPlusDoubleRecord value = new EmfPlusDoubleRecord(new PrefixedValue(i.ToString()));
            value.SetWeight(this.GetMatrix()[i]);
            values[i] = value;
        }

        this.lanCornerPoints = new ChildContainerRecord(new PrefixedValue(StringTable.GetString(1522910531)));
        this.lanCornerPoints.Children = values;
        return this.lanCornerPoints;
    }

    private ChildContainerRecord CreateLanTiltQuad()
    {
        int count = this.vectorMaskPoint.Length;
        WmfObjectBase[] values = new WmfObjectBase[count];
        for (int i = 0; i < count; i++)
        {
            EmfPlusDoubleRecord value = new EmfPlusDoubleRecord(new PrefixedValue(i.ToString()));
            value.SetWeight(this.vectorMaskPoint[i]);
            values[i] = value;
        }

        this.lanTiltQuad = new ChildContainerRecord(new PrefixedValue(StringTable.GetString(1522731498)));
        this.lanTiltQuad.Children = values;
        return this.lanTiltQuad;
    }

    private NamedGroupRecord CreateMetadataSection()
    {
        WmfObjectBase[] childItems = this.BuildItems();
        // Both name values use the same key with the false flag, and the same child array goes
        // both to the record and to the base child list.
        this.metadataSection = new NamedGroupRecord(
            new PrefixedValue(StringTable.GetString(1522733845), false),
            new PrefixedValue(StringTable.GetString(1522733845), false),
            StringTable.GetString(1523033245),
            childItems);
        base.SetChildItems(childItems);
        return this.metadataSection;
    }

    private void UpdateStructs()
    {
        // Only the optional group-id and divider bindings and the section flag are cleared first.
        // If a key is missing from the new frames, the matching field stays bound to its previous
        // record.
        this.ResetItemMap();
        this.hasVectorMaskSection = false;
        this.groupIdRecord = null;
        this.dividerTypeRecord = null;
        this.dividerKeyRecord = null;
        this.ApplyHandlers(StringTable.GetString(1523033245), this.GetFrames(), new Dictionary<string, Action<WmfObjectBase>>
        {
            { StringTable.GetString(1522726992), this.SetIdRecord },
            { StringTable.GetString(1522731382), this.SetLinkedIdRecord },
            { StringTable.GetString(1522731365), a => this.delayRecord = (HeaderRecord2)a },
            { StringTable.GetString(1522731374), a => this.widthRecord = (HeaderRecord2)a },
            { StringTable.GetString(1522732868), this.SetFlagsRecord },
            { StringTable.GetString(1522731276), this.SetRangeGroup },
            { StringTable.GetString(1522731295), this.SetCurveGroup },
            { StringTable.GetString(1522731353), this.SetBlendModeRecord },
            { StringTable.GetString(1522714659), this.SetHeightRecord },
            { StringTable.GetString(1522727392), this.SetDisposalRecord },
            { StringTable.GetString(1522910531), this.SetCornerPointsRecord },
            { StringTable.GetString(1522731498), this.SetTiltQuadRecord },
            {
                StringTable.GetString(1522733845),
                a =>
                {
                    // Besides binding the section, the metadata handler runs ApplyDefaultHandlers.
                    this.metadataSection = (NamedGroupRecord)a;
                    this.ApplyDefaultHandlers();
                }
            },
            { StringTable.GetString(1522721097), this.SetPositionGroup },
            { StringTable.GetString(1522731336), this.SetResolutionRecord },
            { StringTable.GetString(1522732873), this.SetGroupIdRecord },
            { StringTable.GetString(1522736346), this.SetDividerGroup }
        }, resourceKeys);
    }

    private void SetTiltQuadRecord(WmfObjectBase record)
    {
        // vectorMaskPoint is replaced by a new array read from the record's children.
        this.lanTiltQuad = (ChildContainerRecord)record;
        this.vectorMaskPoint = ToDoubleArray(this.lanTiltQuad);
    }

    private void SetCornerPointsRecord(WmfObjectBase record)
    {
        // SetMatrix writes the same values back into the record before it updates the base matrix.
        this.lanCornerPoints = (ChildContainerRecord)record;
        this.SetMatrix(ToDoubleArray(this.lanCornerPoints));
    }

    private void SetDividerGroup(WmfObjectBase record)
    {
        NamedGroupRecord group = (NamedGroupRecord)record;
        // Finding the divider group marks the section present, as the group-id record does.
        this.hasVectorMaskSection = true;
        this.ApplyHandlers(StringTable.GetString(1522736346), group.GetChildren(), new Dictionary<string, Action<WmfObjectBase>>
        {
            { StringTable.GetString(1522734212), a => this.dividerTypeRecord = (HeaderRecord2)a },
            { StringTable.GetString(1522734219), this.SetDividerKeyRecord }
        });
    }

    private void SetPositionGroup(WmfObjectBase record)
    {
        NamedGroupRecord group = (NamedGroupRecord)record;
        this.ApplyHandlers(StringTable.GetString(1522721097), group.GetChildren(), new Dictionary<string, Action<WmfObjectBase>>
        {
            { StringTable.GetString(1522731516), a => this.positionXRecord = (EmfPlusDoubleRecord)a },
            { StringTable.GetString(1522731489), this.SetPositionYRecord }
        });
    }

    private void SetCurveGroup(WmfObjectBase record)
    {
        NamedGroupRecord group = (NamedGroupRecord)record;
        this.ApplyHandlers(StringTable.GetString(1522731295), group.GetChildren(), new Dictionary<string, Action<WmfObjectBase>>
        {
            { StringTable.GetString(1522731325), a => this.curveStartRecord = (HeaderRecord2)a },
            { StringTable.GetString(1522731309), this.SetCurveEndRecord }
        });
    }

    private void SetRangeGroup(WmfObjectBase record)
    {
        NamedGroupRecord group = (NamedGroupRecord)record;
        this.ApplyHandlers(StringTable.GetString(1522731276), group.GetChildren(), new Dictionary<string, Action<WmfObjectBase>>
        {
            { StringTable.GetString(1522731325), this.SetRangeStartRecord },
            { StringTable.GetString(1522731309), this.SetRangeEndRecord }
        });
    }

    private void SetLinkedIdRecord(WmfObjectBase record)
    {
        this.linkedIdRecord = (StringRecordObject)record;
        // Trailing null characters are trimmed before parsing. Text that is not a Guid makes the
        // Guid constructor throw FormatException.
        this.linkedId = new Guid(this.linkedIdRecord.GetText().TrimEnd('\0'));
    }

    private void SetIdRecord(WmfObjectBase record)
    {
        this.idRecord = (StringRecordObject)record;
        // Calls base.SetId rather than the override, so reading the record does not rewrite its
        // text.
        base.SetId(new Guid(this.idRecord.GetText().TrimEnd('\0')));
    }

    private void SetFlagsRecord(WmfObjectBase record)
    {
        this.flagsRecord = (HeaderRecord2)record;
    }

    private void SetBlendModeRecord(WmfObjectBase record)
    {
        this.blendModeRecord = (HeaderRecord2)record;
    }

    private void SetHeightRecord(WmfObjectBase record)
    {
        this.heightRecord = (HeaderRecord2)record;
    }

    private void SetDisposalRecord(WmfObjectBase record)
    {
        this.disposalRecord = (HeaderRecord2)record;
    }

    private void SetResolutionRecord(WmfObjectBase record)
    {
        this.resolutionRecord = (NumberProperty)record;
    }

    private void SetGroupIdRecord(WmfObjectBase record)
    {
        this.groupIdRecord = (HeaderRecord2)record;
        // The group-id record alone is enough to mark the section present.
        this.hasVectorMaskSection = true;
    }

    private void SetDividerKeyRecord(WmfObjectBase record)
    {
        this.dividerKeyRecord = (HeaderRecord2)record;
    }

    private void SetPositionYRecord(WmfObjectBase record)
    {
        this.positionYRecord = (EmfPlusDoubleRecord)record;
    }

    private void SetCurveEndRecord(WmfObjectBase record)
    {
        this.curveEndRecord = (HeaderRecord2)record;
    }

    private void SetRangeStartRecord(WmfObjectBase record)
    {
        this.rangeStartRecord = (HeaderRecord2)record;
    }

    private void SetRangeEndRecord(WmfObjectBase record)
    {
        this.rangeEndRecord = (HeaderRecord2)record;
    }
}
