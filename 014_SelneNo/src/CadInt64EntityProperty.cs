/*
 * Holds a long value for a CAD entity attribute. Setting it from a CadEntityValue also locks it
 * through SetLocked(true), while SetValueObject only unboxes and stores the value.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[LabelAttribute]
internal sealed class CadInt64EntityProperty : FlaggedEntityValue<long>
{
    public CadInt64EntityProperty(CadEntityAttribute attr)
    {
        this.attribute = attr;
    }

    public override void SetValue(CadEntityValue value)
    {
        this.SetValue(value.AsLong());
        this.SetLocked(true);
    }

    public override void SetValueObject(object value)
    {
        this.SetValue((long)value);
    }

    internal override object GetPayload()
    {
        return this.GetValue52();
    }
}
