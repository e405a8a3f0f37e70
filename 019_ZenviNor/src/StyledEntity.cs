/// <summary>
/// Gives an image-options entity typed properties that are stored as a tree of named records, and
/// writes those records out as a padded body. ResetSubBlocks builds a default record list, keeps a
/// field reference to each record, and passes the list to SetItems. SetItems runs BindItems, which
/// walks the list by record name and points every field at the matching record. After any SetItems
/// the fields therefore refer into the current item tree. The getters and setters read and write
/// through those records, so changes show up in what WriteBody serializes. The optional index
/// records may be absent; their accessors then return -1 and accept only -1.
/// </summary>
[StringValue]
internal abstract class StyledEntity : ImageOptionsBase3, IPersistable, IDocumentSettings
{
    /// <summary>
    /// Chooses whether ResetSubBlocks adds the optional index record and index group. BindItems
    /// later sets it again from what the item list actually holds.
    /// </summary>
    private bool hasOptionalGroup;
    /// <summary>
    /// The eight entries match the eight ScaleRecords that CreateDoubleValuesList builds, so after
    /// a reset SetDoubleValues only accepts arrays of length 8.
    /// </summary>
    private double[] doubleValues;
    /// <summary>
    /// The top-level record list that WriteBody serializes; set only through SetItems, so the field
    /// references are always rebound.
    /// </summary>
    private ContainerSegment[] items;
    private IntegerRecord indexMinRecord;
    private IntegerRecord indexMaxRecord;
    /// <summary>
    /// The block whose children back GetLayersCore and SetLayersCore.
    /// </summary>
    private PsdResourceBlock headerGroup;
    private NamedRecord identifierRecord;
    private System.Guid uniqueId;
    private NamedRecord uniqueIdRecord;
    private IntegerRecord orderRecord;
    private IntegerRecord widthRecord;
    private IntegerRecord tertiaryIndexRecord;
    private IntegerRecord quaternaryIndexRecord;
    private IntegerRecord heightRecord;
    private IntegerRecord layoutRecord;
    /// <summary>
    /// Each child of these two groups is a ScaleRecord named by its index ("0", "1", ...), holding
    /// one array element.
    /// </summary>
    private EntityGroup3 offsetsGroup;
    private EntityGroup3 doubleValuesGroup;
    private ParameterRecord pointRecord;
    private IntegerRecord optionalIndexRecord;
    private ScaleRecord widthScaleRecord;
    private ScaleRecord heightScaleRecord;
    private IntegerRecord offsetStartRecord;
    private IntegerRecord offsetEndRecord;
    private IntegerRecord spanStartRecord;
    private IntegerRecord spanEndRecord;

    /// <summary>
    /// The display name and channel count are applied here, but no record exists until
    /// ResetSubBlocks runs. Until then the record-backed accessors would dereference null fields.
    /// </summary>
    internal StyledEntity(System.Guid identifier, bool flag, bool hasOptionalGroup) : base(identifier, flag)
    {
        this.SetDisplayName(new CadName(ResourceStrings2.GetString(-923330112)));
        this.SetChannelCount(4);
        this.hasOptionalGroup = hasOptionalGroup;
        this.doubleValues = new double[8];
    }

    /// <summary>
    /// Same setup as the other constructor, except the optional index group is requested by
    /// default.
    /// </summary>
    internal StyledEntity()
    {
        this.SetDisplayName(new CadName(ResourceStrings2.GetString(-923330112)));
        this.SetChannelCount(4);
        this.hasOptionalGroup = true;
        this.doubleValues = new double[8];
    }

    /// <summary>
    /// These three keys are the same strings used for the index group, the tertiary index record
    /// and the optional index record in BindItems. These are the records whose presence varies.
    /// </summary>
    internal static readonly string[] DefaultKeys = new string[]
    {
        ResourceStrings2.GetString(-923794907),
        ResourceStrings2.GetString(-923790406),
        ResourceStrings2.GetString(-923790449)
    };

    /// <summary>
    /// With no index group bound, -1 stands for "not present" instead of throwing.
    /// </summary>
    public int GetIndexMin()
    {
        if (this.indexMinRecord != null)
        {
            return this.indexMinRecord.GetValue();
        }

        return -1;
    }

