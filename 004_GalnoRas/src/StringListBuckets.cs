/// <summary>Temporary child, to make handling of nesting groups easier.</summary>
internal sealed class StringListBuckets
{
    /// <summary>
    /// Index i holds the strings for depth i. After Reserve, the array holds at least groupDepth +
    /// 1 buckets, and it never shrinks. A byte depth caps it at 256.
    /// </summary>
    private byte groupDepth;
    private ErrorList[] buckets = new ErrorList[] { new ErrorList() };

    /// <summary>
    /// Sets the group depth and makes sure a group exists for every depth up to it.
    /// </summary>
    public void Reserve(byte newDepth)
    {
        // This capacity stuff tries to predict
        // the next index where something might be written (pop).

        groupDepth = newDepth;

        // Reserving depth 3 with one bucket grows the array to four and adds empty buckets 1 to 3.
        // Existing buckets keep their strings.
        int capacity = newDepth + 1;
        if (buckets.Length < capacity)
        {
            // Make a larger array just for this popping frame.
            var newGroupingStack = new ErrorList[capacity];

            // Copy previous array
            for (int i = 0; i < buckets.Length; i++)
                newGroupingStack[i] = buckets[i];

            // Initialize next arrays
            for (int i = buckets.Length; i < newGroupingStack.Length; i++)
                newGroupingStack[i] = new ErrorList();

            // Replace the stack.
            buckets = newGroupingStack;
        }
    }

    /// <summary>
    /// Lowers the group depth to the specified one and clears the groups above it.
    /// </summary>
    public void TruncateTo(byte newDepth)
    {
        // Only buckets above the new depth, up to the old one, are emptied. Truncating to a depth
        // at or above the current one clears nothing.
        for (int i = newDepth + 1; i <= groupDepth; i++)
        {
            var curr = buckets[i];
            // Remove things from the stack
            curr.Clear();
        }
        // Update group depth
        groupDepth = (newDepth);
    }

    /// <summary>
    /// Pushes a string to the specified group.
    /// </summary>
    /// <param name="value">String value to push at the top of the stack.</param>
    /// <param name="group">Group number to push to</param>
    public void Add(string value, int group)
    {
        // The group is not checked against groupDepth and must be below the array length. Strings
        // in a group above groupDepth are left out of ToArray.
        buckets[group].Add(value);
    }

    /// <summary>
    /// Clears the group chain.
    /// </summary>
    public void Clear2()
    {
        // Every bucket is emptied, including those above the depth, but the array keeps its size.
        groupDepth = 0;
        for (int i = 0; i < buckets.Length; i++)
        {
            buckets[i].Clear();
        }
    }

    /// <summary>
    /// Copys all items to an array.
    /// </summary>
    public string[] ToArray()
    {
        // Total count
        int count = 0;
        // Buckets are joined from depth 0 upward. With {"a"} at 0 and {"b","c"} at 1, the result
        // is {"a","b","c"}.
        for (int i = 0; i <= groupDepth; i++)
            count += buckets[i].Count;

        string[] result = new string[count];
        // Array position
        int arr = 0;
        for (int context = 0; context <= groupDepth; context++)
        {
            var curr = buckets[context];
            // Copy
            curr.CopyTo(result, arr);
            arr += curr.Count;
        }
        return result;
    }

    /// <summary>
    /// Checks how many strings are stored in hierarchical context until number n
    /// (from 0 to number) inclusive.
    /// </summary>
    /// <param name="number">Context number to check up to (0-based)</param>
    /// <returns>Count of all strings stored in contexts from 0 to number inclusive</returns>
    public int CountUpTo(int number)
    {
        int count = 0;
        for (int i = 0; i <= number; i++)
        {
            count += buckets[i].Count;
        }

        return count;
    }

    /// <summary>
    /// Copies all strings from hierarchical context 0 to number inclusive into target array from startIndex.
    /// Returns endIndex, i.e. next position to which nothing was written (target[endIndex] = next not written element)
    /// </summary>
    /// <param name="number">Context number to copy to (0-based)</param>
    /// <param name="target">Target array to copy strings into</param>
    /// <param name="startIndex">Target array index where to start writing</param>
    /// <returns>Index of target array first element that was not written to</returns>
    public int CopyUpTo(int number, string[] target, int startIndex)
    {
        // The target needs CountUpTo(number) free slots from startIndex onward.
        int i = startIndex;
        for (int context = 0; context <= number; context++)
        {
            var curr = buckets[context];
            curr.CopyTo(target, i);
            i += curr.Count;
        }
        return i;
    }

    /// <summary>
    /// Copies items from context number to target array from specified index.
    /// </summary>
    /// <param name="target">Target array to copy into</param>
    /// <param name="number">Context number to copy</param>
    /// <param name="startIndex">Index where to start copying into target array</param>
    /// <returns>Index of element next to the last one that was written into</returns>
    public int CopyBucket(string[] target, int number, int startIndex)
    {
        // Set current context
        var curr = buckets[number];
        // Copy elements
        curr.CopyTo(target, startIndex);

        // Advance index
        return startIndex + curr.Count;
    }
}
