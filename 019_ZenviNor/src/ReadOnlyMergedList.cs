using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.GLB.Memory;

/// <summary>
/// Represents a read-only list view over a primary buffer where the positions listed in an
/// integer array are served from a second buffer.
/// </summary>
/// <typeparam name="T">Value element type.</typeparam>
internal readonly struct ReadOnlyMergedList<T> : IList<T>, IReadOnlyList<T> where T : struct
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IList<T> primary;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IList<T> replacements;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Dictionary<int, int> positions;
	/// <summary>
	/// Creates a list that takes items from <paramref name="buffer"/> at the positions listed in
	/// <paramref name="positionMap"/> and from <paramref name="bufferIndex"/> elsewhere.
	/// </summary>
	/// <param name="bufferIndex">Primary typed buffer.</param>
	/// <param name="buffer">Typed buffer that holds the replacing items.</param>
	/// <param name="positionMap">Integer array that gives the list position of each item of <paramref name="buffer"/>.</param>
    public ReadOnlyMergedList(IList<T> bufferIndex, IList<T> buffer, IntegerArray positionMap)
    {
        this.primary = bufferIndex;
        this.replacements = buffer;
        this.positions = new Dictionary<int, int>();
        for (int i = 0; i < positionMap.Count; i++)
        {
            int pos = (int)positionMap[i];
            this.positions[pos] = i;
        }
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count => primary.Count;
    public bool IsReadOnly => true;
    public T this[int index]
    {
        get
        {
            if (positions.TryGetValue(index, out int pos))
                return this.replacements[pos];
            else
                return this.primary[index];
        }
        set => throw new NotSupportedException(ResourceStrings2.GetString(-923342020));
    }
    public IEnumerator<T> GetEnumerator()
    {
        return new ReadOnlyListEnumerator<T>(this);
    }
    IEnumerator IEnumerable.GetEnumerator()
    {
        return new ReadOnlyListEnumerator<T>(this);
    }
    public bool Contains(T item)
    {
        return this.IndexOf(item) >= 0;
    }
    public int IndexOf(T item)
    {
        return CollectionCopyExtensions.IndexOfItem<T>(this, item);
    }
    public void CopyTo(T[] array, int arrayIndex)
    {
        ArgumentGuard.NotNull(array, "array");
        CollectionCopyExtensions.CopyTo<T>(this, array, arrayIndex);
    }
    void IList<T>.Insert(int index, T item)
    {
        throw new NotSupportedException();
    }
    void IList<T>.RemoveAt(int index)
    {
        throw new NotSupportedException();
    }
    void ICollection<T>.Add(T item)
    {
        throw new NotSupportedException();
    }
    void ICollection<T>.Clear()
    {
        throw new NotSupportedException();
    }
    bool ICollection<T>.Remove(T item)
    {
        throw new NotSupportedException();
    }
}
