/*
 * Collects shape line properties by key through SetProperty and writes them out as attributes.
 * WriteHeader writes visibility, color, width and flag on the current element. WriteBody writes
 * the remaining properties in a child element, and only when bodyAttributeCount is positive. The
 * count records how many SetProperty calls, plus one from SetJoinStyle, concern the body. All
 * SetProperty calls must come before the two Write methods.
 */
using ZenbeMex.Drawing;

internal sealed class ShapeAttributeWriter2
{
    private readonly ElementWriter3 writer;
    private readonly ITextSource textSource;
    /// <summary>
    /// Example: keys 0x1c2 and 0x1c0 each add one, and 0x1c0 takes its one back, leaving 1, so
    /// WriteBody writes the element.
    /// </summary>
    private int bodyAttributeCount;
    /// <summary>
    /// Set by key 0x100f, which keeps its count. It is read only through GetImageData.
    /// </summary>
    private byte[] imageData;
    /// <summary>
    /// Set only through SetName. It never changes the count, so a name alone does not make
    /// WriteBody write anything.
    /// </summary>
    private string name;
    private string lineColor;
    private string lineOpacity;
    private string lineBackColor;
    private string lineFillType;
    private string lineImageName;
    private string lineWidth;
    private string lineStyle;
    private string dashStyle;
    private string startArrow;
    private string endArrow;
    private string startArrowWidth;
    private string startArrowLength;
    private string endArrowWidth;
    private string endArrowLength;
    private string joinStyle;
    private string endCap;
    private string lineFlag;
    private string lineVisible;
    private string lineColorExtra;
    private string lineColorExtraValue;
    private string lineBackColorExtra;
    private string lineBackColorExtraValue;

    internal ShapeAttributeWriter2(ElementWriter3 writer, ITextSource textSource)
    {
        this.writer = writer;
        this.textSource = textSource;
    }

    internal void SetProperty(int key, object value)
    {
        // Counting first lets each header-bound or skipped key undo it with a single decrement. A
        // key not listed in the switch stays counted.
        this.bodyAttributeCount++;
        switch (key)
        {
            // Accepted and ignored, so the count is taken back.
            case 0x1fb:
                this.bodyAttributeCount--;
                return;

            case 0x1c2:
                this.lineBackColor = this.textSource.EncodeColor((ColorValue2) value);
                return;

            case 0x1dd:
                this.lineBackColorExtra = UnitFormatter.FormatRgbColor(value);
                return;

            case 0x1df:
                this.lineBackColorExtraValue = UnitFormatter.FormatSignedInt(value);
                return;

            case 0x1de:
            case 0x1e2:
                this.bodyAttributeCount--;
                return;

            // Goes to the header, so it is not counted.
            case 0x1c0:
                this.lineColor = this.textSource.EncodeColor((ColorValue2) value);
                this.bodyAttributeCount--;
                return;

            // The color part of the header suffix. WriteHeader uses it only together with 0x1db.
            case 0x1d9:
                this.lineColorExtra = UnitFormatter.FormatRgbColor(value);
                this.bodyAttributeCount--;
                return;

            // The extra value goes to the header like its color part at 0x1d9, so it is not
            // counted either.
            case 0x1db:
                this.lineColorExtraValue = UnitFormatter.FormatSignedInt(value);
                this.bodyAttributeCount--;
                return;

            case 0x1c3:
            case 0x1da:
            case 0x1e1:
                this.bodyAttributeCount--;
                return;

            case 0x1ce:
                this.dashStyle = EnumTextMapper2.ToText((DashStyle) value);
                return;

            case 0x1cf:
                this.bodyAttributeCount--;
                return;

            case 0x1d1:
                this.endArrow = EnumTextMapper2.ToText((ArrowType) value);
                return;

            case 0x1d5:
                this.endArrowLength = EnumTextMapper2.ToText((ArrowLength) value);
                return;

            case 0x1d4:
                this.endArrowWidth = EnumTextMapper2.ToText((ArrowWidth) value);
                return;

            case 0x1d7:
                this.endCap = EnumTextMapper2.ToText((EndCap) value);
                return;

            case 0x1c6:
                this.lineImageName = (string) value;
                return;

            case 0x1c7:
            case 0x1c9:
            case 0x1ca:
            case 0x1fe:
            case 0x1019:
                this.bodyAttributeCount--;
                return;

            case 0x1c4:
                this.lineFillType = EnumTextMapper2.ToText((OpaqueTier) value);
                return;

            case 0x1c8:
            case 0x1fd:
                this.bodyAttributeCount--;
                return;

            case 0x100f:
                this.imageData = (byte[]) value;
                return;

            case 0x1f9:
                this.lineFlag = UnitFormatter.FormatNullableBool(value);
                this.bodyAttributeCount--;
                return;

            case 0x1d6:
                this.joinStyle = EnumTextMapper2.ToText((JoinStyle) value);
                return;

            case 0x1cc:
            case 0x1ff:
                this.bodyAttributeCount--;
                return;

            case 0x1fc:
                this.lineVisible = UnitFormatter.FormatNullableBool(value);
                this.bodyAttributeCount--;
                return;

            case 0x1c1:
                this.lineOpacity = UnitFormatter.FormatOptionalInt(value);
                return;

            case 0x1f7:
                this.bodyAttributeCount--;
                return;

            case 0x1d0:
                this.startArrow = EnumTextMapper2.ToText((ArrowType) value);
                return;

            case 0x1d3:
                this.startArrowLength = EnumTextMapper2.ToText((ArrowLength) value);
                return;

            case 0x1d2:
                this.startArrowWidth = EnumTextMapper2.ToText((ArrowWidth) value);
                return;

            case 0x1cd:
                this.lineStyle = EnumTextMapper2.ToText((ShapeLineStyle) value);
                return;

            case 0x1f8:
            case 0x1fa:
                this.bodyAttributeCount--;
                return;

            // The cast requires a boxed int. Zero or a negative width leaves lineWidth unset, and
            // the width never counts, since it goes to the header.
            case 0x1cb:
                int width = (int) value;
                if (width > 0)
                {
                    this.lineWidth = UnitFormatter.FormatMeasure(width);
                }
                this.bodyAttributeCount--;
                return;
        }
    }

