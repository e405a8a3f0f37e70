/*
 * Stores 32-bit values and converts them to and from a stream of 4-byte little-endian integers.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

class UnitBuffer
{
    private readonly LongList _values = new LongList();

    internal UnitBuffer()
    {
    }

    /// <summary>
    /// Rewinds the stream and reads Length / 4 values, so trailing bytes are ignored: a 10-byte
    /// stream yields 2 values.
    /// </summary>
    internal UnitBuffer(Stream stream)
    {
        stream.Position = 0;
        ReadFrom(stream, (Int32)stream.Length / 4);
    }

    /// <summary>
    /// Capacity grows once, up front, to fit the existing and new values. The reader is not
    /// disposed, so the stream stays open.
    /// </summary>
    internal void ReadFrom(Stream stream, int length)
    {
        BinaryReader br = new BinaryReader(stream, Encoding.Unicode);

        var newCapacity = _values.GetCount() + length;
        if (_values.GetCapacity() < newCapacity)
        {
            _values.SetCapacity(newCapacity);
        }

        for (int i = 0; i < length; i++)
        {
            _values.Add(br.ReadUInt32());
        }
    }

    /// <summary>
    /// The returned stream is positioned at its end, so a caller must reset Position before reading
    /// from it.
    /// </summary>
    internal MemoryStream ToStream()
    {
        MemoryStream stream = new MemoryStream();

        BinaryWriter bw = new BinaryWriter(stream, Encoding.Unicode);

        for (uint i = 0; i < _values.GetCount(); i++)
        {
            bw.Write(this[i]);
        }

        return stream;
    }

    internal void Add(uint code)
    {
        _values.Add(code);
    }

    [IndexerName("Code")]
    internal uint this[uint index]
    {
        get
        {
            return (uint)_values[(int)index];
        }
        set
        {
            _values[(int)index] = value;
        }
    }

    internal int GetCount()
    {
        return _values.GetCount();
    }
}
