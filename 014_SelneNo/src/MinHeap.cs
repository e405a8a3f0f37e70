/// <summary>
/// A 1-based binary min-heap on StartValue, stored from slot 0: heap index i lives at array slot
/// i-1, with children 2i and 2i+1. The positions table maps a pair at [StartIndex * capacity +
/// EndIndex] to its heap index. An entry with StartIndex below 0 is not tracked.
/// </summary>
internal sealed class MinHeap
{
    /// <summary>
    /// Represents the heap of candidate ranges.
    /// </summary>
    private ChannelRange[] _candidates;
    /// <summary>
    /// Represents the heap positions of the candidate pairs.
    /// </summary>
    private int[] _indices;
    /// <summary>
    /// Represents the heap size.
    /// </summary>
    private int _size;
    /// <summary>
    /// Represents the row length of the position table.
    /// </summary>
    private int _length;

    /// <summary>
    /// For capacity n, both arrays hold n*n entries, one per possible pair.
    /// </summary>
    public MinHeap(int size)
    {
        this.SetSize(0);
        this.SetCapacity(size);
        var length = size * size;
        this.SetHeap(new ChannelRange[length]);
        this.SetPositions(new int[length]);
    }

    public ChannelRange[] GetHeap()
    {
        return this._candidates;
    }

    public void SetHeap(ChannelRange[] value)
    {
        this._candidates = value;
    }

    public int[] GetPositions()
    {
        return this._indices;
    }

    public void SetPositions(int[] value)
    {
        this._indices = value;
    }

    public int GetSize()
    {
        return this._size;
    }

    public void SetSize(int value)
    {
        this._size = value;
    }

    public int GetCapacity()
    {
        return this._length;
    }

    public void SetCapacity(int value)
    {
        this._length = value;
    }

    /// <summary>
    /// Requires size of at least 1. The root's position is cleared before it is swapped into the
    /// last slot.
    /// </summary>
    public void ExtractMin()
    {
        int start = -1;
        int index1 = 1;
        if (this.GetHeap()[start + index1].GetStartIndex() >= 0)
        {
            this.GetPositions()[this.GetHeap()[start + index1].GetStartIndex() * this.GetCapacity() + this.GetHeap()[start + index1].GetEndIndex()] = -1;
        }

        this.Swap(ref this.GetHeap()[start + index1], ref this.GetHeap()[start + this.GetSize()]);
        int index2;
        // The bound still uses the old size, so children below it exclude the removed root parked
        // at slot size.
        for (; (index1 << 1) < this.GetSize(); index1 = index2)
        {
            index2 = this.GetHeap()[start + (index1 << 1)].GetStartValue() < this.GetHeap()[start + index1].GetStartValue() ? index1 << 1 : index1;
            if (((index1 << 1) + 1) < this.GetSize() && this.GetHeap()[start + ((index1 << 1) + 1)].GetStartValue() < this.GetHeap()[start + index2].GetStartValue())
            {
                index2 = (index1 << 1) + 1;
            }

            if (index2 == index1)
            {
                break;
            }

            this.Swap(ref this.GetHeap()[start + index1], ref this.GetHeap()[start + index2]);
            if (this.GetHeap()[start + index1].GetStartIndex() >= 0)
            {
                this.GetPositions()[this.GetHeap()[start + index1].GetStartIndex() * this.GetCapacity() + this.GetHeap()[start + index1].GetEndIndex()] = index1;
            }
        }

        if (this.GetHeap()[start + index1].GetStartIndex() >= 0)
        {
            this.GetPositions()[this.GetHeap()[start + index1].GetStartIndex() * this.GetCapacity() + this.GetHeap()[start + index1].GetEndIndex()] = index1;
        }

        int value = this.GetSize() - 1;
        this.SetSize(value);
    }

    /// <summary>
    /// The caller must place the new element at array slot GetSize() before calling. It then sifts
    /// up.
    /// </summary>
    public void Insert()
    {
        const int start = -1;
        const int count = 1;
        const int increment = 1;
        int value = this.GetSize() + increment;
        this.SetSize(value);
        int index = this.GetSize();
        while (index > count && this.GetHeap()[start + index].GetStartValue() < this.GetHeap()[start + (index >> 1)].GetStartValue())
        {
            ChannelRange field = this.GetHeap()[start + index];
            this.GetHeap()[start + index] = this.GetHeap()[start + (index >> 1)];
            this.GetHeap()[start + (index >> 1)] = field;
            if (this.GetHeap()[start + index].GetStartIndex() >= 0)
            {
                int index1 = this.GetHeap()[start + index].GetStartIndex() * this.GetCapacity() + this.GetHeap()[start + index].GetEndIndex();
                this.GetPositions()[index1] = index;
            }

            index >>= 1;
        }

        // The element that ends here must have StartIndex of 0 or more, or the computed offset is
        // negative.
        this.GetPositions()[this.GetHeap()[start + index].GetStartIndex() * this.GetCapacity() + this.GetHeap()[start + index].GetEndIndex()] = index;
    }

    /// <summary>
    /// Marks every entry pairing with oldestP or addP as invalid by setting StartIndex to -1. Pairs
    /// are stored smaller index first, so with capacity 4 and oldestP 2 the pairs checked are
    /// (0,2), (1,2) and (2,3). The entries stay in the heap and the positions are not cleared.
    /// </summary>
    public void InvalidateNeighbors(int oldestP, int addP)
    {
        const int start = -1;
        int index1 = 0;
        while (index1 < oldestP)
        {
            int index2 = this.GetPositions()[index1 * this.GetCapacity() + oldestP];
            if (index2 >= 0)
            {
                this.GetHeap()[start + index2].SetStartIndex(-1);
            }

            index1++;
        }

        int index3 = oldestP + 1;
        while (index3 < this.GetCapacity())
        {
            int index2 = this.GetPositions()[oldestP * this.GetCapacity() + index3];
            if (index2 >= 0)
            {
                this.GetHeap()[start + index2].SetStartIndex(-1);
            }

            index3++;
        }

        int index4 = 0;
        while (index4 < addP)
        {
            int index2 = this.GetPositions()[index4 * this.GetCapacity() + addP];
            if (index2 >= 0)
            {
                this.GetHeap()[start + index2].SetStartIndex(-1);
            }

            index4++;
        }

        index4 = addP + 1;
        while (index4 < this.GetCapacity())
        {
            int index2 = this.GetPositions()[addP * this.GetCapacity() + index4];
            if (index2 >= 0)
            {
                this.GetHeap()[start + index2].SetStartIndex(-1);
            }

            index4++;
        }
    }

    private void Swap(ref ChannelRange left, ref ChannelRange right)
    {
        ChannelRange t = left;
        left = right;
        right = t;
    }
}
