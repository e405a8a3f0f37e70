/*
 * Holds three Int16 values. The int constructor casts each argument to Int16, and FromArray reads
 * three consecutive elements starting at index * 3, so index 2 reads elements 6, 7 and 8.
 */
using System;

internal struct Int16Triplet
{
    public readonly Int16 Second;

    public readonly Int16 First;

    public readonly Int16 Third;

    public Int16Triplet(Int16 first, Int16 second, Int16 third)
    {
        First = first;
        Second = second;
        Third = third;
    }

    public Int16Triplet(int first, int second, int third)
        : this((Int16)first, (Int16)second, (Int16)third)
    {
    }

    public static Int16Triplet FromArray(Int16[] values, int index)
    {
        int start = index * 3;
        return new Int16Triplet(values[start], values[start + 1], values[start + 2]);
    }
}