    /// <summary>
    /// Writes the four header values. The color gets a formatted suffix only when both extra parts
    /// are valid. If lineColor is null, the concatenation treats it as empty, so the result is the
    /// suffix alone.
    /// </summary>
    internal void WriteHeader()
    {
        this.writer.WriteAttribute(StringTable2.Lookup(-2076657548), this.lineVisible);
        string str = this.lineColor;
        if (StringHelper.IsValid(this.lineColorExtra) && StringHelper.IsValid(this.lineColorExtraValue))
        {
            str = str + string.Format(StringTable2.Lookup(-2076659081), this.lineColorExtra, this.lineColorExtraValue);
        }
        this.writer.WriteAttribute(StringTable2.Lookup(-2076657174), str);
        this.writer.WriteAttribute(StringTable2.Lookup(-2076657613), this.lineWidth);
        this.writer.WriteAttribute(StringTable2.Lookup(-2076657490), this.lineFlag);
    }

    /// <summary>
    /// Nothing is written unless at least one body-bound property was received.
    /// </summary>
    internal void WriteBody()
    {
        if (this.bodyAttributeCount > 0)
        {
            this.writer.StartElement(StringTable2.Lookup(-2076659098));
            this.writer.WriteAttribute(this.textSource.GetNameAttribute(), this.name);
            // The image-name attribute is written raw when an image name was set or the name is
            // valid, even if the image name itself is null.
            if ((this.lineImageName != null) || StringHelper.IsValid(this.name))
            {
                this.writer.WriteRawAttribute(StringTable2.Lookup(-2076671517), this.lineImageName);
            }
            this.writer.WriteAttribute(StringTable2.Lookup(-2076656485), this.joinStyle);
            this.writer.WriteAttribute(StringTable2.Lookup(-2076656501), this.dashStyle);
            this.writer.WriteAttribute(StringTable2.Lookup(-2076623522), this.lineStyle);
            this.writer.WriteAttribute(StringTable2.Lookup(-2076656453), this.endCap);
            this.writer.WriteAttribute(StringTable2.Lookup(-2076656479), this.startArrow);
            this.writer.WriteAttribute(StringTable2.Lookup(-2076656432), this.startArrowWidth);
            this.writer.WriteAttribute(StringTable2.Lookup(-2076656390), this.startArrowLength);
            this.writer.WriteAttribute(StringTable2.Lookup(-2076656413), this.endArrow);
            this.writer.WriteAttribute(StringTable2.Lookup(-2076655844), this.endArrowWidth);
            this.writer.WriteAttribute(StringTable2.Lookup(-2076655872), this.endArrowLength);
            this.writer.WriteAttribute(StringTable2.Lookup(-2076431958), this.lineOpacity);
            // Back color is built the same way as the header color, with its own two extra parts.
            string str2 = this.lineBackColor;
            if (StringHelper.IsValid(this.lineBackColorExtra) && StringHelper.IsValid(this.lineBackColorExtraValue))
            {
                str2 = str2 + string.Format(StringTable2.Lookup(-2076659081), this.lineBackColorExtra, this.lineBackColorExtraValue);
            }
            this.writer.WriteAttribute(StringTable2.Lookup(-2076671712), str2);
            this.writer.WriteAttribute(StringTable2.Lookup(-2076624663), this.lineFillType);
            this.writer.EndElement();
        }
    }

    internal byte[] GetImageData() => 
        this.imageData;

    internal string GetName() => 
        this.name;

    internal void SetName(string value)
    {
        this.name = value;
    }

    internal string GetJoinStyle() => 
        this.joinStyle;

    /// <summary>
    /// Counts only the change from an invalid to a valid join style. Replacing a valid value, or
    /// clearing it, leaves the count unchanged.
    /// </summary>
    internal void SetJoinStyle(string value)
    {
        if (!StringHelper.IsValid(this.joinStyle) && StringHelper.IsValid(value))
        {
            this.bodyAttributeCount++;
        }
        this.joinStyle = value;
    }
}
