/*
 * Models a text label element that serializes as a descriptor: a key, a class name, a text/label
 * item group, and optional location, scale, frame and visibility entries. Each setter calls
 * Refresh, which rebuilds the cached entries and the aligned size, and WriteData writes exactly
 * the entries that exist. Optional entries appear only away from their defaults: a non-empty
 * location, a scale other than 100, a hidden frame or a hidden label.
 */
using ZenviNor;
using System;

[StringValueAttribute]
internal sealed class TextLabel3 : ElementBase5
{
    private string key;
    private CadName className;
    private string text;
    private string label;
    private PsdResourceBlock textGroup;
    private int size;
    private ZenviNor.Point location;
    private PsdResourceBlock locationBlock;
    private ParameterRecord scaleRecord;
    private ExtensionBlock visibilityBlock;
    private ExtensionBlock frameBlock;
    private double scale = 100d;
    private bool isVisible = true;
    private bool showFrame = true;

    public TextLabel3(string text, string label)
    {
        key = ResourceStrings2.GetString(-923292694);
        className = new CadName(ResourceStrings2.GetString(-923330112));
        this.text = text;
        this.label = label;
        // Refresh reads className, so key and className must be set before it runs; this call
        // fills size and the text group for first use.
        Refresh();
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override int GetKindId()
    {
        return 943868237;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override int GetFormatId()
    {
        return 1349797484;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override int GetSize()
    {
        return size;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override int GetVersion()
    {
        return 6;
    }

    public string GetText()
    {
        return text;
    }

    public void SetText(string value)
    {
        text = value;
        Refresh();
    }

    public ZenviNor.Point GetLocation()
    {
        return location;
    }

    public void SetLocation(ZenviNor.Point value)
    {
        location = value;
        Refresh();
    }

    public double GetScale()
    {
        return scale;
    }

    public void SetScale(double value)
    {
        scale = value;
        Refresh();
    }

    public bool GetIsVisible()
    {
        return isVisible;
    }

    public void SetIsVisible(bool value)
    {
        isVisible = value;
        Refresh();
    }

    public bool GetShowFrame()
    {
        return showFrame;
    }

    public void SetShowFrame(bool value)
    {
        showFrame = value;
        Refresh();
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
        Refresh();
    }

    private void Refresh()
    {
        textGroup = PsdDescriptorMapper.CreateTextItemGroup(GetText(), GetLabel());
        int num = 10 + className.GetSize() + 4 + textGroup.GetRecordCount();
        // A location that reports IsEmpty drops the location entry and its share of the size.
        if (!location.IsEmpty)
        {
            locationBlock = ValuePair5.CreateNode(ResourceStrings2.GetString(-923670803), location.X, location.Y, true);
            num += locationBlock.GetRecordCount();
        }
        else
        {
            locationBlock = null;
        }

        // Scale counts as the default when it is within 0.0001 of 100: 100.00005 writes no scale
        // entry, while 100.5 does.
        if (Math.Abs(scale - 100.0) > 0.0001)
        {
            // An existing scale record is kept and only its width is updated; the Percent unit is
            // set only when the record is first created.
            if (scaleRecord == null)
            {
                scaleRecord = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923671239)));
                scaleRecord.SetWidth(GetScale());
                scaleRecord.SetCurve(MeasureUnit.Percent);
            }
            else
            {
                scaleRecord.SetWidth(scale);
            }

            num += scaleRecord.GetRecordCount();
        }
        else
        {
            scaleRecord = null;
        }

        // The frame and visibility entries are created only when they are turned off, so they
        // always carry a disabled flag.
        if (!showFrame)
        {
            frameBlock = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923671206)));
            frameBlock.SetEnabled(showFrame);
            num += frameBlock.GetRecordCount();
        }
        else
        {
            frameBlock = null;
        }

        if (!GetIsVisible())
        {
            visibilityBlock = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923671272)));
            visibilityBlock.SetEnabled(GetIsVisible());
            num += visibilityBlock.GetRecordCount();
        }
        else
        {
            visibilityBlock = null;
        }

        // GetSize returns this value, so it stays correct only because every setter ends in
        // Refresh.
        size = StreamPaddingHelper.Align(num);
    }

    public override void WriteData(StreamContainer writer, int version)
    {
        ezmm(writer);
        // The start position is handed to PadStream, which pads relative to it.
        long position = writer.Position;
        writer.Write(BigEndianConverter.Int32ToBigEndianBytes(16));
        PsdStreamHelper.WriteLengthPrefixedUnicode(writer, key);
        className.WriteTo(writer);
        // Entries are written in this order rather than Refresh's, which leaves the summed size
        // unchanged.
        int num = GetBlockCount();
        writer.Write(BigEndianConverter.Int32ToBigEndianBytes(num));
        if (frameBlock != null)
        {
            frameBlock.bnls(writer);
        }

        if (visibilityBlock != null)
        {
            visibilityBlock.bnls(writer);
        }

        if (locationBlock != null)
        {
            locationBlock.bnls(writer);
        }

        if (scaleRecord != null)
        {
            scaleRecord.bnls(writer);
        }

        textGroup.bnls(writer);
        StreamPaddingHelper.PadStream(writer, position);
    }

    /// <summary>
    /// Replaces the key and class name, then rebuilds so that size reflects the new class name.
    /// </summary>
    internal void SetSource(string name, CadName sourceClassName)
    {
        key = name;
        className = sourceClassName;
        Refresh();
    }

    private int GetBlockCount()
    {
        // The text group is always present and counts as 1. For example, a hidden label with scale
        // 150 and an empty location gives 3.
        int num = 1;
        if (visibilityBlock != null)
        {
            num++;
        }

        if (frameBlock != null)
        {
            num++;
        }

        if (scaleRecord != null)
        {
            num++;
        }

        if (locationBlock != null)
        {
            num++;
        }

        return num;
    }
}
