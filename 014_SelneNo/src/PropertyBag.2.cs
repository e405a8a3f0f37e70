/*
 * Exposes a label, an optional size limit and a NullableSettings value through typed accessors and
 * also through three untyped getter/setter bindings added to the inherited entries list. Each
 * binding wraps a private method that boxes the value on read and casts it back on write, so both
 * paths read and write the same fields.
 */
using System;

internal sealed class PropertyBag : PropertyContainer
{
    private string label;
    private int? sizeLimit;
    private NullableSettings extraData;

    public PropertyBag()
    {
        // Bindings are added as label, size limit, then extra data, each with its declared type
        // and a pair of strings; the size limit's first string is empty.
        entries.Add(new ActionBinding(new ValueFactory<object>(this.GetLabelValue), new Action<object>(this.SetLabelValue), typeof(string), new string[] { StringTable.GetString(1523055121), StringTable.GetString(1522932355) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(this.GetSizeLimitValue), new Action<object>(this.SetSizeLimitValue), typeof(int?), new string[] { string.Empty, StringTable.GetString(1522687968) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(this.GetExtraDataValue), new Action<object>(this.SetExtraDataValue), typeof(NullableSettings), new string[] { StringTable.GetString(1522730051), StringTable.GetString(1522738390) }));
    }

    public string GetLabel()
    {
        return this.label;
    }

    public void SetLabel(string value)
    {
        this.label = value;
    }

    public int? GetSizeLimit()
    {
        return this.sizeLimit;
    }

    public void SetSizeLimit(int? value)
    {
        this.sizeLimit = value;
    }

    public NullableSettings GetExtraData()
    {
        return this.extraData;
    }

    public void SetExtraData(NullableSettings value)
    {
        this.extraData = value;
    }

    private object GetLabelValue()
    {
        return this.GetLabel();
    }

    private object GetSizeLimitValue()
    {
        return this.GetSizeLimit();
    }

    private void SetSizeLimitValue(object value)
    {
        // These casts throw InvalidCastException when the value has another type, while a null
        // value becomes an empty int? here.
        this.SetSizeLimit((int?)value);
    }

    private object GetExtraDataValue()
    {
        return this.GetExtraData();
    }

    private void SetLabelValue(object value)
    {
        this.SetLabel((string)value);
    }

    private void SetExtraDataValue(object value)
    {
        this.SetExtraData((NullableSettings)value);
    }
}
