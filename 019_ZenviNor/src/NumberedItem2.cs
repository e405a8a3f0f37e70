/*
 * Holds one mutable integer that Value returns boxed and that GetNumber and SetNumber read and
 * replace.
 */
using System.Runtime.CompilerServices;

internal sealed class NumberedItem2 : PropertyBase
{
    private int number;

    public NumberedItem2(int number)
    {
        this.number = number;
    }

    [SpecialName]
    public override object Value()
    {
        return this.number;
    }

    public int GetNumber()
    {
        return this.number;
    }

    public void SetNumber(int number)
    {
        this.number = number;
    }
}
