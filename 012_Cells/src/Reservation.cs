/*
 * Groups a capacity, a used length and the reserved item list; the constructor stores all three
 * without copying or checks.
 */
using System.Collections;

internal sealed class Reservation
{
    internal System.Collections.ArrayList Items;

    internal int Capacity;

    internal int Length;

    internal Reservation(int capacity, int length, System.Collections.ArrayList items)
    {
        Items = items;
        Length = length;
        Capacity = capacity;
    }
}
