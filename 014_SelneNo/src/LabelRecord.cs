/// <summary>
/// Binary block holding two strings, a style name and key, and an optional offset, scale and two
/// flags. Every setter and the constructor call Recalculate, which rebuilds the child records and
/// the aligned size that GetFlags reports. ReadFields then writes the header, an item count and
/// only the child records Recalculate left non-null.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal sealed class LabelRecord : AbstractTagBlock {
    [Serialized]
    private string styleName;
    [Serialized]
    private PrefixedValue styleKey;
    [Serialized]
    private string firstText;
    [Serialized]
    private string secondText;
    [Serialized]
    private NamedGroupRecord textGroup;
    [Serialized]
    private int size;
    [Serialized]
    private SelneNo.Point offset;
    [Serialized]
    private NamedGroupRecord offsetNode;
    [Serialized]
    private NumberProperty scaleProperty;
    [Serialized]
    private FillStyleRecord flagARecord;
    [Serialized]
    private FillStyleRecord flagBRecord;
    /// <summary>
    /// Field initializers run before the constructor body, so the constructor's Recalculate sees
    /// scale 100 and both flags true; none of those optional records is built by default.
    /// </summary>
    [Serialized]
    private double scalePercent = 100d;
    [Serialized]
    private bool flagA = true;
    [Serialized]
    private bool flagB = true;

    [DefaultConstructor]
    public LabelRecord(string firstText, string secondText) {
        styleName = StringTable.GetString(1523033245);
        styleKey = new PrefixedValue(StringTable.GetString(1522930163));
        this.firstText = firstText;
        this.secondText = secondText;
        Recalculate();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetSignature() {
        return 943868237;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetVersion() {
        return 1349797484;
    }

    /// <summary>
    /// Returns the aligned length computed by the last Recalculate.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFlags() {
        return size;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetReserved() {
        return 6;
    }

    public string GetFirstText() {
        return firstText;
    }

    public void SetFirstText(string value) {
        firstText = value;
        Recalculate();
    }

    public SelneNo.Point GetOffsetPoint() {
        return offset;
    }

    public void SetOffsetPoint(SelneNo.Point value) {
        offset = value;
        Recalculate();
    }

    public double GetScalePercent() {
        return scalePercent;
    }

    public void SetScalePercent(double value) {
        scalePercent = value;
        Recalculate();
    }

    public bool GetFlagA() {
        return flagA;
    }

    public void SetFlagA(bool value) {
        flagA = value;
        Recalculate();
    }

    public bool GetFlagB() {
        return flagB;
    }

    public void SetFlagB(bool value) {
        flagB = value;
        Recalculate();
    }

    public string GetSecondText() {
        return secondText;
    }

    public void SetSecondText(string value) {
        secondText = value;
        Recalculate();
    }

    /// <summary>
    /// The length starts at 10, plus the style key size, plus 4, plus the text group's payload,
    /// then grows by each optional record that gets built.
    /// </summary>
    private void Recalculate() {
        textGroup = PsdDescriptorWriter.CreateNamedEntry(GetFirstText(), GetSecondText());
        int length = 10 + styleKey.GetSize() + 4 + textGroup.GetMinPayloadSize();
        // The offset node exists only for a non-empty offset; otherwise it is cleared, so
        // ReadFields and CountItems skip it.
        if (!offset.IsEmpty) {
            offsetNode = ValuePairSettings.CreateNode(StringTable.GetString(1522727035), offset.X, offset.Y, true);
            length += offsetNode.GetMinPayloadSize();
        } else {
            offsetNode = null;
        }

        // Scale counts as set when it differs from 100 by more than 0.0001. An existing property
        // is reused and updated, for example when going from 150 to 120.
        if (System.Math.Abs(scalePercent - 100d) > 0.0001) {
            if (scaleProperty == null) {
                LabelRecord record = this;
                NumberProperty property = new NumberProperty(new PrefixedValue(StringTable.GetString(1522727319)));
                property.SetValue(GetScalePercent());
                property.SetUnit(LengthUnit.Percent);
                record.scaleProperty = property;
            } else {
                scaleProperty.SetValue(scalePercent);
            }

            length += scaleProperty.GetMinPayloadSize();
        } else {
            scaleProperty = null;
        }

        // Each flag gets a record only when it is false, and the record holds that false value;
        // setting the flag to true clears the record.
        if (!flagB) {
            LabelRecord record = this;
            FillStyleRecord flagRecord = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522727348)));
            flagRecord.SetFlag(flagB);
            record.flagBRecord = flagRecord;
            length += flagBRecord.GetMinPayloadSize();
        } else {
            flagBRecord = null;
        }

        if (!GetFlagA()) {
            LabelRecord record = this;
            FillStyleRecord flagRecord = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522727030)));
            flagRecord.SetFlag(GetFlagA());
            record.flagARecord = flagRecord;
            length += flagARecord.GetMinPayloadSize();
        } else {
            flagARecord = null;
        }

        size = Alignment.AlignUp(length);
    }

    /// <summary>
    /// Writes, in order: signature, 16, style name, style key, item count, then the flagB, flagA,
    /// offset and scale records when present, the text group last, and finally padding measured
    /// from the position after the signature.
    /// </summary>
    public override void ReadFields(SelneNo.StreamContainer stream, int length) {
        WriteSignature(stream);
        long start = stream.Position;
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(16));
        PsdStrings.WriteUnicodeString(stream, styleName);
        styleKey.WriteTo(stream);
        // The count must agree with the records written below; CountItems derives it from the same
        // null checks.
        int count = CountItems();
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(count));
        if (flagBRecord != null) {
            flagBRecord.WriteRecord(stream);
        }

        if (flagARecord != null) {
            flagARecord.WriteRecord(stream);
        }

        if (offsetNode != null) {
            offsetNode.WriteRecord(stream);
        }

        if (scaleProperty != null) {
            scaleProperty.WriteRecord(stream);
        }

        textGroup.WriteRecord(stream);
        Alignment.PadToAlignment(stream, start);
    }

    /// <summary>
    /// Replaces both style parts together and recalculates, since the key's size enters the length.
    /// </summary>
    internal void SetStyle(string name, PrefixedValue key) {
        styleName = name;
        styleKey = key;
        Recalculate();
    }

    /// <summary>
    /// Counts one for the text group, which is always written, plus one per non-null optional
    /// record. Scale 150 with both flags true and an empty offset gives 2.
    /// </summary>
    private int CountItems() {
        int count = 1;
        if (flagARecord != null) {
            count++;
        }

        if (flagBRecord != null) {
            count++;
        }

        if (scaleProperty != null) {
            count++;
        }

        if (offsetNode != null) {
            count++;
        }

        return count;
    }
}
