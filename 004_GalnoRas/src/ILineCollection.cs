/*
 * Indexed sequence of ICharacter items with a count, a text search and joining into one string.
 * Replace, Remove, Trim and Copy each return an ILineCollection, and whether that is a new
 * instance is up to the implementer.
 */
using System.Collections;
using System.Collections.Generic;

internal interface ILineCollection : IEnumerable<ICharacter>, IEnumerable
{
    int GetCount();

    ICharacter this[int index] { get; }

    int IndexOfText(string text);

    ILineCollection Replace(string oldValue, string newValue);

    ILineCollection Remove(int index, int count);

    ILineCollection Trim();

    ILineCollection Copy();

    string Join();
}
