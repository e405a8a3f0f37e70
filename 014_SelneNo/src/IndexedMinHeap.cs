/// <summary>
/// Keeps SegmentBounds entries in a binary min-heap ordered by mid value, using 1-based slot
/// numbers. A width-by-width table records each entry's slot, keyed by its start and end index.
/// Callers place a new entry just past the last occupied slot before calling Insert. ExtractMin
/// moves the minimum into the slot just past the shrunken heap. InvalidateCrossing marks every
/// entry touching two given indices as stale by setting its start index to -1, after which its slot
/// is no longer tracked.
/// </summary>
internal sealed class IndexedMinHeap
{
    private SegmentBounds[] nodes;

    private int[] positions;

    private int size;

    private int width;

    public IndexedMinHeap(int width)
    {
        SetSize(0);
        SetWidth(width);
        // The position table needs one cell per (start, end) pair, so both arrays get width*width
        // entries; width 4 gives 16.
        int capacity = width * width;
        SetNodes(new SegmentBounds[capacity]);
        SetPositions(new int[capacity]);
    }

    public SegmentBounds[] GetNodes()
    {
        return nodes;
    }

    public void SetNodes(SegmentBounds[] value)
    {
        nodes = value;
    }

    public int[] GetPositions()
    {
        return positions;
    }

    public void SetPositions(int[] value)
    {
        positions = value;
    }

    public int GetSize()
    {
        return size;
    }

    public void SetSize(int value)
    {
        size = value;
    }

    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    public void ExtractMin()
    {
        SegmentBounds[] heap = GetNodes();
        int index = 1;
        // The removed entry's cell is set to -1 unless the entry was already marked stale.
        if (heap[index - 1].GetStartIndex() >= 0)
        {
            GetPositions()[heap[index - 1].GetStartIndex() * GetWidth() + heap[index - 1].GetEndIndex()] = -1;
        }

        // The minimum is swapped into the last occupied slot. The loop below leaves that slot out
        // because the size is only reduced at the end.
        Swap(ref heap[index - 1], ref heap[GetSize() - 1]);

        // Sift down: slot i's children are slots 2i and 2i+1, held at array indices 2i-1 and 2i.
        // Stale entries move like any other, but their cells are not updated.
        while (index << 1 < GetSize())
        {
            int left = index << 1;
            int smallest = heap[left - 1].GetMidValue() < heap[index - 1].GetMidValue() ? left : index;
            if (left + 1 < GetSize() && heap[left].GetMidValue() < heap[smallest - 1].GetMidValue())
            {
                smallest = left + 1;
            }

            if (smallest == index)
            {
                break;
            }

            Swap(ref heap[index - 1], ref heap[smallest - 1]);
            if (heap[index - 1].GetStartIndex() >= 0)
            {
                GetPositions()[heap[index - 1].GetStartIndex() * GetWidth() + heap[index - 1].GetEndIndex()] = index;
            }

            index = smallest;
        }

        if (heap[index - 1].GetStartIndex() >= 0)
        {
            GetPositions()[heap[index - 1].GetStartIndex() * GetWidth() + heap[index - 1].GetEndIndex()] = index;
        }

        SetSize(GetSize() - 1);
    }

    public void Insert()
    {
        SegmentBounds[] heap = GetNodes();
        // The new entry must already sit at array index size before this call. It then sifts up
        // past every parent with a larger mid value.
        SetSize(GetSize() + 1);
        int index = GetSize();
        while (index > 1 && heap[index - 1].GetMidValue() < heap[(index >> 1) - 1].GetMidValue())
        {
            SegmentBounds temp = heap[index - 1];
            heap[index - 1] = heap[(index >> 1) - 1];
            heap[(index >> 1) - 1] = temp;
            if (heap[index - 1].GetStartIndex() >= 0)
            {
                GetPositions()[heap[index - 1].GetStartIndex() * GetWidth() + heap[index - 1].GetEndIndex()] = index;
            }

            index >>= 1;
        }

        // Unlike the loop, this write does not check for a negative start index, so an inserted
        // entry needs a non-negative start index.
        GetPositions()[heap[index - 1].GetStartIndex() * GetWidth() + heap[index - 1].GetEndIndex()] = index;
    }

    /// <summary>
    /// Pairs are keyed with the smaller index first, so for each given index the loops check (i,
    /// index) for smaller i and (index, i) for larger i. With width 5 and first = 2, the cells
    /// checked are (0,2), (1,2), (2,3) and (2,4). Entries found get start index -1, while their
    /// cells keep the old slot numbers.
    /// </summary>
    public void InvalidateCrossing(int first, int second)
    {
        int position;
        for (int i = 0; i < first; i++)
        {
            position = GetPositions()[i * GetWidth() + first];
            if (position >= 0)
            {
                GetNodes()[position - 1].SetStartIndex(-1);
            }
        }

        for (int i = first + 1; i < GetWidth(); i++)
        {
            position = GetPositions()[first * GetWidth() + i];
            if (position >= 0)
            {
                GetNodes()[position - 1].SetStartIndex(-1);
            }
        }

        for (int i = 0; i < second; i++)
        {
            position = GetPositions()[i * GetWidth() + second];
            if (position >= 0)
            {
                GetNodes()[position - 1].SetStartIndex(-1);
            }
        }

        for (int i = second + 1; i < GetWidth(); i++)
        {
            position = GetPositions()[second * GetWidth() + i];
            if (position >= 0)
            {
                GetNodes()[position - 1].SetStartIndex(-1);
            }
        }
    }

    private void Swap(ref SegmentBounds first, ref SegmentBounds second)
    {
        SegmentBounds temp = first;
        first = second;
        second = temp;
    }
}
