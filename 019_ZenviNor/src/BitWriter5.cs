/// <summary>
/// Accumulates single bits into a growable BitBuffer and hands them back as a BitBuffer or as
/// bytes. The field position is the index of the last written bit, and -1 means nothing is written
/// yet. BeginScope and WithScope keep saved buffers and positions on two parallel stacks, so every
/// BeginScope needs a matching WithScope. The class is also its own enumerator, so enumeratorIndex
/// is shared by every loop over the same instance.
/// </summary>
internal sealed class BitWriter5 : System.Collections.IEnumerable, System.Collections.IEnumerator
{
    /// <summary>
    /// This field always holds the index of the last bit written, not the count. GetWrittenBits
    /// therefore slices position + 1 bits, for example 13 bits when position is 12.
    /// </summary>
    private long position = -1L;
    private BitBuffer buffer = default;
    private readonly System.Collections.Generic.Stack<BitBuffer> bufferStack = new System.Collections.Generic.Stack<BitBuffer>();
    private readonly System.Collections.Generic.Stack<long> positionStack = new System.Collections.Generic.Stack<long>();
    private long enumeratorIndex = -1L;
    public BitWriter5()
    {
        position = -1L;
        buffer = new BitBuffer(0L, false);
    }
    public long GetPosition()
    {
        return position;
    }
    public void SetPosition(long a)
    {
        position = a;
    }
    public bool this[long a]
    {
        get
        {
            return buffer[a];
        }
    }
    public bool HasData()
    {
        return position >= 0;
    }
    public BitBuffer GetWrittenBits()
    {
        if (GetPosition() < 0)
        {
            return new BitBuffer(0L, false);
        }

        return buffer.Slice(0L, GetPosition() + 1);
    }
    public byte[] GetBytesFrom(long a)
    {
        return ByteConverter.ToByteArray(new BitBuffer(buffer, a, GetPosition() + 1 - a), 0L);
    }
    public byte[] GetBytes()
    {
        if (GetPosition() < 0)
        {
            return new byte[0];
        }

        return GetWrittenBits().ToBytes(0L);
    }
    public void BeginScope()
    {
        bufferStack.Push(buffer);
        positionStack.Push(position);
        buffer = new BitBuffer(0L, false);
        position = -1L;
    }
    /// <summary>
    /// Detaches the bits written since the matching BeginScope and restores the outer buffer and
    /// position. It then runs the callback and appends the detached bits, so the callback's output
    /// lands ahead of the scoped bits. Without a prior BeginScope, the Pop calls throw
    /// InvalidOperationException on the empty stacks.
    /// </summary>
    public void WithScope(BitWriterScope a)
    {
        var b = GetWrittenBits();
        buffer = bufferStack.Pop();
        position = positionStack.Pop();
        a.Invoke();
        AppendBits(b);
    }
    public void WriteBit(bool a)
    {
        var b = position + 1;
        position = b;
        EnsureCapacity(b);
        buffer[position] = a;
    }
    public void WriteBits(bool[] a)
    {
        EnsureCapacity(position + a.Length);
        foreach (var b in a)
        {
            var c = buffer;
            var d = this;
            var e = position + 1;
            d.position = e;
            c[e] = b;
        }

    }
    public void WriteBits(BitBuffer a)
    {
        EnsureCapacity(position + a.GetBitLength());
        foreach (var b in (System.Collections.Generic.IEnumerable<bool>)a)
        {
            var c = buffer;
            var d = this;
            var e = position + 1;
            d.position = e;
            c[e] = b;
        }

    }
    public void AppendBits(BitBuffer a)
    {
        EnsureCapacity(position + a.GetBitLength());
        foreach (var b in (System.Collections.Generic.IEnumerable<bool>)a)
        {
            var c = buffer;
            var d = this;
            var e = position + 1;
            d.position = e;
            c[e] = b;
        }

    }
    /// <summary>
    /// Fills up to the next byte boundary with the given bit. For example, with position 12 there
    /// are 13 bits written, 13 % 8 = 5, so 3 bits are written and the total becomes 16.
    /// </summary>
    public void PadToByte(bool a)
    {
        if ((position + 1) % 8 == 0)
        {

            return;
        }

        var b = 8 - (position + 1) % 8;
        EnsureCapacity(position + b);
        for (var c = 0L; c < b; c++)
        {
            var d = buffer;
            var e = this;
            var f = position + 1;
            e.position = f;
            d[f] = a;
        }

    }
    /// <summary>
    /// Grows the buffer once the target index reaches its last slot. Extend receives a + 1024 minus
    /// the current length, so growth aims at a length of a + 1024 bits; on an empty buffer the
    /// first bit (a = 0) requests 1024.
    /// </summary>
    private void EnsureCapacity(long a)
    {
        if (a >= buffer.GetBitLength() - 1)
        {
            buffer.Extend(a + 1024 - buffer.GetBitLength());
        }

    }
    public System.Collections.IEnumerator GetEnumerator()
    {
        return this;
    }
    /// <summary>
    /// Steps through the buffer's full bit length, including capacity beyond position. After
    /// returning false it resets, so the same instance can be enumerated again.
    /// </summary>
    public bool MoveNext()
    {
        if (enumeratorIndex == buffer.GetBitLength() - 1)
        {
            Reset();
            return false;
        }

        enumeratorIndex++;
        return true;
    }
    public void Reset()
    {
        enumeratorIndex = -1;
    }
    public object Current
    {
        get
        {
            return buffer[enumeratorIndex];
        }
    }
    public delegate void BitWriterScope();
}
