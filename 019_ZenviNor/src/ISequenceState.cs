/*
 * Cloneable sequence state with a Count and checks for items and emptiness.
 */
using System;

interface ISequenceState : ICloneable
{
    bool HasItems();

    bool IsEmpty();

    int Count { get; }
}
