/*
 * Records bits in a growable BitVector, where _pos is the index of the last written bit and -1
 * means nothing has been written yet. PushState saves the current buffer and position on two
 * stacks and starts an empty one. InvokeWithPoppedState then takes the bits written since that
 * push, restores the saved buffer, runs the callback so that its writes land first, and appends
 * the taken bits after them. Every write goes through EnsureCapacity, which grows the buffer ahead
 * of the index about to be set.
 */
using System.Collections;
using System.Collections.Generic;

[LabelAttribute]
internal sealed class BitStream : IEnumerable, IEnumerator
{
    public BitStream()
    {
        // A cursor of -1 puts enumeration before the first bit, and a buffer of length 0 makes the
        // first write grow it.
        _current = -1;
        _pos = -1;
        _bitsArray = new BitVector(0, false);
    }

    public long GetBitPosition() { return _pos; }
    public void SetBitPosition(long position) { _pos = position; }
    public bool this[long index] { get { return _bitsArray[index]; } }
    public bool HasBits() { return _pos >= 0; }

    /// <summary>
    /// Copies bits 0 through _pos into a vector of exactly that length, so a _pos of 9 gives 10
    /// bits. An empty stream gives a zero-length vector.
    /// </summary>
    public BitVector Snapshot()
    {
        if (GetBitPosition() < 0)
        {
            return new BitVector(0, false);
        }

        var result = new BitVector(GetBitPosition() + 1, false);
        for (long i = 0; i < result.GetBitLength(); i++)
        {
            result[i] = _bitsArray[i];
        }

        return result;
    }

    public byte[] ToBytes()
    {
        if (GetBitPosition() < 0)
        {
            return new byte[0];
        }

        return _bitsArray.ExtractFrom(0);
    }

    public void PushState()
    {
        _tempBitsArrays.Push(_bitsArray);
        _tempIndexes.Push(_pos);
        _bitsArray = new BitVector(0, false);
        _pos = -1;
    }

    public delegate void StateCallback();

    /// <summary>
    /// Must follow a matching PushState, because Stack.Pop throws InvalidOperationException when
    /// both stacks are empty. The snapshot is taken before the restore, because the restore
    /// replaces the buffer it reads from.
    /// </summary>
    public void InvokeWithPoppedState(StateCallback callback)
    {
        var pushedBits = Snapshot();

        _bitsArray = _tempBitsArrays.Pop();
        _pos = _tempIndexes.Pop();
        callback();
        AppendBits(pushedBits);
    }

    public void WriteBit(bool bit)
    {
        _pos++;
        EnsureCapacity(_pos);
        _bitsArray[_pos] = bit;
    }

    public void WriteBits(bool[] bits)
    {
        // Reserves up to the final index _pos + Length before the loop, so the loop never outgrows
        // the buffer.
        EnsureCapacity(_pos + bits.Length);

        foreach (bool bit in bits)
        {
            _bitsArray[++_pos] = bit;
        }
    }

    public void WriteBits(BitVector bits)
    {
        EnsureCapacity(_pos + bits.GetBitLength());

        foreach (bool bit in (IEnumerable<bool>)bits)
        {
            _bitsArray[++_pos] = bit;
        }
    }

    public void AppendBits(BitVector bits)
    {
        EnsureCapacity(_pos + bits.GetBitLength());
        foreach (bool bit in (IEnumerable<bool>)bits)
        {
            _bitsArray[++_pos] = bit;
        }
    }

    public void AlignToByte()
    {
        // Adds as many false bits as the written count modulo 8, so 12 written bits give a padding
        // of 4 and end at 16. A multiple of 8 adds nothing.
        long padding = (_pos + 1) % 8;
        if (padding > 0)
        {
            EnsureCapacity(_pos + padding);

            for (int i = 0; i < padding; i++)
            {
                _bitsArray[++_pos] = false;
            }
        }
    }

    private void EnsureCapacity(long index)
    {
        // The buffer grows while index is still below the last slot, so one spare bit always
        // remains. From an empty buffer, index 0 passes 0 >= -1 and yields a length of 40960;
        // every existing bit is then copied.
        if (index >= _bitsArray.GetBitLength() - 1)
        {
            var grown = new BitVector(index + 40 * 1024, false);

            for (long i = 0; i < _bitsArray.GetBitLength(); i++)
            {
                grown[i] = _bitsArray[i];
            }

            _bitsArray = grown;
        }
    }

    // IEnumerable
    public IEnumerator GetEnumerator()
    {
        return (IEnumerator)this;
    }

    #region IEnumerator Members

    public bool MoveNext()
    {
        // Runs over the full buffer length, which EnsureCapacity may have extended past the
        // written bits. At the end it resets the cursor, so the same instance can be enumerated
        // again.
        if (_current == _bitsArray.GetBitLength() - 1)
        {
            Reset();
            return false;
        }

        _current++;
        return true;
    }

    public void Reset()
    {
        _current = -1;
    }

    public object Current
    {
        get { return _bitsArray[_current]; }
    }

    #endregion

    private long _pos;
    private BitVector _bitsArray;

    private readonly Stack<BitVector> _tempBitsArrays = new Stack<BitVector>();
    private readonly Stack<long> _tempIndexes = new Stack<long>();

    private long _current;
}
