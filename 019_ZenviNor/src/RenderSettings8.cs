/*
 * Stores a set of byte, bool and int options on top of ImageBase, plus an XMP packet held in the
 * inherited field auis. Only two setters validate their input: the max value must lie in 0 to
 * 65535 and the quality in 0 to 7. The copy constructor copies the base state, the active flag,
 * format, compression, enabled flag, quality and XMP packet. The remaining fields keep their
 * initial values.
 */
using System;
using ZenviNor;

internal sealed class RenderSettings8 : ImageBase
{
    private byte format;

    private byte compression;

    private bool isEnabled;

    private byte quality;

    private bool isVisible;

    private int priority;

    /// <summary>
    /// isActive and isStrict start out true; the other flags start out false.
    /// </summary>
    private bool isActive = true;

    private bool isStrict = true;

    /// <summary>
    /// Starts at CommentBlock.cqgo rather than zero.
    /// </summary>
    private int maxValue = CommentBlock.cqgo;

    public RenderSettings8()
    {
    }

    public RenderSettings8(RenderSettings8 other) : base(other)
    {
        isActive = other.isActive;
        format = other.format;
        compression = other.compression;
        isEnabled = other.isEnabled;
        quality = other.quality;
        auis = other.auis;
    }

    public override XmpPacketWrapper GetXmpPacket()
    {
        return auis;
    }

    public override void SetXmpPacket(XmpPacketWrapper value)
    {
        auis = value;
    }

    public bool GetIsStrict()
    {
        return isStrict;
    }

    public void SetIsStrict(bool value)
    {
        isStrict = value;
    }

    public int GetMaxValue()
    {
        return maxValue;
    }

    public void SetMaxValue(int value)
    {
        // The range is inclusive, so 0 and 65535 pass while -1 or 65536 throw; on failure the
        // stored value is unchanged.
        if (value < 0 || value > 65535)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923750612));
        }

        maxValue = value;
    }

    public byte GetQuality()
    {
        return quality;
    }

    public void SetQuality(byte value)
    {
        // Because byte is unsigned, only values above 7 need rejecting; 0 to 7 are stored as
        // given.
        if (value > 7)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923750629), ResourceStrings2.GetString(-923424807));
        }

        quality = value;
    }

    public bool GetIsEnabled()
    {
        return isEnabled;
    }

    public void SetIsEnabled(bool value)
    {
        isEnabled = value;
    }

    public byte GetCompression()
    {
        return compression;
    }

    public void SetCompression(byte value)
    {
        compression = value;
    }

    public byte GetFormat()
    {
        return format;
    }

    public void SetFormat(byte value)
    {
        format = value;
    }

    public bool GetIsActive()
    {
        return isActive;
    }

    public void SetIsActive(bool value)
    {
        isActive = value;
    }

    public bool GetIsVisible()
    {
        return isVisible;
    }

    public void SetIsVisible(bool value)
    {
        isVisible = value;
    }

    public int GetPriority()
    {
        return priority;
    }

    public void SetPriority(int value)
    {
        priority = value;
    }
}
