/*
 * Holds a record section's list of unsigned entries, read by WriteTable after the base header and
 * serialized again by ToBytes. The format's usage value picks the entry width: usage 0 stores
 * 16-bit values that are doubled on read and halved on write, and any other usage stores 32-bit
 * values unchanged. GetTable calls EnsureLoaded before returning the list, so the table is filled
 * on first access.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using System.IO;

/// <summary>
/// Record section holding a table of unsigned entries.
/// </summary>
class ValueTable : ColorInfo
{
  ValueTable.UintList _colorTable;

  internal ValueTable(RecordInfo2 source, FontContext2 context)
    : base(source, context)
  {
  }
  internal ValueTable(RenderNode node, uint signature, uint width, uint height)
    : base(node, signature, width, height)
  {
  }

  /// <summary>
  /// Returns the table of entries.
  /// </summary>
  internal virtual ValueTable.UintList GetTable()
  {
    EnsureLoaded();

    return _colorTable;
  }

  internal override void WriteHeader(DataReader source)
  {
    base.WriteHeader(source);
  }

  internal override void WriteTable(DataReader src)
  {
    base.WriteTable(src);
    if (!IsEmpty())
    {
      src.Seek((long) ObjectSize());
      int _paletteSize = GetInfo().GetHeader().GetColorsUsed();

      if (_paletteSize < 0)
        throw new InvalidDataException("Invalid number of colors used.");

      short _startIndex = GetInfo().GetFormat().GetUsage();
      // Redim table; entries are appended as they are read from the stream
      _colorTable = new UintList(0);
      if (_startIndex == 0)
      {
        // Reads the colors-used count plus one entries, so a count of 3 reads 4; a stored 5
        // becomes 10 in memory.
        for (int _cInd = 0; _cInd < _paletteSize + 1; _cInd++)
          _colorTable.Add(src.ReadUInt16() * 2u);
      }
      else
      {
        for (int _cInd = 0; _cInd < _paletteSize + 1; _cInd++)
          _colorTable.Add(src.ReadUInt32());
      }
    }
    else
      _colorTable = new UintList(1);
  }

  internal override void ToBytes(out System.Byte[] buffer, out uint bufSize, out uint recSize)
  {
    if (!IsEmpty())
      base.ToBytes(out buffer, out bufSize, out recSize);


    System.IO.MemoryStream ms = new System.IO.MemoryStream();
    BinaryStreamWriter tmp = new BinaryStreamWriter(ms, true);
    try
    {
      for (int i = 0; i < GetTable().GetCount(); ++i)
      {
        // A usage other than 0 writes the entry as 32 bits, matching how it was read.
        switch (GetInfo().GetFormat().GetUsage())
        {
          case 0:
            // Shifting right by one undoes the doubling from WriteTable, so 10 is written back as
            // 5.
            tmp.WriteInt16((Int16)(GetTable().GetValue(i) >> 1));
            break;
          default:
            tmp.WriteInt32((Int32)(GetTable().GetValue(i)));
            break;
        }
      }

      Read(tmp, ms, out buffer, out bufSize, out recSize);
    }
    finally
    {
      ((IDisposable)tmp).Dispose();
    }

  }


  /// <summary>
  /// Thin wrapper over List&lt;uint&gt; that starts empty whatever size is given; the size only
  /// sets the initial capacity.
  /// </summary>
  internal sealed class UintList
  {
    IList<uint> _buffer;
    internal UintList(int size)
    {
      _buffer = new List<uint>(size);
    }
    public int GetCount()
    {
      return _buffer.Count;
    }
    public uint GetValue(int index)
    {
      return _buffer[index];
    }
    public void SetValue(int index, uint value)
    {
      _buffer[index] = value;
    }
    public void Add(uint elt)
    {
      _buffer.Add(elt);
    }
    public void AddInt(int elt)
    {
      _buffer.Add((uint)elt);
    }
  }
}
