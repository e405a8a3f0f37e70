/*
 * Keeps the minimum, maximum and current value of a range control in the property store under
 * three numeric keys. The bound setters pull the value back into range, and the value setter
 * refuses anything out of range.
 */
using ZenbeMex.Drawing.Ole;

internal abstract class RangeControl : Forms2OleControl
{
    internal RangeControl(string name, PropertyDefaults defaults = null) : base(name, defaults) { }

    internal int Minimum()
    {
        return (int)PropertyStore.GetValueOrDefault(31160);
    }

    internal void Minimum(int minimum)
    {
        // The new bound is stored before the value is checked, so it stays changed even if the
        // adjusted Value call throws. Bounds go to efpg smaller first, so a reversed range of
        // minimum 10 and maximum 0 gives it the pair 0, 10.
        PropertyStore.SetValue(31160, minimum);

        int current = Value();
        int maximum = Maximum();

        if (!MathUtil.efpi(current, minimum, maximum))
        {
            // Adjust Value to be within the bounds of the new range.
            Value(minimum < maximum ? MathUtil.efpg(current, minimum, maximum) : MathUtil.efpg(current, maximum, minimum));
        }
    }

    internal int Maximum()
    {
        return (int)PropertyStore.GetValueOrDefault(31165);
    }

    internal void Maximum(int maximum)
    {
        PropertyStore.SetValue(31165, maximum);

        int current = Value();
        int minimum = Minimum();

        if (!MathUtil.efpi(current, minimum, maximum))
        {
            // Adjust Value to be within the bounds of the new range.
            Value(minimum < maximum ? MathUtil.efpg(current, minimum, maximum) : MathUtil.efpg(current, maximum, minimum));
        }
    }

    internal int Value()
    {
        return (int)PropertyStore.GetValueOrDefault(31170);
    }

    internal void Value(int value)
    {
        if (!MathUtil.efpi(value, Minimum(), Maximum()))
            throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2077216328), StringTable2.Lookup(-2077216331));

        PropertyStore.SetValue(31170, value);
    }
}
