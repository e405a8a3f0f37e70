/*
 * Holds column, row, precision, count and capacity numbers with an element array, and joins some
 * of them into one text line.
 */
using System;

internal sealed class ElementSet
{
    public uint columns;
    public byte precision;
    public uint rows;
    public uint count;
    public uint capacity;
    public Element2[] elements;

    /// <summary>
    /// Rows and capacity are left out of the text, and a null elements array makes Array.ConvertAll
    /// throw.
    /// </summary>
    public string Describe()
    {
        return $"{StringDecoder.DecodeString(312671383)}{columns}{StringDecoder.DecodeString(312671399)}{precision}{StringDecoder.DecodeString(312671415)}{count}{StringDecoder.DecodeString(312691327)}{string.Join(StringDecoder.DecodeString(312691327), Array.ConvertAll(elements, element => element.GetLabel()))}";
    }
}
