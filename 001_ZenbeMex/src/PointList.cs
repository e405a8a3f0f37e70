/// <summary>
/// A growable list of System.Drawing.Point values kept in one backing array whose first
/// m_CountField slots hold the elements; the rest is spare capacity. Every mutator checks its
/// arguments through the private Check helpers and grows the array through EnsureCapacity, which
/// calls SetCapacity. Removal shifts the tail down and resets vacated slots to the default Point.
/// Equality and hashing compare only the live elements, in order.
/// </summary>
internal sealed class PointList
{
    /// <summary>
    /// Backing store; its length is the capacity, and slots at or beyond m_CountField are kept at
    /// default(Point) by the remove paths.
    /// </summary>
    private System.Drawing.Point[] m_ItemsField;
    private int m_CountField;
    /// <summary>
    /// Never assigned, so it holds default(Point), which is (0,0); RemoveAt writes it into the
    /// freed slot.
    /// </summary>
    private static System.Drawing.Point DefaultItem;

    /// <summary>
    /// Initializes a new instance of the <see cref="PointList"/> class.
    /// </summary>
    public PointList()
    {
        // Starts on the shared empty array, so the first Add allocates 4 slots.
        m_ItemsField = EmptyItems;
    }

    public PointList(int capacity)
    {
        ObjectComparer.CheckNotNegative(capacity, StringTable.GetString(1247038791));
        m_ItemsField = new System.Drawing.Point[capacity];
    }

    public PointList(System.Drawing.Point[] items) : this(items, true)
    {
    }

    /// <summary>
    /// With copy false the caller's array becomes the backing store, so writes through either
    /// reference are visible to both until a resize replaces the array.
    /// </summary>
    public PointList(System.Drawing.Point[] items, bool copy)
    {
        ObjectComparer.CheckNotNull((object)items, StringTable.GetString(1247038768));
        m_CountField = items.Length;
        if (copy)
        {
            m_ItemsField = new System.Drawing.Point[m_CountField];
            items.CopyTo((System.Array)m_ItemsField, 0);
            return;
        }
        m_ItemsField = items;
    }

    public PointList(PointList list)
    {
        ObjectComparer.CheckNotNull((object)list, StringTable.GetString(1247038764));
        // ToArray yields an array of exactly Count slots, so the copy starts with no spare
        // capacity.
        m_ItemsField = list.ToArray();
        m_CountField = list.m_CountField;
    }

    private static readonly System.Drawing.Point[] EmptyItems = new System.Drawing.Point[0];

    /// <summary>
    /// Presizes to 16 slots, so the first 16 Adds do not reallocate.
    /// </summary>
    public static PointList Create()
    {
        return new PointList(16);
    }

    public void Add(System.Drawing.Point item)
    {
        EnsureCapacity(m_CountField + 1);
        m_ItemsField[m_CountField++] = item;
    }

    public void AddRange(System.Drawing.Point[] items)
    {
        InsertRange(m_CountField, items);
    }

    public void AddRange(PointList list)
    {
        InsertRange(m_CountField, list);
    }

    private void CheckIndex(int index)
    {
        // The bounds passed are 0 and count−1, so only existing elements are valid here.
        ObjectComparer.CheckInRange(index, 0, m_CountField - 1, StringTable.GetString(1247038745));
    }

    private void CheckInsertIndex(int index)
    {
        // The upper bound is the count itself, which lets an insert at index == count append.
        ObjectComparer.CheckInRange(index, 0, m_CountField, StringTable.GetString(1247038745));
    }

    private void CheckRange(int index, int count)
    {
        ObjectComparer.CheckNotNegative(index, StringTable.GetString(1247038745));
        ObjectComparer.CheckNotNegative(count, StringTable.GetString(1247038741));
        // With 5 elements, index 3 and count 2 pass (3+2=5), but count 3 throws.
        if (index + count > m_CountField)
        {
            throw new System.ArgumentException(StringTable.GetString(1247038721));
        }
    }

    public void Clear()
    {
        // Resets only the live slots and keeps the capacity; call TrimExcess to release memory.
        System.Array.Clear((System.Array)m_ItemsField, 0, m_CountField);
        m_CountField = 0;
    }

    public bool Contains(System.Drawing.Point item)
    {
        // An empty list returns false without running the search.
        if (m_CountField == 0)
        {
            return false;
        }
        return IndexOf(item) >= 0;
    }

    public void CopyTo(System.Drawing.Point[] array)
    {
        CopyTo(array, 0);
    }

    public void CopyTo(System.Drawing.Point[] array, int arrayIndex)
    {
        // Copies only the live elements; the destination must have m_CountField slots free from
        // arrayIndex on.
        System.Array.Copy((System.Array)m_ItemsField, 0, (System.Array)array, arrayIndex, m_CountField);
    }

    public void CopyRange(int index, System.Drawing.Point[] array, int arrayIndex, int count)
    {
        CheckRange(index, count);
        System.Array.Copy((System.Array)m_ItemsField, index, (System.Array)array, arrayIndex, count);
    }

