/*
 * A value slot that holds one ValueWrapper. Merge takes the target type and value from another
 * slot of kind 2, and Clone makes a new holder with the same value and target type.
 */
using System;

#pragma warning disable
internal sealed class ValueHolder : ValueSlotBase
{
    private ValueWrapper value;

    public ValueWrapper GetValue2() { return this.value; }
    public void SetValue(ValueWrapper value) { this.value = value; }

    public override ValueWrapper Merge(ValueWrapper other)
    {
        // The target type is copied before the kind check, so it has already changed when an
        // unsupported kind throws.
        this.SetTargetType(other.
            GetTargetType());
        if (other.GetKind() == 2)
        {
            // The cast relies on kind 2 being a ValueHolder; any other class that reports kind 2
            // makes it throw InvalidCastException.
            this.SetValue(((ValueHolder)other).GetValue2());
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }
        return this;
    }

    public override ValueWrapper Clone()
    {
        var result = new ValueHolder();
        result.SetValue(this.GetValue2());
        result.SetTargetType(this.GetTargetType());
        return result;
    }
}
