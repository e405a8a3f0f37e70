/*
 * Holds a pattern fill's settings and writes them as a descriptor block. Every setter calls Init,
 * which rebuilds the pattern descriptor and the optional sections and recomputes the byte length
 * returned by GetThirdCode. An optional section exists only when its value differs from the
 * default: a non-empty offset, a scale other than 100, alignWithLayer false or isLinkedWithLayer
 * false. WriteBody writes a header, the class name and id, the section count, the present sections
 * and the pattern, then pads the block. Length, section count and written sections all depend on
 * the same null checks, so they stay consistent only while Init has run after the last change.
 */
using System;
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class PatternFillRecord : SerializedEntryBase
{
    [JsonProperty]
    private string className;
    [JsonProperty]
    private ClassIdentifier classId;
    [JsonProperty]
    private string patternName;
    [JsonProperty]
    private string patternId;
    [JsonProperty]
    private ClassDefinition patternStructure;
    [JsonProperty]
    private int length;
    /// <summary>
    /// 100 is the default that produces no scale section.
    /// </summary>
    [JsonProperty]
    private double scale = 100;
    [JsonProperty]
    private Point offset;
    [JsonProperty]
    private ClassDefinition offsetStructure;
    [JsonProperty]
    private UnitValue2 scaleStructure;
    [JsonProperty]
    private BoolRecord isLinkedStructure;
    /// <summary>
    /// true is the default; only false adds a linked section.
    /// </summary>
    [JsonProperty]
    private bool isLinkedWithLayer = true;
    [JsonProperty]
    private BoolRecord alignWithLayerStructure;
    /// <summary>
    /// true is the default; only false adds an alignment section.
    /// </summary>
    [JsonProperty]
    private bool alignWithLayer = true;

    /// <summary>
    /// Json.NET builds the object through this constructor and then assigns the remaining opt-in
    /// fields, including the stored sections and length.
    /// </summary>
    [JsonConstructor]
    public PatternFillRecord(string patternName, string patternId)
    {
        // classId must be set before Init because Init adds its total length into the size.
        this.className = StringDecoder.DecodeString(312671224);
        this.classId = new ClassIdentifier(StringDecoder.DecodeString(312692139));
        this.patternName = patternName;
        this.patternId = patternId;
        this.Init();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFirstCode() => 943868237;

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetSecondCode() => 1349797484;

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetThirdCode()
    {
        // Length is recomputed by Init after every setter, so it reflects the current optional
        // sections.
        return this.length;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFourthCode()
    {
        return 6;
    }

    public string GetPatternName()
    {
        return this.patternName;
    }

    public void SetPatternName(string value)
    {
        this.patternName = value;
        this.Init();
    }

    public Point GetOffset()
    {
        return this.offset;
    }

    public void SetOffset(Point value)
    {
        this.offset = value;
        this.Init();
    }

    public double GetScale()
    {
        return this.scale;
    }

    public void SetScale(double value)
    {
        this.scale = value;
        this.Init();
    }

    public bool GetIsLinkedWithLayer()
    {
        return this.isLinkedWithLayer;
    }

    public void SetIsLinkedWithLayer(bool value)
    {
        this.isLinkedWithLayer = value;
        this.Init();
    }

    public bool GetAlignWithLayer()
    {
        return this.alignWithLayer;
    }

    public void SetAlignWithLayer(bool value)
    {
        this.alignWithLayer = value;
        this.Init();
    }

    public string GetPatternId()
    {
        return this.patternId;
    }

    public void SetPatternId(string value)
    {
        this.patternId = value;
        this.Init();
    }

    private void Init()
    {
        this.patternStructure = PsdDescriptorConverter.CreatePatternDescriptor(this.GetPatternName(), this.GetPatternId());
        // Fixed overhead plus the class id and pattern sizes; each optional section present adds
        // its own aligned size below.
        int num = 10 + this.classId.GetTotalLength() + 4 + this.patternStructure.GetAlignment();
        if (!this.offset.IsEmpty)
        {
            this.offsetStructure = Offset3.CreateShape(StringDecoder.DecodeString(312975158), this.offset.X, this.offset.Y, true);
            num += this.offsetStructure.GetAlignment();
        }
        else
            this.offsetStructure = null;
        // A tolerance of 0.0001 treats values such as 100.00005 as the default, so no scale
        // section is created.
        if (Math.Abs(this.scale - 100.0) > 0.0001)
        {
            // An existing scale section is kept and only its value updated.
            if (this.scaleStructure == null)
            {
                UnitValue2 structure = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312975106)));
                structure.SetValue(this.GetScale());
                structure.SetUnitType(MeasureUnit.Percent);
                this.scaleStructure = structure;
            }
            else
                this.scaleStructure.SetValue(this.scale);
            num += this.scaleStructure.GetAlignment();
        }
        else
            this.scaleStructure = null;
        if (!this.alignWithLayer)
        {
            BoolRecord structure = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312975205)));
            // The flag written is always false, since this branch runs only when alignWithLayer is
            // false.
            structure.SetFlag(this.alignWithLayer);
            this.alignWithLayerStructure = structure;
            num += this.alignWithLayerStructure.GetAlignment();
        }
        else
            this.alignWithLayerStructure = null;
        if (!this.GetIsLinkedWithLayer())
        {
            BoolRecord structure = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312975139)));
            structure.SetFlag(this.GetIsLinkedWithLayer());
            this.isLinkedStructure = structure;
            num += this.isLinkedStructure.GetAlignment();
        }
        else
            this.isLinkedStructure = null;
        // The summed size is passed through AlignTo4 before being stored as the length.
        this.length = PaddingHelper.AlignTo4(num);
    }

    public override void WriteBody(
      StreamContainer container,
      int version)
    {
        this.WriteDescriptorHeader(container);
        long position = container.Position;
        // Big-endian 16 is written ahead of the class name.
        container.Write(ByteOrderConverter.Int32ToBigEndianBytes(16));
        PsdIoHelpers.WriteSwappedUnicodeString(container, this.className);
        this.classId.WriteTo(container);
        // The count is 1 for the pattern plus one per present section, and it must match the
        // blocks written next.
        int num = this.GetSectionsCount();
        container.Write(ByteOrderConverter.Int32ToBigEndianBytes(num));
        // Sections are written in the order align, linked, offset, scale, then pattern. This
        // differs from the order Init sums them in, which does not change the total.
        if (this.alignWithLayerStructure != null)
            this.alignWithLayerStructure.WriteDescriptorBlock(container);
        if (this.isLinkedStructure != null)
            this.isLinkedStructure.WriteDescriptorBlock(container);
        if (this.offsetStructure != null)
            this.offsetStructure.WriteDescriptorBlock(container);
        if (this.scaleStructure != null)
            this.scaleStructure.WriteDescriptorBlock(container);
        this.patternStructure.WriteDescriptorBlock(container);
        // Padding is measured from the position captured just after the descriptor header.
        PaddingHelper.PadStream(container, position);
    }

    internal void SetClassInfo(string value, ClassIdentifier classId)
    {
        this.className = value;
        this.classId = classId;
        // Init runs again because a new class id changes the computed length.
        this.Init();
    }

    private int GetSectionsCount()
    {
        int num = 1;
        if (this.isLinkedStructure != null)
            ++num;
        if (this.alignWithLayerStructure != null)
            ++num;
        if (this.scaleStructure != null)
            ++num;
        if (this.offsetStructure != null)
            ++num;
        return num;
    }
}
