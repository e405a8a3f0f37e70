/*
 * Holds a main property dictionary, either the one passed in or a new one, plus a replaceable
 * extra dictionary that reads fall back to. GetValue looks in the main dictionary first, then the
 * extra one, and returns new T() when neither has the key. SetValue writes only to the main
 * dictionary and then raises the change notification. GetBytes3 encodes only the main dictionary,
 * for the given version.
 */
using System;
using System.Collections.Generic;
[StringValue]
internal abstract class SettingsBase2 : ChangeNotifier
{
    private readonly Dictionary<string, object> properties;
    private Dictionary<string, object> extraProperties = new Dictionary<string, object>();
    protected SettingsBase2(Dictionary<string, object> values)
    {
        this.properties = values;
    }
    protected SettingsBase2()
    {
        this.properties = new Dictionary<string, object>();
    }
    public int GetPropertyCount()
    {
        // A null dictionary passed to the first constructor counts as zero properties here.
        if (this.properties == null)
        {
            return 0;
        }
        return this.properties.Count;
    }
    internal Dictionary<string, object> GetExtraProperties()
    {
        return this.extraProperties;
    }
    internal void SetExtraProperties(Dictionary<string, object> value)
    {
        if (value == null)
        {
            // Null is rejected so GetValue can always query the extra dictionary.
            throw new ArgumentNullException(ResourceStrings2.GetString(-923778124));
        }
        this.extraProperties = value;
    }
    public virtual byte[] GetBytes3(int version)
    {
        return PdfValueEncoder.EncodeValue(this.properties, version);
    }
    internal virtual Dictionary<string, object> GetProperties()
    {
        return this.properties;
    }
    protected internal T GetValue<T>(string key) where T : new()
    {
        object value;
        if (this.properties.ContainsKey(key))
        {
            value = this.properties[key];
        }
        else
        {
            if (this.GetExtraProperties().ContainsKey(key))
            {
                value = this.GetExtraProperties()[key];
            }
            else
            {
                return new T();
            }
        }
        // A stored int requested as double is converted instead of failing the cast. Other
        // mismatched types go straight to the cast and throw InvalidCastException.
        if (typeof (T) == PdfValueEncoder.DoubleType && !(value is double))
        {
            value = PdfValueEncoder.ToDouble(value);
        }
        return (T)value;
    }
    protected internal void SetValue(string key, object value)
    {
        // An existing key is overwritten, so keys never repeat, and the change is raised even when
        // the value is the same.
        if (this.properties.ContainsKey(key))
        {
            this.properties[key] = value;
        }
        else
        {
            this.properties.Add(key, value);
        }
        this.RaiseChanged();
    }
}
