/*
 * Holds the settings of a gradient overlay layer effect and writes them as a binary block of keyed
 * records; Json.NET serializes only the opted-in members. Many setters check ranges and mark the
 * cached length dirty. GetThirdCode recomputes that length from GetStructures only while it is
 * dirty. GetStructures rebuilds the record list from the current field values on every call, so
 * WriteBody and GetThirdCode see the same records in the same order. Blocks added through
 * AddUnknownStructure are appended after the records built from the fields.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using Newtonsoft.Json;

/// <summary>
/// Gradient overlay effect.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class GradientOverlayEffect : SerializedEntryBase
{
    /// <summary>
    /// Width handed to the gradient document in GetStructures. It defaults to 4096, the same value
    /// as the end location of the default color and transparency stops, and SetGradientInterval
    /// keeps it strictly positive.
    /// </summary>
    [JsonProperty]
    private double gradientInterval;

    /// <summary>
    /// Percentage kept within 1 to 1000 inclusive by SetScale; the default of 100 produces no scale
    /// record.
    /// </summary>
    [JsonProperty]
    private int scale;

    /// <summary>
    /// Kept within -180 to 180 inclusive by SetAngle, and written as a unit value record in every
    /// structure list.
    /// </summary>
    [JsonProperty]
    private double angle;

    [JsonProperty]
    private IGradientStop[] colorPoints;

    [JsonProperty]
    private TransparencyPoint[] transparencyPoints;

    /// <summary>
    /// While true, GetThirdCode recomputes length and then clears this flag. It starts true so that
    /// the first call computes the length.
    /// </summary>
    [JsonProperty]
    private bool isDirty;

    [JsonProperty]
    private string gradientName;

    [JsonProperty]
    private Offset3 offset;

    /// <summary>
    /// Cached result of GetThirdCode; it reflects the current fields only after a recompute
    /// triggered by isDirty.
    /// </summary>
    [JsonProperty]
    private int length;

    /// <summary>
    /// Extra blocks, kept in insertion order and appended to the end of every list that
    /// GetStructures builds.
    /// </summary>
    [JsonProperty]
    private List<KeyedStreamBlock> unknownStructures = new List<KeyedStreamBlock>();

    /// <summary>
    /// Initializes a new instance of the <see cref="GradientOverlayEffect"/> class.
    /// </summary>
    [JsonConstructor]
    public GradientOverlayEffect()
    {
        // Json.NET runs this constructor and then assigns the opted-in members it finds in the
        // input, so these defaults remain only for members the input lacks.
        isDirty = true;
        gradientInterval = 4096;
        scale = 100;
        gradientName = StringDecoder.DecodeString(312974460);
        offset = new Offset3();
        // The defaults form a two-stop gradient from white at location 0 to black at 4096, fully
        // opaque at 0 and fully transparent at 4096.
        colorPoints = CreateDefaultColorPoints();
        transparencyPoints = CreateDefaultTransparencyPoints();
    }

    /// <summary>
    /// Gets or sets the color.
    /// </summary>
    [JsonProperty]
    public Color Color { get; set; }

    public override int GetFirstCode()
    {
        return 943868237;
    }

    public override int GetSecondCode()
    {
        return 1197753964;
    }

    public override int GetThirdCode()
    {
        // The length is 22 plus the GetAlignment of each structure, passed through
        // PaddingHelper.AlignTo4. The list comes fresh from GetStructures, so it matches the
        // records that WriteBody would write at that moment.
        if (isDirty)
        {
            int totalLength = 22;
            foreach (KeyedStreamBlock item in GetStructures())
            {
                totalLength += item.GetAlignment();
            }

            length = PaddingHelper.AlignTo4(totalLength);
            isDirty = false;
        }

        return length;
    }

    public override int GetFourthCode()
    {
        return 6;
    }

    public double GetAngle()
    {
        return angle;
    }

    public void SetAngle(double value)
    {
        // Both bounds are inclusive, so exactly -180 and 180 are accepted; an out-of-range value
        // throws and leaves angle unchanged.
        if (value < -180 || value > 180)
        {
            throw new ResourceException2(StringDecoder.DecodeString(312978967));
        }

        angle = value;
    }

    public double GetHorizontalOffset()
    {
        return offset.Horizontal;
    }

    public void SetHorizontalOffset(double value)
    {
        // Marks the length dirty because a nonzero offset adds an offset record in GetStructures.
        offset.Horizontal = value;
        isDirty = true;
    }

    public double GetVerticalOffset()
    {
        return offset.Vertical;
    }

    public void SetVerticalOffset(double value)
    {
        offset.Vertical = value;
        isDirty = true;
    }

    /// <summary>
    /// Gets or sets the type of the gradient.
    /// </summary>
    /// <value>
    /// The type of the gradient.
    /// </value>
    [JsonProperty]
    public GradientKind GradientType { get; set; }

    public IGradientStop[] GetColorPoints()
    {
        return colorPoints;
    }

    public void SetColorPoints(IGradientStop[] colorPoints)
    {
        // Keeps the caller's array itself, so later edits to its elements change what
        // GetStructures packs into the gradient document.
        this.colorPoints = colorPoints;
        isDirty = true;
    }

    public TransparencyPoint[] GetTransparencyPoints()
    {
        return transparencyPoints;
    }

    public void SetTransparencyPoints(TransparencyPoint[] transparencyPoints)
    {
        this.transparencyPoints = transparencyPoints;
        isDirty = true;
    }

    public string GetGradientName()
    {
        return gradientName;
    }

    public void SetGradientName(string value)
    {
        gradientName = value;
        isDirty = true;
    }

    public double GetGradientInterval()
    {
        return gradientInterval;
    }

    public void SetGradientInterval(double gradientInterval)
    {
        // Zero and negative intervals throw; any positive value, fractional ones included, is
        // accepted.
        if (gradientInterval <= 0)
        {
            throw new ResourceException2(StringDecoder.DecodeString(312979913));
        }

        this.gradientInterval = gradientInterval;
    }

    public int GetScale()
    {
        return scale;
    }

    public void SetScale(int value)
    {
        // For example 1000 passes and 1001 throws without changing scale.
        if (value < 1 || value > 1000)
        {
            throw new ResourceException2(StringDecoder.DecodeString(312974394));
        }

        scale = value;
        isDirty = true;
    }

    /// <summary>
    /// Gets or sets a value indicating whether the gradient should be reversed.
    /// </summary>
    [JsonProperty]
    public bool Reverse { get { return reversed; } set { reversed = value; isDirty = true; } }

    /// <summary>
    /// Backing field for Reverse; GetStructures adds a reverse flag record only while it is true.
    /// </summary>
    private bool reversed;

    /// <summary>
    /// Gets or sets a value indicating whether dithering should be applied.
    /// </summary>
    [JsonProperty]
    public bool Dither { get { return dithered; } set { dithered = value; isDirty = true; } }

    /// <summary>
    /// Backing field for Dither; a dither flag record is present only while it is true.
    /// </summary>
    private bool dithered;

    /// <summary>
    /// Gets or sets a value indicating whether to draw aligned with layer.
    /// </summary>
    [JsonProperty]
    public bool AlignWithLayer { get; set; }

    internal Offset3 GetOffset()
    {
        return offset;
    }

    internal void SetOffset(Offset3 offset)
    {
        this.offset = offset;
        isDirty = true;
    }

    public override void WriteBody(StreamContainer writer, int dataLength)
    {
        // The stream position is taken after the header so that PadStream pads everything written
        // after it.
        WriteDefaultHeader(writer);
        long pos = writer.Position;

        // The body is the big-endian integer 0x10, a Unicode string, a class identifier, the
        // structure count, and then each structure in list order.
        writer.Write(ByteOrderConverter.Int32ToBigEndianBytes(0x10));
        PsdIoHelpers.WriteSwappedUnicodeString(writer, StringDecoder.DecodeString(312671224));

        ClassIdentifier fragment = new ClassIdentifier(StringDecoder.DecodeString(312692139));
        fragment.WriteTo(writer);

        // Built once here so that the count written next and the blocks that follow come from the
        // same list.
        List<KeyedStreamBlock> structures = GetStructures();

        writer.Write(ByteOrderConverter.Int32ToBigEndianBytes(structures.Count));
        for (int i = 0; i < structures.Count; i++)
        {
            // Each block receives the writer through Load and emits itself in turn.
            structures[i].Load(writer);
        }

        PaddingHelper.PadStream(writer, pos);
    }

    internal void AddUnknownStructure(KeyedStreamBlock item)
    {
        unknownStructures.Add(item);
        isDirty = true;
    }

    /// <summary>
    /// Creates the default color points.
    /// </summary>
    internal static IGradientStop[] CreateDefaultColorPoints()
    {
        IGradientStop[] points = new IGradientStop[2];
        points[0] = new GradientStopSettings {Color = Color.White, Location = 0, MedianPointLocation = 50};
        points[1] = new GradientStopSettings {Color = Color.Black, Location = 4096, MedianPointLocation = 50};
        return points;
    }

    /// <summary>
    /// Creates the default transparency points.
    /// </summary>
    internal static TransparencyPoint[] CreateDefaultTransparencyPoints()
    {
        return new TransparencyPoint[]
        {
            new FillSettingsAdapter {Opacity = 100, Location = 0, MedianPointLocation = 50}, 
            new FillSettingsAdapter {Opacity = 0, Location = 4096, MedianPointLocation = 50}
        };
    }

    private List<KeyedStreamBlock> GetStructures()
    {
        // The color stops, opacity stops, name, title and interval are packed into one gradient
        // document, which becomes a single block in the list.
        GradientDocument binData = new GradientDocument();
        binData.ImportColorStops(GetColorPoints());
        binData.ImportOpacityStops(GetTransparencyPoints());
        binData.SetName(GetGradientName());
        binData.SetTitle(StringDecoder.DecodeString(312975271));
        binData.SetWidth(gradientInterval);

        List<KeyedStreamBlock> structures = new List<KeyedStreamBlock>();

        // Reverse and dither are expressed by omission when false; only a true flag adds a record.
        if (Reverse)
        {
            BoolRecord reverseRecord = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312975195)));
            reverseRecord.SetFlag(Reverse);
            structures.Add(reverseRecord);
        }

        if (Dither)
        {
            BoolRecord ditherRecord = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312975214)));
            ditherRecord.SetFlag(Dither);
            structures.Add(ditherRecord);
        }

        // The align flag is always written, even when false.
        BoolRecord alignRecord = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312975205)));
        alignRecord.SetFlag(AlignWithLayer);

        UnitValue2 angleRecord = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312975290)));
        angleRecord.SetValue(angle);

        // The fixed records follow the optional flags in this order: gradient type enum, align
        // flag, gradient document, angle.
        structures.AddRange(new KeyedStreamBlock[]
        {
            new EnumTypeRecord(
                new ClassIdentifier(StringDecoder.DecodeString(312975281)),
                new ClassIdentifier(StringDecoder.DecodeString(312975172)),
                PsdDescriptorConverter.GradientTypeName(GradientType)),
            alignRecord,
            binData.BuildDocument(),
            angleRecord,
        });
        // A scale of 100 is the default and is left out of the list.
        if (scale != 100)
        {
            UnitValue2 scaleRecord = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312975106)));
            scaleRecord.SetValue(scale);
            structures.Add(scaleRecord);
        }

        // The offset is written when either component differs from zero by more than 0.0001.
        if (GetOffset() != null && (Math.Abs(GetOffset().Horizontal) > 0.0001 || Math.Abs(GetOffset().Vertical) > 0.0001))
        {
            // Example: an offset of (0.00005, 0) adds nothing, while (0, -0.5) adds this block.
            structures.Add(GetOffset().ToShape());
        }

        // Extra blocks come last, in the order they were added.
        foreach (KeyedStreamBlock item in unknownStructures)
        {
            structures.Add(item);
        }

        return structures;
    }
}
