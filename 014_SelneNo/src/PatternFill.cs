[Tag]
internal sealed class PatternFill : FillDescriptor, IPatternFill, IFillable
{
    private string pointType;

    private string patternName;

    private string patternId;

    private SelneNo.Color color;

    private int[] patternData;

    private int patternWidth;

    private int patternHeight;

    /// <summary>
    /// By default the fill is linked, scaled to 100 and aligned with the layer.
    /// </summary>
    private bool linked = true;

    private double scale = 100d;

    private Offset3 offset = new Offset3();

    private bool alignWithLayer = true;

    internal PatternFill()
    {
    }

    /// <summary>
    /// Like most setters here, this raises Changed only when the value actually differs.
    /// </summary>
    public SelneNo.Color Color
    {
        get { return color; }

        set
        {
            if (color != value) {
                color = value;

                RaiseChanged();
            }
        }
    }

    public override FillKind FillType
    {
        get { return FillKind.Pattern; }
    }

    public bool Linked
    {
        get { return linked; }

        set
        {
            if (linked != value) {
                linked = value;

                RaiseChanged();
            }
        }
    }

    public double Scale
    {
        get { return scale; }

        set
        {
            // A difference of 1e-05 or less counts as equal and raises nothing. The offset setters
            // use the same rule.
            if (System.Math.Abs(scale - value) > 1e-05) {
                scale = value;

                RaiseChanged();
            }
        }
    }

    public bool AlignWithLayer
    {
        get { return alignWithLayer; }

        set
        {
            // Unlike the other setters, this one raises Changed even when the value is unchanged.
            alignWithLayer = value;

            RaiseChanged();
        }
    }

    public string PointType
    {
        get { return pointType; }

        set
        {
            if (pointType != value) {
                pointType = value;

                RaiseChanged();
            }
        }
    }

    public string PatternName
    {
        get { return patternName; }

        set
        {
            if (patternName != value) {
                patternName = value;

                RaiseChanged();
            }
        }
    }

    public string PatternId
    {
        get { return patternId; }

        set
        {
            if (patternId != value) {
                patternId = value;

                RaiseChanged();
            }
        }
    }

    public int HorizontalOffset
    {
        // Math.Round rounds halves to even, so 2.5 reads back as 2 and 3.5 as 4.
        get { return (int)System.Math.Round(offset.Horizontal); }

        set
        {
            if (System.Math.Abs(offset.Horizontal - value) > 1e-05) {
                offset.Horizontal = value;

                RaiseChanged();
            }
        }
    }

    public int VerticalOffset
    {
        get { return (int)System.Math.Round(offset.Vertical); }

        set
        {
            if (System.Math.Abs(offset.Vertical - value) > 1e-05) {
                offset.Vertical = value;

                RaiseChanged();
            }
        }
    }

    public int[] PatternData
    {
        get { return patternData; }

        set
        {
            // The arrays are compared by reference, so editing the current array in place and
            // assigning it again raises nothing.
            if (patternData != value) {
                patternData = value;

                RaiseChanged();
            }
        }
    }

    public int PatternWidth
    {
        get { return patternWidth; }

        set
        {
            if (patternWidth != value) {
                patternWidth = value;

                RaiseChanged();
            }
        }
    }

    public int PatternHeight
    {
        get { return patternHeight; }

        set
        {
            if (patternHeight != value) {
                patternHeight = value;

                RaiseChanged();
            }
        }
    }

    /// <summary>
    /// This returns the live instance, so changing it directly skips RaiseChanged.
    /// </summary>
    internal Offset3 GetOffset()
    {
        return offset;
    }

    internal void SetOffset(Offset3 value)
    {
        // Reference comparison means an equal but distinct Offset3 still counts as a change.
        if ((object)offset != (object)value) {
            offset = value;

            RaiseChanged();
        }
    }

    /// <summary>
    /// This goes through the public setters, so it can raise Changed up to five times.
    /// </summary>
    internal void LoadFromBitmap(PatternResource resource)
    {
        PatternData = resource.GetPatternData();

        PatternWidth = resource.Width;

        PatternHeight = resource.Height;

        PatternName = resource.GetName();

        PatternId = resource.GetPatternId();
    }

    public static System.Collections.Generic.IEnumerable<KeyedStreamBlock> BuildPatternShapes(string pointType, SelneNo.Color color, string patternName,
        string patternId, double scale, bool linked, SelneNo.PointF origin)
    {
        System.Collections.Generic.List<KeyedStreamBlock> blocks = new System.Collections.Generic.List<KeyedStreamBlock>();

        ClassIdentifier typeKey = new ClassIdentifier(StringDecoder.DecodeString(312975129));

        ClassIdentifier typeId = new ClassIdentifier(StringDecoder.DecodeString(312975888));

        blocks.Add(new EnumTypeRecord(typeKey, typeId, new ClassIdentifier(pointType)));

        // Only R, G and B are written, and alpha is dropped.
        blocks.Add(PsdDescriptorConverter.CreateRgbDescriptor(color.R, color.G, color.B));

        blocks.Add(PsdDescriptorConverter.CreatePatternDescriptor(patternName, patternId));

        UnitValue2 scaleValue = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312975106)));

        scaleValue.SetValue(scale);

        blocks.Add(scaleValue);

        BoolRecord linkedRecord = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312975139)));

        linkedRecord.SetFlag(linked);

        blocks.Add(linkedRecord);

        blocks.Add(Offset3.CreateShape(StringDecoder.DecodeString(312975158), origin.X, origin.Y, false));

        return blocks;
    }

    internal static void ApplyDefaults(PatternFill fill)
    {
        // Pattern data and size are always replaced. An existing id or name is kept, and only a
        // null or empty one is filled in.
        PatternResource resource = PatternResource.Create(null);
        fill.PatternData = resource.GetPatternData();
        fill.PatternHeight = resource.Height;
        fill.PatternWidth = resource.Width;

        if (string.IsNullOrEmpty(fill.PatternId)) {
            fill.PatternId = resource.GetPatternId();
        }

        if (string.IsNullOrEmpty(fill.PatternName)) {
            fill.PatternName = resource.GetName();
        }
    }
}