    private void EnsureCapacity(int min)
    {
        if (m_ItemsField.Length >= min)
        {
            return;
        }
        // Doubles the capacity, or starts at 4 when empty; a larger request wins, so inserting 10
        // points into an empty list allocates 10, and a 4-slot list that needs 5 grows to 8.
        int newCapacity = m_ItemsField.Length == 0 ? 4 : m_ItemsField.Length * 2;
        if (newCapacity < min)
        {
            newCapacity = min;
        }
        SetCapacity(newCapacity);
    }

    public PointList GetRange(int index, int count)
    {
        CheckRange(index, count);
        // The result is sized exactly to count, so it has no spare capacity.
        PointList result = new PointList(count);
        System.Array.Copy((System.Array)m_ItemsField, index, (System.Array)result.m_ItemsField, 0, count);
        result.m_CountField = count;
        return result;
    }

    public int IndexOf(System.Drawing.Point item)
    {
        return IndexOf(item, 0);
    }

    public int IndexOf(System.Drawing.Point item, int index)
    {
        // The count runs to the end of the list; an index past Count makes it negative and
        // CheckRange throws.
        return IndexOf(item, index, m_CountField - index);
    }

    public int IndexOf(System.Drawing.Point item, int index, int count)
    {
        CheckRange(index, count);
        return System.Array.IndexOf<System.Drawing.Point>(m_ItemsField, item, index, count);
    }

    public void Insert(int index, System.Drawing.Point item)
    {
        CheckInsertIndex(index);
        EnsureCapacity(m_CountField + 1);
        if (index < m_CountField)
        {
            // Shifts the tail up one slot to open a gap; when appending there is nothing to move.
            System.Array.Copy((System.Array)m_ItemsField, index, (System.Array)m_ItemsField, index + 1, m_CountField - index);
        }
        m_ItemsField[index] = item;
        m_CountField++;
    }

    public void InsertRange(int index, System.Drawing.Point[] items)
    {
        ObjectComparer.CheckNotNull((object)items, StringTable.GetString(1247038768));
        InsertItems(index, items, items.Length);
    }

    public void InsertRange(int index, PointList list)
    {
        ObjectComparer.CheckNotNull((object)list, StringTable.GetString(1247038764));
        InsertItems(index, list.m_ItemsField, list.m_CountField);
    }

    private void InsertItems(int index, System.Drawing.Point[] items, int count)
    {
        CheckInsertIndex(index);
        if (count == 0)
        {
            return;
        }
        // A list inserted into itself passes its old array in as items; if this call reallocates,
        // items no longer matches the new backing array and the plain copy below applies.
        EnsureCapacity(m_CountField + count);
        if (index < m_CountField)
        {
            // Opens a gap of count slots at index by moving the tail up; the original elements now
            // sit in [0,index) and [index+count, end).
            System.Array.Copy((System.Array)m_ItemsField, index, (System.Array)m_ItemsField, index + count, m_CountField - index);
        }
        if (m_ItemsField == items)
        {
            // Self-insert case: the source is the array just shifted, so the copy is taken from
            // both halves around the gap, first the head [0,index) into the gap's start.
            System.Array.Copy((System.Array)m_ItemsField, 0, (System.Array)m_ItemsField, index, index);
            // Then the shifted tail fills the rest of the gap starting at index*2. With [A,B,C]
            // and index 1: gap gives [A,_,_,_,B,C], the head fills [A,A,_,_,B,C], the tail fills
            // [A,A,B,C,B,C].
            System.Array.Copy((System.Array)m_ItemsField, index + count, (System.Array)m_ItemsField, index * 2, m_CountField - index);
        }
        else
        {
            System.Array.Copy((System.Array)items, 0, (System.Array)m_ItemsField, index, count);
        }
        m_CountField += count;
    }

    public int LastIndexOf(System.Drawing.Point item)
    {
        if (m_CountField == 0)
        {
            return -1;
        }
        // Searches backwards from the last element across the whole list.
        return LastIndexOf(item, m_CountField - 1);
    }

    public int LastIndexOf(System.Drawing.Point item, int index)
    {
        // index+1 elements lie from position 0 through index, so this searches all of them.
        return LastIndexOf(item, index, index + 1);
    }

    public int LastIndexOf(System.Drawing.Point item, int index, int count)
    {
        CheckIndex(index);
        int remaining = m_CountField - 1 - index;
        // Passing Count−1−index as the start makes CheckRange accept only count ≤ index+1, so the
        // backward search cannot run past position 0; with 5 items and index 4, count 5 passes and
        // count 6 throws.
        CheckRange(remaining, count);
        return System.Array.LastIndexOf<System.Drawing.Point>(m_ItemsField, item, index, count);
    }

