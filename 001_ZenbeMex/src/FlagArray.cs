/*
 * A fixed-size array of bool flags exposed through an indexer, reporting its length as its
 * ProcessingStep priority.
 */
using System.Runtime.CompilerServices;

internal sealed class FlagArray : ProcessingStep
{
    private readonly bool[] flags;

    public FlagArray(int size)
    {
        flags = new bool[size];
    }

    [IndexerName("fjht")]
    public bool this[int index]
    {
        get { return flags[index]; }
        set { flags[index] = value; }
    }

    public override int GetPriority()
    {
        return flags.Length;
    }
}