    /// <summary>
    /// An absent record accepts only -1, the value the getter already reports for it. Any other
    /// value throws FormatException, so the entity never claims to store a value it cannot write.
    /// </summary>
    public void SetIndexMin(int value)
    {
        if (this.indexMinRecord == null)
        {
            if (value != -1)
            {
                throw new System.FormatException(ResourceStrings2.GetString(-923790444));
            }

            return;
        }

        this.indexMinRecord.SetValue(value);
    }

    public int GetIndexMax()
    {
        if (this.indexMaxRecord != null)
        {
            return this.indexMaxRecord.GetValue();
        }

        return -1;
    }

    /// <summary>
    /// Same rule as SetIndexMin: without the index group only -1 is accepted.
    /// </summary>
    internal void SetIndexMax(int value)
    {
        if (this.indexMaxRecord == null)
        {
            if (value != -1)
            {
                throw new System.FormatException(ResourceStrings2.GetString(-923790510));
            }

            return;
        }

        this.indexMaxRecord.SetValue(value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override System.Guid GetIdentifier() => base.GetIdentifier();

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetIdentifier(System.Guid value)
    {
        base.SetIdentifier(value);
        this.identifierRecord.SetLabel(value.ToString() + ResourceStrings2.GetString(-923292694));
    }

    [System.Runtime.CompilerServices.SpecialName]
    public System.Guid GetUniqueId() => this.uniqueId;

    /// <summary>
    /// Keeps the field and the record label in step. OnUniqueIdRecord reverses this when items are
    /// rebound.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void SetUniqueId(System.Guid value)
    {
        this.uniqueId = value;
        this.uniqueIdRecord.SetLabel(value.ToString() + ResourceStrings2.GetString(-923292694));
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetOrder() => this.orderRecord.GetValue();

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetOrder(int value) => this.orderRecord.SetValue(value);

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetWidth() => this.widthRecord.GetValue();

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetWidth(int value) => this.widthRecord.SetValue(value);

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetHeight() => this.heightRecord.GetValue();

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetHeight(int value) => this.heightRecord.SetValue(value);

    /// <summary>
    /// The stored integer is cast to ColorKind without a range check, so an unknown value read from
    /// a file comes back as an undefined enum value.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override ColorKind GetLayout() => (ColorKind)this.layoutRecord.GetValue();

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetLayout(ColorKind value) => this.layoutRecord.SetValue((int)value);

    [System.Runtime.CompilerServices.SpecialName]
    public override double[] GetOffsets() => base.GetOffsets();

    /// <summary>
    /// The values are copied into the record group first. If the lengths differ, CopyValuesTo
    /// throws before the base array changes, so base and records stay consistent.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override void SetOffsets(double[] value)
    {
        CopyValuesTo(this.offsetsGroup, value);
        base.SetOffsets(value);
    }

    /// <summary>
    /// Returns the stored array reference; editing it does not update doubleValuesGroup, so use
    /// SetDoubleValues to persist changes.
    /// </summary>
    public double[] GetDoubleValues() => this.doubleValues;

    /// <summary>
    /// As with SetOffsets, the length check in CopyValuesTo runs before the field is replaced.
    /// </summary>
    public void SetDoubleValues(double[] value)
    {
        CopyValuesTo(this.doubleValuesGroup, value);
        this.doubleValues = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetId()
    {
        return 943868237;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetCrc()
    {
        // The constants line up with WriteBody's fixed-width fields: the 4-byte tag, kind and bit
        // depth (12) and the 4-byte item count (4). For example, a label measuring 10 and a
        // display name of size 8 give 12+10+4+8 = 34 before item counts are added and Align is
        // applied.
        int num = 12 + PsdStreamHelper.MeasureUnicodeString(this.GetLabel()) + 4 + this.GetDisplayName().GetSize();
        num = this.AddItemSizes(num);
        return StreamPaddingHelper.Align(num);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFlags()
    {
        return 10;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ContainerSegment[] GetItems() => this.items;

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetItems(ContainerSegment[] value)
    {
        // A null list is refused here because BindItems and WriteBody both walk it.
        if (value == null)
        {
            throw new System.FormatException(ResourceStrings2.GetString(-923790568));
        }

        this.items = value;
        this.BindItems();
    }

    /// <summary>
    /// Unlike the index records, a missing tertiary record throws on read as well as on write, with
    /// no -1 fallback.
    /// </summary>
    public int GetTertiaryIndex()
    {
        if (this.tertiaryIndexRecord == null)
        {
            throw new System.FormatException(ResourceStrings2.GetString(-923790141));
        }

        return this.tertiaryIndexRecord.GetValue();
    }

    public void SetTertiaryIndex(int value)
    {
        if (this.tertiaryIndexRecord == null)
        {
            throw new System.FormatException(ResourceStrings2.GetString(-923790141));
        }

        this.tertiaryIndexRecord.SetValue(value);
    }

    /// <summary>
    /// These accessors assume the record was bound; none of them checks for null.
    /// </summary>
    public int GetQuaternaryIndexValue() => this.quaternaryIndexRecord.GetValue();

    public void SetQuaternaryIndexValue(int value) => this.quaternaryIndexRecord.SetValue(value);

    public double GetPointScale() => this.pointRecord.GetWidth();

    public void SetPointScale(double value) => this.pointRecord.SetWidth(value);

    public MeasureUnit GetPointUnit() => this.pointRecord.GetCurve();

    public void SetPointUnit(MeasureUnit value) => this.pointRecord.SetCurve(value);

    /// <summary>
    /// Follows the same -1 convention as GetIndexMin for the optional record.
    /// </summary>
    public int GetOptionalIndex()
    {
        if (this.optionalIndexRecord != null)
        {
            return this.optionalIndexRecord.GetValue();
        }

        return -1;
    }

    /// <summary>
    /// Only -1 is accepted when the optional record is absent.
    /// </summary>
    public void SetOptionalIndex(int value)
    {
        if (this.optionalIndexRecord == null)
        {
            if (value != -1)
            {
                throw new System.FormatException(ResourceStrings2.GetString(-923790208));
            }

            return;
        }

        this.optionalIndexRecord.SetValue(value);
    }

    /// <summary>
    /// Reads the scale record, which is separate from the integer widthRecord behind GetWidth.
    /// </summary>
    public double GetWidth3() => this.widthScaleRecord.GetScale();

    /// <summary>
    /// This double overload writes widthScaleRecord, while SetWidth(int) writes widthRecord. An int
    /// argument binds to the int overload, so pass a double to reach the scale.
    /// </summary>
    public void SetWidth(double value) => this.widthScaleRecord.SetScale(value);

    public double GetHeight3() => this.heightScaleRecord.GetScale();

    public void SetHeight(double value) => this.heightScaleRecord.SetScale(value);

    public int GetOffsetStart() => this.offsetStartRecord.GetValue();

    public void SetOffsetStart(int value) => this.offsetStartRecord.SetValue(value);

    public int GetOffsetEnd() => this.offsetEndRecord.GetValue();

    public void SetOffsetEnd(int value) => this.offsetEndRecord.SetValue(value);

    public int GetSpanStart() => this.spanStartRecord.GetValue();

    public void SetSpanStart(int value) => this.spanStartRecord.SetValue(value);

    public int GetSpanEnd() => this.spanEndRecord.GetValue();

    public void SetSpanEnd(int value) => this.spanEndRecord.SetValue(value);

    [System.Runtime.CompilerServices.SpecialName]
    internal override ContainerSegment[] GetLayersCore() => this.headerGroup.GetChildren();

    [System.Runtime.CompilerServices.SpecialName]
    internal override void SetLayersCore(ContainerSegment[] value)
    {
        this.headerGroup.SetChildren(value);
        base.SetLayersCore(value);
    }

    /// <summary>
    /// The header is written before the start position is taken, so padding covers only the body
    /// that follows it.
    /// </summary>
    public override void WriteBody(ZenviNor.StreamContainer stream, int version)
    {
        this.WriteOwnHeader(stream);
        long num = stream.Position;
        PsdStreamHelper.WriteFixedString(stream, ResourceStrings2.GetString(-923790272), 4);
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(this.GetKind()));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(this.GetBitDepth()));
        PsdStreamHelper.WriteLengthPrefixedUnicode(stream, this.GetLabel());
        this.GetDisplayName().WriteTo(stream);
        // Layout: 4-byte tag, big-endian kind and bit depth, length-prefixed label, display name,
        // then a 4-byte item count followed by each item.
        if (this.GetItems() != null)
        {
            stream.Write(BigEndianConverter.Int32ToBigEndianBytes(this.GetItems().Length));
            foreach (ContainerSegment segment in this.GetItems())
            {
                segment.Load(stream);
            }
        }
        else
        {
            // A null item list still takes a 4-byte count field, written as zero, so the layout
            // stays fixed.
            stream.Write(new byte[4]);
        }

        // Pads from the position taken after the header, so the pad depends only on the body
        // length.
        StreamPaddingHelper.PadStream(stream, num);
    }

    /// <summary>
    /// Turns a group of ScaleRecords back into an array in child order; it is the reverse of
    /// CopyValuesTo.
    /// </summary>
    internal static double[] ReadValues(EntityGroup3 group)
    {
        if (group == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923790251));
        }

        var array = new double[group.ChildCount()];
        for (var i = 0; i < group.ChildCount(); i++)
        {
            // The cast assumes every child is a ScaleRecord, which holds for groups built by
            // CreateOffsetsList and CreateDoubleValuesList.
            var v = (ScaleRecord)(group.GetChildren()[i]);
            array[i] = v.GetScale();
        }

        return array;
    }

    /// <summary>
    /// Writes values into the existing child records in place. It never adds or removes records, so
    /// the group size stays fixed.
    /// </summary>
    internal static void CopyValuesTo(EntityGroup3 group, double[] values)
    {
        if (group == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923790246));
        }

        if (values == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923790289));
        }

