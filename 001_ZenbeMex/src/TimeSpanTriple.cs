/*
 * Holds three long values, set once in the constructor and read back through one getter each.
 */
using ZenbeMex;

internal sealed class TimeSpanTriple
{
    private readonly long valueA;

    private readonly long valueB;

    private readonly long valueC;

    internal TimeSpanTriple( long valueA,  long valueB,  long valueC)
    {
        this.valueA = valueA;
        this.valueB = valueB;
        this.valueC = valueC;
    }

    internal long GetValueA()
    {
        return valueA;
    }

    internal long GetValueB()
    {
        return valueB;
    }

    internal long GetValueC()
    {
        return valueC;
    }
}