    public bool Remove(System.Drawing.Point item)
    {
        // Only the first match is removed.
        int index = IndexOf(item);
        if (index >= 0)
        {
            RemoveAt(index);
            return true;
        }
        return false;
    }

    public void RemoveAt(int index)
    {
        CheckIndex(index);
        // The count is decremented first, so it now equals the number of elements after the
        // removed index plus index itself.
        m_CountField--;
        if (index < m_CountField)
        {
            System.Array.Copy((System.Array)m_ItemsField, index + 1, (System.Array)m_ItemsField, index, m_CountField - index);
        }
        // Clears the now-unused last slot so spare capacity keeps default values.
        m_ItemsField[m_CountField] = DefaultItem;
    }

    public void RemoveRange(int index, int count)
    {
        CheckRange(index, count);
        if (count == 0)
        {
            return;
        }
        m_CountField -= count;
        if (index < m_CountField)
        {
            System.Array.Copy((System.Array)m_ItemsField, index + count, (System.Array)m_ItemsField, index, m_CountField - index);
        }
        // Resets the count vacated slots at the end to default(Point).
        System.Array.Clear((System.Array)m_ItemsField, m_CountField, count);
    }

    public void Reverse()
    {
        Reverse(0, m_CountField);
    }

    public void Reverse(int index, int count)
    {
        CheckRange(index, count);
        // Reverses in place within [index, index+count) only.
        System.Array.Reverse((System.Array)m_ItemsField, index, count);
    }

    public System.Drawing.Point[] ToArray()
    {
        System.Drawing.Point[] result = new System.Drawing.Point[m_CountField];
        System.Array.Copy((System.Array)m_ItemsField, 0, (System.Array)result, 0, m_CountField);
        return result;
    }

    public override string ToString()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        for (int i = 0; i < m_CountField; i++)
        {
            if (i != 0)
            {
                builder.Append(' ');
            }
            // Point formats as, for example, "{X=1,Y=2}", giving space-separated entries.
            builder.Append((object)m_ItemsField[i]);
        }
        return builder.ToString();
    }

    public void TrimExcess()
    {
        // Trims only when under 90% full: with capacity 16 the threshold is 14, so 10 elements
        // shrink it to 10 while 15 keep 16.
        int threshold = (int)(m_ItemsField.Length * 0.9);
        if (m_CountField < threshold)
        {
            SetCapacity(m_CountField);
        }
    }

    public int GetCapacity()
    {
        return m_ItemsField.Length;
    }

    public void SetCapacity(int capacity)
    {
        // Returning before validation means setting the current capacity never throws.
        if (capacity == m_ItemsField.Length)
        {
            return;
        }
        ObjectComparer.CheckNotNegative(capacity, StringTable.GetString(1247080929));
        if (capacity < m_CountField)
        {
            // Shrinking below the element count is refused so no live element is dropped.
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1247035728), StringTable.GetString(1247038641));
        }
        if (capacity > 0)
        {
            System.Drawing.Point[] newItems = new System.Drawing.Point[capacity];
            if (m_CountField > 0)
            {
                System.Array.Copy((System.Array)m_ItemsField, 0, (System.Array)newItems, 0, m_CountField);
            }
            m_ItemsField = newItems;
            return;
        }
        // Capacity 0 shares the static empty array instead of allocating.
        m_ItemsField = EmptyItems;
    }

    public int GetCount()
    {
        return m_CountField;
    }

    /// <summary>
    /// Gets a point type element by index 
    /// Bounds are checked on both get and set actions.
    /// </summary>
    /// <param name="index">zero-based index to set or get.</param>
    /// <exception cref="ArgumentOutOfRangeException">Thrown when index is invalid.</exception>
    public System.Drawing.Point this[int index]
    {
        get
        {
            CheckIndex(index);
            return m_ItemsField[index];
        }
        set
        {
            CheckIndex(index);
            m_ItemsField[index] = value;
        }
    }

    internal bool ContentEquals(PointList other)
    {
        if (other == null)
        {
            return false;
        }
        if ((object)this == (object)other)
        {
            return true;
        }
        if (GetCount() != other.GetCount())
        {
            return false;
        }
        for (int i = 0; i < GetCount(); i++)
        {
            // Goes through the indexer, so each access is bounds-checked; the counts already
            // match, so none fails.
            if (this[i] != other[i])
            {
                return false;
            }
        }
        return true;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if ((object)this == obj)
        {
            return true;
        }
        // An exact type test; since the class is sealed, only another PointList qualifies.
        if (obj.GetType() != typeof(PointList))
        {
            return false;
        }
        return ContentEquals((PointList)obj);
    }

    public override int GetHashCode()
    {
        int hash = 0;
        for (int i = 0; i < m_CountField; i++)
        {
            // Multiplication binds tighter than XOR, so each step is (hash*397)^itemHash; order
            // matters, so reversed lists usually hash differently, and an empty list hashes to 0.
            hash = hash * 397 ^ m_ItemsField[i].GetHashCode();
        }
        return hash;
    }
}
