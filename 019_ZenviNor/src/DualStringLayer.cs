/*
 * Represents a keyed segment carrying two required CadName values. The constructor and each setter
 * reject null, so both values are never null. Serialization writes a fixed four-byte big-endian
 * tag, then the first value, then the second, and anything reading it back depends on that order.
 */
using System;
using System.Text;
using ZenviNor;

[StringValue]
internal class DualStringLayer : ContainerSegment
{
    private CadName name;
    private CadName caption;
    public DualStringLayer(CadName key, CadName nameValue, CadName captionValue) : base(key)
    {
        if (nameValue == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923783428));
        }
        if (captionValue == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923783487));
        }
        name = nameValue;
        caption = captionValue;
    }
    /// <summary>
    /// Returns the same constant that the writer emits as the tag, not a byte count worked out from
    /// the two names.
    /// </summary>
    public override int GetPayloadSize()
    {
        return 0x656E756D;
    }
    public CadName get_Name()
    {
        return name;
    }
    public void set_Name(CadName value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923783466));
        }
        name = value;
    }
    public CadName get_Caption()
    {
        return caption;
    }
    public void set_Caption(CadName value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923783461));
        }
        caption = value;
    }
    /// <summary>
    /// Adds the base size to the sizes reported by both names. Neither name can be null here.
    /// </summary>
    public override int GetRecordCount()
    {
        return GetSize() + get_Name().GetSize() + get_Caption().GetSize();
    }
    protected override void __n73cb3aacec2c20472b9b6f77(ZenviNor.StreamContainer stream)
    {
        // The tag goes first, big-endian, ahead of the two names.
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(0x656E756D));
        name.WriteTo(stream);
        caption.WriteTo(stream);
    }
}
