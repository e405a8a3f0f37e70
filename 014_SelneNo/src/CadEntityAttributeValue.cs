/*
 * Holds a 64-bit value for an entity attribute, read from a reader or set from a boxed object, and
 * returns it boxed.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

internal sealed class CadEntityAttributeValue : CadAttributeValue<long>
{
    public CadEntityAttributeValue(CadEntityAttribute attribute)
    {
        Attribute = attribute;
    }

    public override void ReadFrom(CadReader reader)
    {
        SetInternalValue(reader.ReadInt64());
        SetIsDefined(true);
    }

    public override void SetValue(object value)
    {
        // The cast unboxes, so a boxed int or any type other than long throws
        // InvalidCastException.
        SetInternalValue((long)value);
    }

    internal override object GetValue()
    {
        return GetInternalValue();
    }
}
