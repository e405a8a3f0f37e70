/*
 * Holds one small signed value for each index in an inclusive range read from a binary record.
 * Read takes the first and last index and a bit depth of 1 to 3, then unpacks one field per index
 * from 16-bit words. GetEntry maps an index back to its field and answers 0 outside the range or
 * when nothing was read.
 */
using System;
using System.Collections.Generic;

internal sealed class PackedIndexTable : BinaryRecord
{
    private int _firstIndex;
    private int _lastIndex;
    private int _bitDepth;
    private List<sbyte> _packedSigns = new List<sbyte>();

    internal PackedIndexTable(long blockLength)
        : base(blockLength)
    {
    }

    public int GetFirstIndex()
    {
        return _firstIndex;
    }

    public int GetLastIndex()
    {
        return _lastIndex;
    }

    public sbyte GetEntry(int index)
    {
        if (index < _firstIndex || index > _lastIndex) 
        {
            return (sbyte) 0;
            
        }

        if (this._packedSigns.Count == 0) 
        {
            return (sbyte)0;
        }

        // Read fills exactly last - first + 1 fields, so index - first stays inside the list.
        return this._packedSigns[index - GetFirstIndex()];
    }


    internal override void Read(BinaryStreamReader reader)
    {
        reader.Seek(MarkerBytes);
        _firstIndex = reader.ReadUInt16();
        _lastIndex = reader.ReadUInt16();
        if (_lastIndex < _firstIndex)
        {
            throw new ArgumentError(string.Format(StringDecoder.DecodeString(312506089), _firstIndex, _lastIndex));
        }

        int bitDepth = reader.ReadUInt16();
        if (bitDepth < 1 || bitDepth > 3)
        {
            throw new ArgumentError(string.Format(StringDecoder.DecodeString(312506046), bitDepth));
        }

        _bitDepth = bitDepth;
        // Depth 1, 2 or 3 gives fields of 2, 4 or 8 bits, so 8, 4 or 2 fields per 16-bit word.
        int bitsOccupiedByItem = (int)Math.Pow(2, bitDepth);
        int quantizationCount = _lastIndex - _firstIndex + 1;
        int itemsInByte = 16 / bitsOccupiedByItem;
         
        while (_packedSigns.Count < quantizationCount)
        {
            ushort signByte = reader.ReadUInt16();
            // Range 10 to 14 at depth 2 holds 5 fields: the first word gives 4, the second only
            // the 1 left, and the rest of its bits are dropped.
            if (quantizationCount > _packedSigns.Count + itemsInByte)
            {
                for (int i = 0; i < itemsInByte; i++)
                {
                    int mask = i * bitsOccupiedByItem;
                    // ReadBits gets the field's bit offset, i times the width, along with the
                    // width.
                    _packedSigns.Add(ValueHelpers.ReadBits(signByte, mask, bitsOccupiedByItem));
                }
            }
            else
            {
                int itemsLeft = quantizationCount - _packedSigns.Count;
                for (int i = 0; i < itemsLeft; i++)
                {
                    int mask = i * bitsOccupiedByItem;
                    _packedSigns.Add(ValueHelpers.ReadBits(signByte, mask, bitsOccupiedByItem));
                }
            }
        }
    }
}