        // A length mismatch throws FormatException before any record is changed, so a failed call
        // leaves the group as it was.
        if (group.ChildCount() != values.Length)
        {
            throw new System.FormatException(ResourceStrings2.GetString(-923790284));
        }

        for (var i = 0; i < group.ChildCount(); i++)
        {
            ((ScaleRecord)(group.GetChildren()[i])).SetScale(values[i]);
        }
    }

    /// <summary>
    /// Rebuilds every record with default values and passes the list through SetItems, so the
    /// fields are rebound by name rather than kept from the local assignments.
    /// </summary>
    internal override void ResetSubBlocks()
    {
        // Capacity 17 matches the full list: fifteen records always added plus the two optional
        // ones.
        var list = new System.Collections.Generic.List<ContainerSegment>(17);
        var identifier = new NamedRecord(new CadName(ResourceStrings2.GetString(-923670842)));
        identifier.SetLabel(this.GetIdentifier().ToString());
        this.identifierRecord = identifier;
        list.Add(identifier);
        var unique = new NamedRecord(new CadName(ResourceStrings2.GetString(-923789880)));
        unique.SetLabel(this.uniqueId.ToString());
        this.uniqueIdRecord = unique;
        list.Add(unique);
        list.Add(this.orderRecord = new IntegerRecord(new CadName(ResourceStrings2.GetString(-923789861))));
        this.orderRecord.SetValue(1);
        list.Add(this.widthRecord = new IntegerRecord(new CadName(ResourceStrings2.GetString(-923789920))));
        this.widthRecord.SetValue(1);
        list.Add(this.tertiaryIndexRecord = new IntegerRecord(new CadName(ResourceStrings2.GetString(-923790406))));
        this.tertiaryIndexRecord.SetValue(1);
        list.Add(this.CreateOffsetGroup());
        list.Add(this.CreateSpanGroup());
        list.Add(this.quaternaryIndexRecord = new IntegerRecord(new CadName(ResourceStrings2.GetString(-923789889))));
        this.quaternaryIndexRecord.SetValue(1);
        list.Add(this.heightRecord = new IntegerRecord(new CadName(ResourceStrings2.GetString(-923674992))));
        this.heightRecord.SetValue(16);
        list.Add(this.layoutRecord = new IntegerRecord(new CadName(ResourceStrings2.GetString(-923390619))));
        this.layoutRecord.SetValue(0);
        list.Add(this.CreateOffsetsList());
        list.Add(this.CreateDoubleValuesList());
        list.Add(this.CreateHeaderGroup());
        list.Add(this.CreateScaleGroup());
        var point = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923789938)));
        point.SetWidth(72.0);
        point.SetCurve(MeasureUnit.Density);
        this.pointRecord = point;
        list.Add(point);
        // When requested, the optional record starts at -1 and the index group is appended at the
        // end of the list.
        if (this.hasOptionalGroup)
        {
            list.Add(this.optionalIndexRecord = new IntegerRecord(new CadName(ResourceStrings2.GetString(-923790449))));
            this.optionalIndexRecord.SetValue(-1);
            list.Add(this.CreateIndexGroup());
        }
        else
        {
            // Clears these fields so that the -1 fallbacks apply; BindItems clears them again
            // anyway.
            this.optionalIndexRecord = null;
            this.indexMinRecord = null;
            this.indexMaxRecord = null;
        }

        // BindItems re-derives hasOptionalGroup from the list: true only if the optional record or
        // the index group is present.
        this.SetItems(list.ToArray());
    }

    /// <summary>
    /// Sets the bounds, the integer width and height, and the offsets, then copies the same offsets
    /// into the double values.
    /// </summary>
    internal void SetBounds4(ZenviNor.Rectangle bounds)
    {
        this.SetBounds(bounds);
        this.SetWidth(bounds.Width);
        this.SetHeight(bounds.Height);
        // SetOffsets requires the quadrilateral array to have as many entries as offsetsGroup,
        // otherwise FormatException.
        this.SetOffsets(new Quadrilateral(bounds).ToArray());
        // The offsets array is pushed into doubleValuesGroup too, which again requires matching
        // lengths.
        this.SetDoubleValues(this.GetOffsets());
    }

    /// <summary>
    /// Adds each non-null item's GetRecordCount to the given size and skips null entries; a null
    /// list adds nothing.
    /// </summary>
    private int AddItemSizes(int size)
    {
        if (this.GetItems() != null)
        {
            foreach (ContainerSegment segment in this.GetItems())
            {
                if (segment != null)
                {
                    size += segment.GetRecordCount();
                }
            }
        }

        return size;
    }

    /// <summary>
    /// The children share their names with those in CreateOffsetGroup; only the enclosing group
    /// name tells the two apart in BindItems.
    /// </summary>
    private PsdResourceBlock CreateSpanGroup()
    {
        var start = new IntegerRecord(new CadName(ResourceStrings2.GetString(-923789933)));
        start.SetValue(0);
        this.spanStartRecord = start;
        var end = new IntegerRecord(new CadName(ResourceStrings2.GetString(-923789981)));
        end.SetValue(600);
        this.spanEndRecord = end;
        return new PsdResourceBlock(new CadName(ResourceStrings2.GetString(-923789967)), new CadName(ResourceStrings2.GetString(-923330112)), ResourceStrings2.GetString(-923292694), new ContainerSegment[]
        {
            this.spanStartRecord,
            this.spanEndRecord
        });
    }

    /// <summary>
    /// Defaults 0 and 600, the same as the span group.
    /// </summary>
    private PsdResourceBlock CreateOffsetGroup()
    {
        var start = new IntegerRecord(new CadName(ResourceStrings2.GetString(-923789933)));
        start.SetValue(0);
        this.offsetStartRecord = start;
        var end = new IntegerRecord(new CadName(ResourceStrings2.GetString(-923789981)));
        end.SetValue(600);
        this.offsetEndRecord = end;
        return new PsdResourceBlock(new CadName(ResourceStrings2.GetString(-923790014)), new CadName(ResourceStrings2.GetString(-923330112)), ResourceStrings2.GetString(-923292694), new ContainerSegment[]
        {
            this.offsetStartRecord,
            this.offsetEndRecord
        });
    }

    /// <summary>
    /// Both scales start at 0.0; this block is routed to OnScaleGroup when rebinding.
    /// </summary>
    private PsdResourceBlock CreateScaleGroup()
    {
        var scaleX = new ScaleRecord(new CadName(ResourceStrings2.GetString(-923789998)));
        scaleX.SetScale(0.0);
        this.widthScaleRecord = scaleX;
        var scaleY = new ScaleRecord(new CadName(ResourceStrings2.GetString(-923790041)));
        scaleY.SetScale(0.0);
        this.heightScaleRecord = scaleY;
        return new PsdResourceBlock(new CadName(ResourceStrings2.GetString(-923791960)), new CadName(ResourceStrings2.GetString(-923792788)), ResourceStrings2.GetString(-923292694), new ContainerSegment[]
        {
            this.widthScaleRecord,
            this.heightScaleRecord
        });
    }

    /// <summary>
    /// Both bounds start at -1, the same value the getters report when the group is absent.
    /// </summary>
    private PsdResourceBlock CreateIndexGroup()
    {
        var min = new IntegerRecord(new CadName(ResourceStrings2.GetString(-923788317)));
        min.SetValue(-1);
        this.indexMinRecord = min;
        var max = new IntegerRecord(new CadName(ResourceStrings2.GetString(-923788298)));
        max.SetValue(-1);
        this.indexMaxRecord = max;
        return new PsdResourceBlock(new CadName(ResourceStrings2.GetString(-923794907)), new CadName(ResourceStrings2.GetString(-923330112)), ResourceStrings2.GetString(-923292694), new ContainerSegment[]
        {
            this.indexMinRecord,
            this.indexMaxRecord
        });
    }

    /// <summary>
    /// One ScaleRecord per current offset, named by its index. GetOffsets must return an array
    /// here.
    /// </summary>
    private EntityGroup3 CreateOffsetsList()
    {
        var num = this.GetOffsets().Length;
        ContainerSegment[] array = new ContainerSegment[num];
        for (var i = 0; i < num; i++)
        {
            var record = new ScaleRecord(new CadName(i.ToString()));
            record.SetScale(this.GetOffsets()[i]);
            array[i] = record;
        }

        this.offsetsGroup = new EntityGroup3(new CadName(ResourceStrings2.GetString(-923692406)));
        this.offsetsGroup.SetChildren(array);
        return this.offsetsGroup;
    }

    /// <summary>
    /// Uses doubleValues as it stands, so the group size follows that array's length (8 from the
    /// constructors).
    /// </summary>
    private EntityGroup3 CreateDoubleValuesList()
    {
        var num = this.doubleValues.Length;
        ContainerSegment[] array = new ContainerSegment[num];
        for (var i = 0; i < num; i++)
        {
            var record = new ScaleRecord(new CadName(i.ToString()));
            record.SetScale(this.doubleValues[i]);
            array[i] = record;
        }

        this.doubleValuesGroup = new EntityGroup3(new CadName(ResourceStrings2.GetString(-923790036)));
        this.doubleValuesGroup.SetChildren(array);
        return this.doubleValuesGroup;
    }

    /// <summary>
    /// The default layers go both into the block and straight to the base, so GetLayersCore and the
    /// base agree from the start.
    /// </summary>
    private PsdResourceBlock CreateHeaderGroup()
    {
        var array = this.BuildDefaultLayers();
        this.headerGroup = new PsdResourceBlock(new CadName(ResourceStrings2.GetString(-923787413), false), new CadName(ResourceStrings2.GetString(-923787413), false), ResourceStrings2.GetString(-923292694), array);
        base.SetLayersCore(array);
        return this.headerGroup;
    }

    /// <summary>
    /// Resets layer state and the optional fields before dispatch, so records missing from the new
    /// list stay null instead of pointing into the old one.
    /// </summary>
    private void BindItems()
    {
        this.InitializeLayerMap();
        this.hasOptionalGroup = false;
        this.optionalIndexRecord = null;
        this.indexMinRecord = null;
        this.indexMaxRecord = null;
        // Each item is routed by record name to a handler that stores it in its field. The nested
        // groups get their own dispatch in OnOffsetGroup, OnSpanGroup, OnScaleGroup and
        // OnIndexGroup.
        this.ApplyLayers(ResourceStrings2.GetString(-923292694), this.GetItems(), new System.Collections.Generic.Dictionary<string, System.Action<ContainerSegment>>
        {
            {
                ResourceStrings2.GetString(-923670842),
                new System.Action<ContainerSegment>(this.OnIdentifierRecord)
            },
            {
                ResourceStrings2.GetString(-923789880),
                new System.Action<ContainerSegment>(this.OnUniqueIdRecord)
            },
            {
                ResourceStrings2.GetString(-923789861),
                new System.Action<ContainerSegment>(this.OnOrderRecord)
            },
            {
                ResourceStrings2.GetString(-923789920),
                new System.Action<ContainerSegment>(this.OnWidthRecord)
            },
            {
                ResourceStrings2.GetString(-923790406),
                new System.Action<ContainerSegment>(this.OnTertiaryIndexRecord)
            },
            {
                ResourceStrings2.GetString(-923790014),
                new System.Action<ContainerSegment>(this.OnOffsetGroup)
            },
            {
                ResourceStrings2.GetString(-923789967),
                new System.Action<ContainerSegment>(this.OnSpanGroup)
            },
            {
                ResourceStrings2.GetString(-923789889),
                new System.Action<ContainerSegment>(delegate(ContainerSegment segment)
                {
                    this.quaternaryIndexRecord = (IntegerRecord)segment;
                })
            },
            {
                ResourceStrings2.GetString(-923674992),
                new System.Action<ContainerSegment>(delegate(ContainerSegment segment)
                {
                    this.heightRecord = (IntegerRecord)segment;
                })
            },
            {
                ResourceStrings2.GetString(-923390619),
                new System.Action<ContainerSegment>(delegate(ContainerSegment segment)
                {
                    this.layoutRecord = (IntegerRecord)segment;
                })
            },
            {
                ResourceStrings2.GetString(-923692406),
                new System.Action<ContainerSegment>(this.OnOffsetsList)
            },
            {
                ResourceStrings2.GetString(-923790036),
                new System.Action<ContainerSegment>(delegate(ContainerSegment segment)
                {
                    // Reloads the cached array from the bound records, so its length now follows
                    // the loaded group.
                    this.doubleValuesGroup = (EntityGroup3)segment;
                    this.doubleValues = StyledEntity.ReadValues(this.doubleValuesGroup);
                })
            },
            {
                ResourceStrings2.GetString(-923787413),
                new System.Action<ContainerSegment>(this.OnHeaderGroup)
            },
            {
                ResourceStrings2.GetString(-923791960),
                new System.Action<ContainerSegment>(this.OnScaleGroup)
            },
            {
                ResourceStrings2.GetString(-923789938),
                new System.Action<ContainerSegment>(this.OnPointRecord)
            },
            {
                ResourceStrings2.GetString(-923790449),
                new System.Action<ContainerSegment>(this.OnOptionalIndexRecord)
            },
            {
                ResourceStrings2.GetString(-923794907),
                new System.Action<ContainerSegment>(this.OnIndexGroup)
            }
        }, StyledEntity.DefaultKeys);
    }

    /// <summary>
    /// Passes through SetOffsets so the base offsets are refreshed. The write-back to the same
    /// group cannot fail, because the array was read from it.
    /// </summary>
    private void OnOffsetsList(ContainerSegment segment)
    {
        this.offsetsGroup = (EntityGroup3)segment;
        this.SetOffsets(StyledEntity.ReadValues(this.offsetsGroup));
    }

    /// <summary>
    /// Finding the index group marks the optional part present even if no optional index record was
    /// seen.
    /// </summary>
    private void OnIndexGroup(ContainerSegment segment)
    {
        var block = (PsdResourceBlock)segment;
        this.hasOptionalGroup = true;
        this.ApplyLayers(ResourceStrings2.GetString(-923794907), block.GetChildren(), new System.Collections.Generic.Dictionary<string, System.Action<ContainerSegment>>
        {
            {
                ResourceStrings2.GetString(-923788317),
                new System.Action<ContainerSegment>(delegate(ContainerSegment child)
                {
                    this.indexMinRecord = (IntegerRecord)child;
                })
            },
            {
                ResourceStrings2.GetString(-923788298),
                new System.Action<ContainerSegment>(delegate(ContainerSegment child)
                {
                    this.indexMaxRecord = (IntegerRecord)child;
                })
            }
        });
    }

    /// <summary>
    /// Width and height scale records are bound by name inside the scale block.
    /// </summary>
    private void OnScaleGroup(ContainerSegment segment)
    {
        var block = (PsdResourceBlock)segment;
        this.ApplyLayers(ResourceStrings2.GetString(-923791960), block.GetChildren(), new System.Collections.Generic.Dictionary<string, System.Action<ContainerSegment>>
        {
            {
                ResourceStrings2.GetString(-923789998),
                new System.Action<ContainerSegment>(this.OnWidthScaleRecord)
            },
            {
                ResourceStrings2.GetString(-923790041),
                new System.Action<ContainerSegment>(delegate(ContainerSegment child)
                {
                    this.heightScaleRecord = (ScaleRecord)child;
                })
            }
        });
    }

    /// <summary>
    /// The block is stored first because RegisterLayerHandlers runs afterwards and GetLayersCore
    /// reads from it.
    /// </summary>
    private void OnHeaderGroup(ContainerSegment segment)
    {
        this.headerGroup = (PsdResourceBlock)segment;
        this.RegisterLayerHandlers();
    }

    /// <summary>
    /// Binds the span's start and end records within this block's scope.
    /// </summary>
    private void OnSpanGroup(ContainerSegment segment)
    {
        var block = (PsdResourceBlock)segment;
        this.ApplyLayers(ResourceStrings2.GetString(-923789967), block.GetChildren(), new System.Collections.Generic.Dictionary<string, System.Action<ContainerSegment>>
        {
            {
                ResourceStrings2.GetString(-923789933),
                new System.Action<ContainerSegment>(this.OnSpanStartRecord)
            },
            {
                ResourceStrings2.GetString(-923789981),
                new System.Action<ContainerSegment>(delegate(ContainerSegment child)
                {
                    this.spanEndRecord = (IntegerRecord)child;
                })
            }
        });
    }

    /// <summary>
    /// Binds the offset start and end records, which use the same names as the span children.
    /// </summary>
    private void OnOffsetGroup(ContainerSegment segment)
    {
        var block = (PsdResourceBlock)segment;
        this.ApplyLayers(ResourceStrings2.GetString(-923790014), block.GetChildren(), new System.Collections.Generic.Dictionary<string, System.Action<ContainerSegment>>
        {
            {
                ResourceStrings2.GetString(-923789933),
                new System.Action<ContainerSegment>(this.OnOffsetStartRecord)
            },
            {
                ResourceStrings2.GetString(-923789981),
                new System.Action<ContainerSegment>(this.OnOffsetEndRecord)
            }
        });
    }

    /// <summary>
    /// Trailing NUL characters are trimmed before parsing. A label that still is not a valid Guid
    /// makes the Guid constructor throw FormatException.
    /// </summary>
    private void OnUniqueIdRecord(ContainerSegment segment)
    {
        this.uniqueIdRecord = (NamedRecord)segment;
        this.uniqueId = new System.Guid(this.uniqueIdRecord.GetLabel().TrimEnd(new char[1]));
    }

    /// <summary>
    /// Calls base.SetIdentifier instead of this class's override, which would rewrite the label of
    /// the record just read.
    /// </summary>
    private void OnIdentifierRecord(ContainerSegment segment)
    {
        this.identifierRecord = (NamedRecord)segment;
        base.SetIdentifier(new System.Guid(this.identifierRecord.GetLabel().TrimEnd(new char[1])));
    }

    private void OnOrderRecord(ContainerSegment segment)
    {
        this.orderRecord = (IntegerRecord)segment;
    }

    private void OnWidthRecord(ContainerSegment segment)
    {
        this.widthRecord = (IntegerRecord)segment;
    }

    private void OnTertiaryIndexRecord(ContainerSegment segment)
    {
        this.tertiaryIndexRecord = (IntegerRecord)segment;
    }

    private void OnPointRecord(ContainerSegment segment)
    {
        this.pointRecord = (ParameterRecord)segment;
    }

    /// <summary>
    /// The optional record alone is enough to mark the optional part present.
    /// </summary>
    private void OnOptionalIndexRecord(ContainerSegment segment)
    {
        this.optionalIndexRecord = (IntegerRecord)segment;
        this.hasOptionalGroup = true;
    }

    private void OnWidthScaleRecord(ContainerSegment segment)
    {
        this.widthScaleRecord = (ScaleRecord)segment;
    }

    private void OnSpanStartRecord(ContainerSegment segment)
    {
        this.spanStartRecord = (IntegerRecord)segment;
    }

    private void OnOffsetStartRecord(ContainerSegment segment)
    {
        this.offsetStartRecord = (IntegerRecord)segment;
    }

    private void OnOffsetEndRecord(ContainerSegment segment)
    {
        this.offsetEndRecord = (IntegerRecord)segment;
    }
}
