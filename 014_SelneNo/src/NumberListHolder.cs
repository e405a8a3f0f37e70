/*
 * Holds a list of doubles, with object-typed accessors that pass through to the typed getter and
 * setter.
 */
using System.Collections.Generic;

internal sealed class NumberListHolder : ElementContainer
{
    private List<double> numbers;

    public List<double> GetNumbers()
    {
        return this.numbers;
    }

    public void SetNumbers(List<double> value)
    {
        this.numbers = value;
    }

    private object GetValueObject()
    {
        return GetNumbers();
    }

    private void SetValueObject(object value)
    {
        // A value that is not a List<double> throws InvalidCastException; null is stored as is.
        SetNumbers((List<double>)value);
    }
}
