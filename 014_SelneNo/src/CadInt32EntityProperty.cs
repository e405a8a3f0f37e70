/*
 * Holds an int value for a CAD entity attribute. Generic values are converted with AsInt and boxed
 * objects are unboxed, then both are stored through the typed SetValue. GetPayload returns the
 * stored value boxed.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[LabelAttribute]
internal sealed class CadInt32EntityProperty : FlaggedEntityValue<int>
{
    public CadInt32EntityProperty(CadEntityAttribute attr)
    {
        this.attribute = attr;
    }

    public CadInt32EntityProperty()
    {
    }

    public CadInt32EntityProperty(CadEntityAttribute attr, AttributeDataKind dataType) : base(attr, dataType)
    {
    }

    public CadInt32EntityProperty(CadEntityAttribute attr, AttributeDataKind dataType, int value) : base(attr, dataType, value)
    {
    }

    public override void SetValue(CadEntityValue value)
    {
        this.SetValue(value.AsInt());
    }

    public override void SetValueObject(object value)
    {
        // Unboxing needs a boxed int: any other boxed type throws InvalidCastException, and null
        // throws NullReferenceException.
        this.SetValue((int)value);
    }

    internal override object GetPayload()
    {
        return this.GetValue52();
    }
}
