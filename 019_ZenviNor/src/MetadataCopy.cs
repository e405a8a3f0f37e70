/*
 * Builds a descriptor by copying a source ImageDescriptor's base properties through the base
 * setters, and adds its own label, alias, size, offset, reserved, units and flags fields. Those
 * added fields are not filled by the constructor. They keep default values (null, zero) until
 * their setters run.
 */
using System;

internal sealed class MetadataCopy : ImageDescriptor
{
    private string label;

    private string alias;

    private int width;

    private int height;

    private int offsetX;

    private int offsetY;

    private int reserved;

    private ContextState units;

    private short flags;

    /// <summary>
    /// Only the properties reached through the base getters are taken from the source; the fields
    /// declared in this class stay at their defaults.
    /// </summary>
    public MetadataCopy(ImageDescriptor source)
    {
        SetResolution(source.GetResolution());
        SetWidth(source.GetWidth());
        SetHeight(source.GetHeight());
        SetChannelCount(source.GetChannelCount());
        SetPalette(source.GetPalette());
        SetColorType(source.GetColorType());
        SetBitDepth(source.GetBitDepth());
        SetCompression(source.GetCompression());
        SetColormap(source.GetColormap());
        SetTransform(source.GetTransform());
        SetMetadata(source.GetMetadata());
        SetTimestamp(source.GetTimestamp());
        SetSource(source.GetSource());
        SetSignature(source.GetSignature());
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public string GetAlias()
    {
        return alias;
    }

    public void SetAlias(string value)
    {
        alias = value;
    }

    /// <summary>
    /// Reads this class's own width field, which is separate from the base width the constructor
    /// copies, so the two can hold different values.
    /// </summary>
    public int GetWidth4()
    {
        return width;
    }

    public void SetWidth3(int value)
    {
        width = value;
    }

    /// <summary>
    /// Like GetWidth4, this uses the class's own height field, not the copied base height.
    /// </summary>
    public int GetHeight4()
    {
        return height;
    }

    public void SetHeight3(int value)
    {
        height = value;
    }

    public int GetOffsetX()
    {
        return offsetX;
    }

    public void SetOffsetX(int value)
    {
        offsetX = value;
    }

    public int GetOffsetY()
    {
        return offsetY;
    }

    public void SetOffsetY(int value)
    {
        offsetY = value;
    }

    public int GetReserved()
    {
        return reserved;
    }

    /// <summary>
    /// Only zero is accepted. Any other value throws before the field is written, so the stored
    /// value stays unchanged.
    /// </summary>
    public void SetReserved(int value)
    {
        if (value != 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923691454));
        }

        reserved = value;
    }

    public ContextState GetUnits()
    {
        return units;
    }

    public void SetUnits(ContextState value)
    {
        units = value;
    }

    public short GetFlags()
    {
        return flags;
    }

    public void SetFlags(short value)
    {
        flags = value;
    }
}
