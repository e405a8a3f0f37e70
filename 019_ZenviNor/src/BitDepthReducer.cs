/*
 * Reads groups of bit-packed fields of differing widths from a byte list, most significant bit
 * first, and scales each field to a byte. The widths and scales arrays run in parallel, and their
 * widths add up to the bits one group takes. Decode reads one group, starting at the byte pos
 * points to and at the bit offset left by the previous call, and advances pos past each byte it
 * finishes. The bit accumulator and the offset persist between calls: CopyBlock sets the offset
 * for a chosen sample and Reset clears them. GetOffset and HandleValue are hooks that subclasses
 * can override.
 */
using System;

using System.Collections.Generic;

/// <summary>
/// Unpacks bit-packed samples of the given bit counts and scales them to byte values.
/// </summary>
internal class BitDepthReducer : IDecompressor
{
    private readonly UInt16[] _mMapArray2;
    private readonly Double[] _mScaleArray;
    private readonly Int32 _moveForwardFactor;
    private Int32 _bitsBuffer;
    private Int32 _bitsLeft;
    private Int32 _mLeftBits;

    public BitDepthReducer(UInt16[] bits, Double[] scale)
    {
        if (bits.Length != scale.Length)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923764209));
        }

        _mMapArray2 = bits;
        _mScaleArray = scale;
        for (var i = 0; i < bits.Length; i++)
        {
            // Bits per group; for example, widths {5, 6, 5} give 16.
            _moveForwardFactor += bits[i];
        }
    }

    /// <summary>
    /// Returns the bit counts of the samples
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public UInt16[] GetCodeTable()
    {
        return this._mMapArray2;
    }

    /// <summary>
    /// Resets current state of the decoder
    /// </summary>
    public virtual void Reset()
    {
        _bitsBuffer = 0;
        _bitsLeft = 0;
        _mLeftBits = 0;
    }

    /// <summary>
    /// Fetches value from the stream
    /// </summary>
    public Byte[] Decode(IList<Byte> stream, ref Int32 pos)
    {
        var samples = new Byte[_mMapArray2.Length];
        Pack(samples, stream, ref pos, _mLeftBits, 1);
        return samples;
    }

    /// <summary>
    /// Sets the bit position for the given sample
    /// </summary>
    public virtual void CopyBlock(IList<Byte> stream, Int32 position, Int32 bitOffset, Int32 sampleIndex)
    {
        // Bit position inside a byte where sample sampleIndex starts, computed in 64 bits so the
        // product cannot overflow. Example: 12 bits per group, sample 3, bitOffset 0 gives 36 % 8
        // = 4.
        _mLeftBits = (Int32)((sampleIndex * (Int64)_moveForwardFactor + bitOffset) % 8);
    }

    /// <summary>
    /// Returns the offset added to the scaled sample
    /// </summary>
    protected virtual Int32 GetOffset(Int32 position)
    {
        return 0;
    }
    
    /// <summary>
    /// Handles a sample after it has been read from the stream
    /// </summary>
    protected virtual void HandleValue(Int32 pixel, Byte value)
    {
    }

    protected void Pack(Byte[] buffer, IList<Byte> stream, ref Int32 pos, Int32 left, Int32 count)
    {
        // Mask for the bits of the current byte that have not been consumed yet; with left = 3 it
        // is 31, keeping the low 5 bits.
        var dyn = (1 << (8 - left)) - 1;
        var totalBits = (Int32)((Int64)count * _moveForwardFactor);
        while (totalBits > 0)
        {
            var i = 0;
            while (i < _mMapArray2.Length)
            {
                Int32 length = _mMapArray2[i];

                // Pulls bits from successive bytes into the accumulator until it holds enough for
                // the current field.
                while (_bitsLeft < length)
                {
                    _bitsBuffer <<= 8 - left;
                    _bitsBuffer |= stream[pos] & dyn;
                    // Near the end of the group fewer bits may be needed than the byte still
                    // holds. Example: left 0 and 3 bits needed gives bitsLength 3, and the shift
                    // below drops the 5 unread low bits.
                    var bitsLength = Math.Min(8 - left, totalBits);
                    if (left + bitsLength < 8)
                    {
                        _bitsBuffer >>= 8 - left - bitsLength;
                    }

                    _bitsLeft += bitsLength;
                    totalBits -= bitsLength;
                    left += bitsLength;
                    // Once a byte is used up, reading moves to the next byte with a full mask.
                    if (left == 8)
                    {
                        left = 0;
                        dyn = 255;
                        pos++;
                    }
                    else
                    {
                        dyn = (1 << (8 - left)) - 1;
                    }
                }

                while (_bitsLeft >= length)
                {
                    // Takes the oldest unread bits. With 8 bits buffered and a width of 5, the
                    // accumulator is shifted right by 3 and masked with 31.
                    var compressed = (_bitsBuffer >> (_bitsLeft - length)) & ((1 << length) - 1);
                    // Scales and rounds half up. Example: a 5-bit value of 31 with scale 255/31
                    // gives 255.5, which truncates to 255.
                    compressed = (Int32)(_mScaleArray[i] * compressed + 0.5);
                    // The subclass offset is added before the cast, so the sum wraps modulo 256.
                    var value = (Byte)(compressed +  GetOffset(i));

                    HandleValue(i, value);
                    if (buffer != null)
                    {
                        buffer[i] = value;
                    }
                    
                    i++;
                    _bitsLeft -= length;
                    if (i == _mMapArray2.Length)
                    {
                        break;
                    }
                    length = _mMapArray2[i];
                }
            }
        }
        // Stores the bit offset so the next Decode continues mid-byte where this one stopped.
        _mLeftBits = left;
    }
}
