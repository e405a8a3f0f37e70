/*
 * Sealed class with only an empty public constructor, so instances hold no state.
 */
using System.Runtime.CompilerServices;

internal sealed class Placeholder3
{
    public Placeholder3()
    {
    }
}
