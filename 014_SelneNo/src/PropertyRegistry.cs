/*
 * Holds one int and one double setting and registers each in the inherited entries list as an
 * ActionBinding: an object-returning getter, an object-taking setter, the value type and a name
 * array taken from the string table. The int binding is added first, then the double.
 */
using System;

internal sealed class PropertyRegistry : PropertyContainer
{
    private int intSetting;

    private double doubleSetting;

    public PropertyRegistry()
    {
        // The getter boxes the field. The setter unboxes with an exact cast, so passing a boxed
        // long or float throws InvalidCastException instead of converting.
        entries.Add(new ActionBinding(new ValueFactory<object>(this.ReadIntSetting), new Action<object>(this.WriteIntSetting), typeof(int), new string[] { StringTable.GetString(1522738916), string.Empty }));
        entries.Add(new ActionBinding(new ValueFactory<object>(this.ReadDoubleSetting), new Action<object>(this.WriteDoubleSetting), typeof(double), new string[] { StringTable.GetString(1522738921), string.Empty }));
    }

    public int GetIntSetting()
    {
        return this.intSetting;
    }

    public void SetIntSetting(int value)
    {
        this.intSetting = value;
    }

    public double GetDoubleSetting()
    {
        return this.doubleSetting;
    }

    public void SetDoubleSetting(double value)
    {
        this.doubleSetting = value;
    }

    private object ReadIntSetting()
    {
        return this.GetIntSetting();
    }

    private void WriteIntSetting(object value)
    {
        this.SetIntSetting((int)value);
    }

    private object ReadDoubleSetting()
    {
        return this.GetDoubleSetting();
    }

    private void WriteDoubleSetting(object value)
    {
        this.SetDoubleSetting((double)value);
    }
}
