/*
 * Stores an optional integer, an optional double and a reference value. The constructor registers
 * one binding for each, pairing a boxed getter and setter with the declared type and a key name.
 * Code working through the base's Bindings list can then read and write all three as object.
 */
using System;

/// <summary>
/// Holds an integer, a double and a reference value, each exposed through a binding.
/// </summary>
internal sealed class ValueContainer : SettingsBase
{
    private int? _intValue;

    private double? _doubleValue;

    private ObjectRef _referenceValue;

    /// <summary>
    /// Initializes a new instance of the <see cref="ValueContainer" /> class.
    /// </summary>
    public ValueContainer()
    {
        // The bindings are added in this order: integer, then double, then reference.
        this.Bindings.Add(new BindingDescriptor(new Provider<object>(GetIntValueBoxed), new Action<object>(SetIntValueBoxed), typeof(int?), new[] { StringTable.DecodeString(2109502301) }));

        this.Bindings.Add(new BindingDescriptor(new Provider<object>(GetDoubleValueBoxed), new Action<object>(SetDoubleValueBoxed), typeof(double?), new[] { StringTable.DecodeString(2109645846) }));

        this.Bindings.Add(new BindingDescriptor(new Provider<object>(GetReferenceValueBoxed), new Action<object>(SetReferenceValueBoxed), typeof(ObjectRef), new[] { StringTable.DecodeString(2109645825) }));
    }

    public int? GetIntValue()
    {
        return _intValue;
    }

    public void SetIntValue(int? value)
    {
        this._intValue = value;
    }

    public double? GetDoubleValue()
    {
        return _doubleValue;
    }

    public void SetDoubleValue(double? value)
    {
        this._doubleValue = value;
    }

    public ObjectRef GetReferenceValue()
    {
        return _referenceValue;
    }

    public void SetReferenceValue(ObjectRef value)
    {
        this._referenceValue = value;
    }

    private object GetIntValueBoxed()
    {
        return GetIntValue();
    }

    private void SetIntValueBoxed(object value)
    {
        // A null value clears the field and a boxed int is unboxed, but a boxed value of another
        // type, such as a long, throws InvalidCastException.
        SetIntValue((int?)value);
    }

    private object GetDoubleValueBoxed()
    {
        return GetDoubleValue();
    }

    private void SetDoubleValueBoxed(object value)
    {
        SetDoubleValue(new double?(PostScriptSerializer.ToDouble(value)));
    }

    private object GetReferenceValueBoxed()
    {
        return GetReferenceValue();
    }

    private void SetReferenceValueBoxed(object value)
    {
        // A value that is not an ObjectRef throws InvalidCastException, while null is stored as
        // is.
        SetReferenceValue((ObjectRef)value);
    }
}
