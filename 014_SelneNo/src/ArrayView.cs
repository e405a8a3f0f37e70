using System;
using System.Collections;
using System.Collections.Generic;

/// <summary> 
/// Represents an array segment.
/// </summary>
/// <typeparam name="T">The element type.</typeparam>
[Configuration(FormatKind.OptIn)]
internal sealed class ArrayView<T> : IEnumerable<T>
{
    private T[] items;

    private int offset;

    private int length;

    /// <summary>
    /// Initializes a new instance of the <see cref="ArrayView{T}"/> class.
    /// </summary>
    /// <param name="array">The array.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="count">The count. The number of elements in the segment.</param>
    /// <exception cref="ArgumentNullException"><paramref name="array"/> is null </exception>
    public ArrayView(T[] array, int offset, int count)
    {
        if (array == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522704013));
        }

        this.Array = array;
        this.Offset = offset;
        this.Length = count;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ArrayView{T}"/> class.
    /// </summary>
    /// <param name="segment">The segment.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="count">The count.</param>
    public ArrayView(ArrayView<T> segment, int offset, int count)
        : this(segment.Array, segment.Offset + offset, count)
    {
    }

    /// <summary>
    /// Creates an empty instance.
    /// </summary>
    [DefaultConstructor]
    private protected ArrayView()
    {
    }

    /// <summary>
    /// Gets the array.
    /// </summary>
    [Serialized]
    public T[] Array
    {
        get
        {
            return this.items;
        }

        private set
        {
            this.items = value;
        }
    }

    /// <summary>
    /// Gets the offset. Index 
    /// </summary>
    [Serialized]
    public int Offset
    {
        get
        {
            return this.offset;
        }

        private set
        {
            this.offset = value;
        }
    }

    /// <summary>
    /// Gets the number of the elements in the segment.
    /// </summary>
    [Serialized]
    public int Length
    {
        get
        {
            return this.length;
        }

        private set
        {
            this.length = value;
        }
    }

    /// <summary>
    /// Gets or sets the element at the specified index.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("Item")]
    public T this[int index]
    {
        get
        {
            return this.GetItem(index);
        }

        set
        {
            this.SetItem(index, value);
        }
    }

    /// <summary>
    /// Copies a segment of the array to the specified destination array <paramref name="array"/>.
    /// </summary>
    /// <param name="array">The destination array.</param>
    /// <param name="index">The destination index.</param>
    /// <param name="count">The number of elements.</param>
    public void CopyTo(T[] array, int index, int count)
    {
        if (array == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522702710));
        }

        System.Array.Copy(this.Array, this.Offset, array, index, count);
    }

    /// <summary>
    /// Copies a specified source segment to this segment.
    /// </summary>
    /// <param name="sourceSegment">The source segment.</param>
    /// <param name="index">The index in this segment.</param>
    /// <param name="count">The number of elements.</param>
    public void CopyFrom(ArrayView<T> sourceSegment, int index, int count)
    {
        if (sourceSegment == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522702715));
        }

        sourceSegment.CopyTo(this.Array, this.Offset + index, count);
    }

    /// <summary>
    /// Copies the specified source array <paramref name="sourceArray"/> to the segment.
    /// </summary>
    /// <param name="sourceArray">The source array.</param>
    /// <param name="index">The index in this segment.</param>
    /// <param name="count">The number of elements.</param>
    public void CopyFrom(T[] sourceArray, int index, int count)
    {
        if (sourceArray == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522702700));
        }

        System.Array.Copy(sourceArray, 0, this.Array, this.Offset + index, count);
    }

    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns>A view over a copy of the array.</returns>
    public ArrayView<T> Clone()
    {
        T[] newArray = new T[this.Array.Length];

        System.Array.Copy(this.Array, newArray, newArray.Length);
        return new ArrayView<T>(newArray, this.Offset, this.Length);
    }

    /// <summary>
    /// Resets all array items.
    /// </summary>
    public void Clear()
    {
        System.Array.Clear(this.Array, this.Offset, this.Length);
    }
    
    public IEnumerator<T> GetEnumerator()
    {
        return new IndexedEnumerator<T>(this);
    }
    
    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }
    
    private void ValidateIndex(int index)
    {
        if (index < 0 || index >= this.Length)
        {
            throw new IndexOutOfRangeException(string.Format(StringTable.GetString(1522702673), Length));
        }
    }
    
    private T GetItem(int index)
    {
        this.ValidateIndex(index);
        return this.Array[this.Offset + index];
    }
    
    private void SetItem(int index, T value)
    {
        this.ValidateIndex(index);
        this.Array[this.Offset + index] = value;
    }
}
