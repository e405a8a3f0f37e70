/*
 * Supplies the IList<EncoderState2> members that PackedRecordList does not support. Searching,
 * adding, inserting, removing, clearing, copying and enumeration each throw NotSupportedException,
 * so only Count, IsReadOnly, the indexer and CopyRange work.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Represents collection of <see cref="EncoderState2"/> structures.
/// </summary>
internal sealed partial class PackedRecordList
{
    public bool Remove(EncoderState2 item)
    {
        throw new NotSupportedException();
    }

    public int IndexOf(EncoderState2 item)
    {
        throw new NotSupportedException();
    }

    public void Insert(int index, EncoderState2 item)
    {
        throw new NotSupportedException();
    }

    public void RemoveAt(int index)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Enumeration throws as soon as it is requested, so foreach and LINQ over this list fail; loop
    /// over Count with the indexer instead.
    /// </summary>
    public IEnumerator<EncoderState2> GetEnumerator()
    {
        throw new NotSupportedException();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        throw new NotSupportedException();
    }

    public void Add(EncoderState2 item)
    {
        throw new NotSupportedException();
    }

    public void Clear()
    {
        throw new NotSupportedException();
    }

    public bool Contains(EncoderState2 item)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// CopyRange in the other part of this class is the working way to move elements into an
    /// EncoderState2 array.
    /// </summary>
    public void CopyTo(EncoderState2[] array, int arrayIndex)
    {
        throw new NotSupportedException();
    }
}
