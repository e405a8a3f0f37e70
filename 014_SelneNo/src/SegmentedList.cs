using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Array alike list whose elements are stored in a segmented tiled buffer
/// </summary>
/// <typeparam name="T">Type of arrays elements</typeparam>
internal sealed partial class SegmentedList<T> : ListBase<T>, ISegmentOwner, ICloneable, IList<T>, IList, IDisposable
{
    readonly TiledBuffer<T> _innerArray;
    readonly QueueSettings _settings;
    readonly object _syncRoot = new object();

    /// <summary>
    /// Initializes a new instance of the <see cref="SegmentedList&lt;T&gt;"/> class.
    /// </summary>
    /// <param name="capacity">The capacity.</param>
    /// <param name="settings">The buffer settings.</param>
    /// <param name="defaultT">The default t.</param>
    public SegmentedList(long capacity, T defaultT, QueueSettings settings)
    {
        // A null settings argument falls back to the default settings. The same instance is reused
        // for lists created by GetRange and Clone.
        this._settings = settings ?? QueueSettings.CreateDefault();
        this._innerArray = new TiledBuffer<T>(capacity, this._settings, defaultT);
    }

    #region IList<T> Members

    /// <summary>
    /// Determines whether the specified T is in the array.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <returns>
    ///     <c>true</c> if [contains] [the specified item]; otherwise, <c>false</c>.
    /// </returns>
    public bool Contains(T item)
    {
        // Contains walks the whole list with object.Equals, so a null item matches null elements
        // and the cost grows with the length.
        foreach (var iterator in this)
        {
            if (object.Equals(item, iterator))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Determines whether an element matching <paramref name="item"/> exists in array
    /// </summary>
    /// <param name="item">The <see cref="System.Predicate<T>"/> item.</param>
    /// <returns><c>true</c> if [contains] [the specified matcher]; otherwise, <c>false</c>.</returns>
    /// <exception cref="System.ArgumentNullException"><paramref name="item"/> is <c>null</c></exception>
    public bool Exists(Predicate<T> item)
    {
        if (item == null)
        {
            throw new ArgumentNullException("item", "Argument cannot be null");
        }

        // On an empty list the loop never runs and Exists returns false.
        foreach (var iterator in this)
        {
            if (item(iterator))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Determines whether all items in <see cref="SegmentedList&lt;T&gt;"/> matched <paramref name="item"/> 
    /// </summary>
    /// <param name="item">The <see cref="System.Predicate<T>"/> item.</param>
    /// <returns><c>true</c> if all items in <see cref="SegmentedList&lt;T&gt;"/> matched <paramref name="item"/> ; otherwise, <c>false</c>.</returns>
    /// <exception cref="System.ArgumentNullException"><paramref name="item"/> is <c>null</c></exception>
    public bool TrueForAll(Predicate<T> item)
    {
        if (item == null)
        {
            throw new ArgumentNullException("item", "Argument cannot be null");
        }

        // On an empty list the loop never runs and TrueForAll returns true.
        foreach (var iterator in this)
        {
            if (!item(iterator))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Creates a new array that contains all elements that satisfy <paramref name="item"/>
    /// </summary>
    /// <param name="item">The <see cref="System.Predicate<T>"/> item.</param>
    /// <returns>Array with elements that satisfies <paramref name="item"/></returns>
    /// <exception cref="System.ArgumentNullException"><paramref name="item"/> is <c>null</c></exception>
    public T[] FindAll(Predicate<T> item)
    {
        if (item == null)
        {
            throw new ArgumentNullException("item", "Argument cannot be null");
        }

        // Matches are kept in scan order. When nothing matches, an empty array is returned.
        var result = new List<T>();
        foreach (var iterator in this)
        {
            if (item(iterator))
            {
                result.Add(iterator);
            }
        }

        return result.ToArray();
    }

    /// <summary>
    /// Searches for the specified matcher item and returns the zero-based index of the first occurrence within the entire <see cref="SegmentedList&lt;T&gt;"/>.
    /// </summary>
    /// <param name="item">The <see cref="System.Predicate<T>"/> item.</param>
    /// <returns>The zero-based index of the first occurrence of <paramref name="item"/> within the entire <see cref="SegmentedList&lt;T&gt;"/> if found; otherwise, –1.</returns>
    public long FindIndex(Predicate<T> item)
    {
        return FindIndex(0, Length(), item);
    }

    /// <summary>
    /// Searches for the specified matcher item and returns the zero-based index of the first occurrence within the range of elements in the <see cref="SegmentedList&lt;T&gt;"/> that starts at the specified index.
    /// </summary>
    /// <param name="startIndex">The start index.</param>
    /// <param name="item">The target item.</param>
    /// <returns>The zero-based index of the first occurrence of <paramref name="item"/> within the range of elements in the <see cref="SegmentedList&lt;T&gt;" /> that starts at <paramref name="startIndex" />
    ///  if found; otherwise, –1.</returns>
    /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="startIndex"/> does not specify a valid section in <see cref="SegmentedList&lt;T&gt;"/>.</exception>
    public long FindIndex(long startIndex, Predicate<T> item)
    {
        // The range runs to the end of the list. With 10 elements and startIndex 4, count is 6 and
        // covers indexes 4 to 9.
        return FindIndex(startIndex, Length() - startIndex, item);
    }

    /// <summary>
    /// Searches for the specified matcher item and returns the zero-based index of the first occurrence within the range of elements in the <see cref="SegmentedList&lt;T&gt;"/> that starts at the specified index and contains the specified number of elements.
    /// </summary>
    /// <param name="startIndex">The start index.</param>
    /// <param name="count">The count.</param>
    /// <param name="item">The target item.</param>
    /// <returns>The zero-based index of the first occurrence of <paramref name="item"/> within the range of elements in the <see cref="SegmentedList&lt;T&gt;" /> that starts at <paramref name="startIndex" />
    ///  and contains the number of elements specified in <paramref name="count" /> if found; otherwise, –1.</returns>
    /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="startIndex"/> and <paramref name="count"/> do not specify a valid section in <see cref="SegmentedList&lt;T&gt;"/>.</exception>
    /// <exception cref="System.ArgumentNullException"><paramref name="item"/> is <c>null</c></exception>
    public long FindIndex(long startIndex, long count, Predicate<T> item)
    {
        // A start index equal to Length() is rejected even when count is zero. On an empty list
        // every overload, including FindIndex(item), therefore throws ArgumentOutOfRangeException
        // instead of returning -1.
        if (startIndex < 0 || startIndex >= Length())
        {
            throw new ArgumentOutOfRangeException("startIndex");
        }
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException("count");
        }
        if (startIndex + count > Length())
        {
            throw new ArgumentOutOfRangeException("count");
        }

        // The predicate is checked after the range, so a bad range with a null predicate reports
        // the range error.
        if (item == null)
        {
            throw new ArgumentNullException("item");
        } 
        
        // Reached only for a valid startIndex with count zero. No element is read.
        if (count == 0)
        {
            return -1;
        }

        RingEnumerator<T> iterator = new ChunkEnumerator<T>(_innerArray, startIndex, true);
        while (iterator.MoveNext())
        {
            // The post-decrement tests the remaining budget before spending it, so exactly count
            // elements are examined. With startIndex 4 and count 3, positions 4, 5 and 6 are
            // checked and the fourth MoveNext breaks out.
            if (count-- <= 0)
            {
                break;
            }
            if (item(iterator.Current))
            {
                // The position comes from the enumerator, so it is an index into the whole list,
                // not an offset within the range.
                return iterator.GetPosition();
            }
        }
        return -1;
    }


    /// <summary>
    /// Returns the zero-based index of the last occurrence of a value in the <see cref="SegmentedList&lt;T&gt;"/> or in a portion of it.
    /// </summary>
    /// <param name="item">The <see cref="System.Predicate<T>"/> item.</param>
    /// <returns>The zero-based index of the last occurrence of value within the <see cref="SegmentedList&lt;T&gt;" />, if found. Otherwise, –1</returns>
    /// <exception cref="System.ArgumentOutOfRangeException">The <see cref="SegmentedList&lt;T&gt;"/> is empty.</exception>
    /// <exception cref="System.ArgumentNullException"><paramref name="item"/> is <c>null</c></exception>
    public long FindLastIndex(Predicate<T> item)
    {
        return FindLastIndex(0, Length(), item);
    }

    /// <summary>
    /// Returns the zero-based index of the last occurrence of a value <paramref name="item"/> in the <see cref="SegmentedList&lt;T&gt;"/> or in a portion of it.
    /// </summary>
    /// <param name="startIndex">The start index.</param>
    /// <param name="item">The target <paramref name="item"/>.</param>
    /// <returns>The zero-based index of the last occurrence of <paramref name="item"/> within the range of elements in the <see cref="SegmentedList&lt;T&gt;" /> that starts at the specified index,
    ///  if found. Otherwise, –1</returns>
    /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="startIndex"/> is outside the bounds of the <see cref="SegmentedList&lt;T&gt;"/>.</exception>
    /// <exception cref="System.ArgumentNullException"><paramref name="item"/> is <c>null</c></exception>
    public long FindLastIndex(long startIndex, Predicate<T> item)
    {
        return FindLastIndex(startIndex, Length() - startIndex, item);
    }

    /// <summary>
    /// Returns the zero-based index of the last occurrence of a value <paramref name="item"/> in the <see cref="SegmentedList&lt;T&gt;"/> or in a portion of it.
    /// </summary>
    /// <param name="startIndex">The start index.</param>
    /// <param name="count">The count.</param>
    /// <param name="item">The target <paramref name="item"/>.</param>
    /// <returns>The zero-based index of the last occurrence of <paramref name="item"/> within the range of elements in the <see cref="SegmentedList&lt;T&gt;" /> that starts at <paramref name="startIndex" /> and contains the number of elements specified in the count parameter,
    ///  if found. Otherwise, –1</returns>
    /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="startIndex"/> and <paramref name="count"/> do not specify a valid section in <see cref="SegmentedList&lt;T&gt;"/>.-or-index is outside the bounds of the <see cref="SegmentedList&lt;T&gt;"/>.</exception>
    /// <exception cref="System.ArgumentNullException"><paramref name="item"/> is <c>null</c></exception>
    public long FindLastIndex(long startIndex, long count, Predicate<T> item)
    {
        if (startIndex < 0 || startIndex >= Length())
        {
            throw new ArgumentOutOfRangeException("startIndex");
        }
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException("count");
        }
        if (startIndex + count > Length())
        {
            throw new ArgumentOutOfRangeException("startIndex");
        }
        if (item == null)
        {
            throw new ArgumentNullException("item");
        }
        if (count == 0)
        {
            return -1;
        }

        // The enumerator is placed at the exclusive end of the range, startIndex + count, and the
        // first match it yields is returned as the last occurrence. With startIndex 2 and count 5,
        // the range is positions 2 to 6.
        RingEnumerator<T> iterator = new ChunkEnumerator2<T>(_innerArray, startIndex + count, true);
        while (iterator.MoveNext())
        {
            if (count-- <= 0)
            {
                break;
            }
            if (item(iterator.Current))
            {
                return iterator.GetPosition();
            }
        }
        return -1;
    }

    /// <summary>
    /// Determines the index of a specific item in the <see cref="SegmentedList&lt;T&gt;"/>.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <returns>
    /// <strong>The Index of <paramref name="item"/> if found in the array;otherwise, –1.</strong>
    /// </returns>
    public int IndexOf(T item)
    {
        // FirstIndexOf returns a long. The cast keeps -1 as -1 and leaves found indexes unchanged
        // while they fit in an int.
        return Length() == 0 ? -1 : (int)FirstIndexOf(item, 0, Length());
    }

    /// <summary>
    /// Determines the index of a specific item in the <see cref="SegmentedList&lt;T&gt;"/>.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <param name="startIndex">The start index.</param>
    /// <returns>
    /// <strong>The Index of <paramref name="item"/> if found in the array;otherwise, –1.</strong>
    /// </returns>
    public long FirstIndexOf(T item, long startIndex)
    {
        return FirstIndexOf(item, startIndex, Length() - startIndex);
    }

    /// <summary>
    /// Determines the index of a specific item in the <see cref="SegmentedList&lt;T&gt;"/>.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <param name="startIndex">The start index.</param>
    /// <param name="count">The count.</param>
    /// <returns>
    /// <strong>The Index of <paramref name="item"/> if found in the array;otherwise, –1.</strong>
    /// </returns>
    public long FirstIndexOf(T item, long startIndex, long count)
    {
        // There is no null check on item here. Null is a valid value, and object.Equals matches it
        // against null elements.
        if (startIndex < 0 || startIndex >= Length())
        {
            throw new ArgumentOutOfRangeException("startIndex");
        }
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException("count");
        }
        if (startIndex + count > Length())
        {
            throw new ArgumentOutOfRangeException("count");
        }
        if (count == 0)
        {
            return -1;
        }

        RingEnumerator<T> iterator = new ChunkEnumerator<T>(_innerArray, startIndex, true);
        while (iterator.MoveNext())
        {
            if (count-- <= 0)
            {
                break;
            }
            if (object.Equals(iterator.Current, item))
            {
                return iterator.GetPosition();
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns the zero-based index of the last occurrence of a value in the <see cref="SegmentedList&lt;T&gt;"/>.
    /// </summary>
    /// <param name="item">The target item.</param>
    /// <returns>The zero-based index of the last occurrence of value within the <see cref="SegmentedList&lt;T&gt;" />, if found. Otherwise, –1</returns>
    /// <exception cref="System.ArgumentOutOfRangeException">The <see cref="SegmentedList&lt;T&gt;"/> is empty.</exception>
    public long LastIndexOf(T item)
    {
        return LastIndexOf(item, 0, Length());
    }

    /// <summary>
    /// Returns the zero-based index of the last occurrence of a value <paramref name="item"/> in the <see cref="SegmentedList&lt;T&gt;"/> or in a portion of it.
    /// </summary>
    /// <param name="item">The target <paramref name="item"/>.</param>
    /// <param name="startIndex">The start index.</param>
    /// <returns>The zero-based index of the last occurrence of <paramref name="item"/> within the range of elements in the <see cref="SegmentedList&lt;T&gt;" /> that starts at the specified index,
    ///  if found. Otherwise, –1</returns>
    /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="startIndex"/> is outside the bounds of the <see cref="SegmentedList&lt;T&gt;"/>.</exception>
    public long LastIndexOf(T item, long startIndex)
    {
        return LastIndexOf(item, startIndex, Length() - startIndex);
    }

    /// <summary>
    /// Returns the zero-based index of the last occurrence of a value <paramref name="item"/> in the <see cref="SegmentedList&lt;T&gt;"/> or in a portion of it.
    /// </summary>
    /// <param name="item">The target <paramref name="item"/>.</param>
    /// <param name="startIndex">The start index.</param>
    /// <param name="count">The count.</param>
    /// <returns>The zero-based index of the last occurrence of <paramref name="item"/> within the range of elements in the <see cref="SegmentedList&lt;T&gt;" /> that starts at <paramref name="startIndex" /> and contains the number of elements specified in the count parameter,
    ///  if found. Otherwise, –1</returns>
    /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="startIndex"/> and <paramref name="count"/> do not specify a valid section in <see cref="SegmentedList&lt;T&gt;"/>.-or-index is outside the bounds of the <see cref="SegmentedList&lt;T&gt;"/>.</exception>
    public long LastIndexOf(T item, long startIndex, long count)
    {
        if (startIndex < 0 || startIndex >= Length())
        {
            throw new ArgumentOutOfRangeException("startIndex");
        }
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException("count");
        }
        if (startIndex + count > Length())
        {
            throw new ArgumentOutOfRangeException("startIndex");
        }

        if (count == 0)
        {
            return -1;
        }

        // Same scan as FindLastIndex, with object.Equals in place of the predicate, so a null item
        // matches null elements.
        RingEnumerator<T> iterator = new ChunkEnumerator2<T>(_innerArray, startIndex + count, true);
        while (iterator.MoveNext())
        {
            if (count-- <= 0)
            {
                break;
            }
            if (object.Equals(iterator.Current, item))
            {
                return iterator.GetPosition();
            }
        }
        return -1;
    }
 
    /// <summary>
    /// Copies entire <see cref="SegmentedList&lt;T&gt;" /> to a compatible list, starting at the beginning of the target list.
    /// </summary>
    /// <param name="array">The array.</param>
    public void CopyTo6(IList<T> array)
    {
        CopyTo2(0, array, 0, Length());
    }

    /// <summary>
    /// Copies a range of elements from a <see cref="SegmentedList&lt;T&gt;"/> starting at the beginning to the destination array and length.
    /// </summary>
    /// <param name="array">The array.</param>
    /// <param name="length">The length.</param>
    public void CopyTo5(IList<T> array, int length)
    {
        CopyTo2(0, array, 0, length);
    }

    /// <summary>
    /// Copies a range of elements from a <see cref="SegmentedList&lt;T&gt;"/> starting at the zero base index to a compatible one-dimensional Array,
    //  starting at the specified index of the target array.
    /// </summary>
    /// <param name="array">The array.</param>
    /// <param name="destinationIndex">The destination index.</param>
    /// <param name="length">The length.</param>
    public void CopyTo4(IList<T> array, int destinationIndex, int length)
    {
        CopyTo2(0, array, destinationIndex, length);
    }

    /// <summary>
    /// Copies a range of elements from a <see cref="SegmentedList&lt;T&gt;"/> starting at the specified source index and length to a compatible one-dimensional Array,
    //  starting at the specified index of the target array.
    /// </summary>
    /// <param name="sourceIndex">The source index.</param>
    /// <param name="array">The array.</param>
    /// <param name="destinationIndex">The destination index.</param>
    /// <param name="length">The length.</param>
    public void CopyTo2(long sourceIndex, IList<T> array, long destinationIndex, long length)
    {
        if (array == null)
        {
            throw new ArgumentNullException("array");
        }
        if (sourceIndex < 0)
        {
            throw new ArgumentOutOfRangeException("sourceIndex");
        }

        if (destinationIndex < 0)
        {
            throw new ArgumentOutOfRangeException("destinationIndex");
        }

        if (length < 0)
        {
            throw new ArgumentOutOfRangeException("length");
        }

        // This source bound applies to all three destination paths below. Each path then checks
        // the destination bound against that destination's own length.
        if (sourceIndex + length > LongLength())
        {
            throw new ArgumentException("Length cannot be greater than ElementsCount");
        }

        // A SegmentedList destination is copied block to block between the two buffers instead of
        // element by element.
        var destArr = array as SegmentedList<T>;
        if (destArr != null)
        {
            if (destinationIndex + length > destArr.LongLength())
            {
                throw new ArgumentException("Length cannot be greater than ElementsCount");
            }

            TiledBuffer<T>.CopyBetween(_innerArray, sourceIndex, destArr._innerArray, destinationIndex, length);
        }
        else
        {
            // A plain T[] destination is passed straight to the buffer with the same offsets and
            // length.
            var simpleArray = array as T[];
            if (simpleArray != null)
            {
                if (destinationIndex + length > simpleArray.Length)
                {
                    throw new ArgumentException("Length cannot be greater than ElementsCount");
                }
                _innerArray.CopyFromArray(sourceIndex, simpleArray, destinationIndex, length);
            }
            else
            {
                if (destinationIndex + length > array.Count)
                {
                    throw new ArgumentException("Length cannot be greater than ElementsCount");
                }
                // The IList indexer takes an int, so the destination index is narrowed here. Other
                // lists are filled one element at a time through GetAt.
                int destIndex = (int)destinationIndex;
                while (length-- > 0)
                {
                    array[destIndex++] = GetAt(sourceIndex++);
                }
            }
        }
    }

    /// <summary>
    /// Copies a range of elements from <paramref name="array"/>, starting at the specified index of that list,
    //  into the <see cref="SegmentedList&lt;T&gt;"/> starting at the specified index.
    /// </summary>
    /// <param name="sourceIndex">The index in the <see cref="SegmentedList&lt;T&gt;"/> at which writing begins.</param>
    /// <param name="array">The array.</param>
    /// <param name="destinationIndex">The index in <paramref name="array"/> at which reading begins.</param>
    /// <param name="length">The length.</param>
    public void CopyFrom(long sourceIndex, IList<T> array, long destinationIndex, long length)
    {
        if (array == null)
        {
            throw new ArgumentNullException("array");
        }
        if (sourceIndex < 0)
        {
            throw new ArgumentOutOfRangeException("sourceIndex");
        }

        if (destinationIndex < 0)
        {
            throw new ArgumentOutOfRangeException("destinationIndex");
        }

        if (length < 0)
        {
            throw new ArgumentOutOfRangeException("length");
        }

        if (sourceIndex + length > LongLength())
        {
            throw new ArgumentException("Length cannot be greater than ElementsCount");
        }

        // In this method sourceIndex is the write position in this list and destinationIndex is
        // the read position in array. That is why the arguments of CopyBetween appear swapped
        // relative to CopyTo2.
        var sourceArr = array as SegmentedList<T>;
        if (sourceArr != null)
        {
            if (destinationIndex + length > sourceArr.LongLength())
            {
                throw new ArgumentException("Length cannot be greater than ElementsCount");
            }

            TiledBuffer<T>.CopyBetween(sourceArr._innerArray, destinationIndex, _innerArray, sourceIndex, length);
            return;
        }

        var simpleArray = array as T[];
        if (simpleArray != null)
        {
            if (destinationIndex + length > simpleArray.Length)
            {
                throw new ArgumentException("Length cannot be greater than ElementsCount");
            }
            // For a plain T[], the buffer receives the write position in this list first, then the
            // read offset in the array.
            _innerArray.CopyToArray(sourceIndex, simpleArray, destinationIndex, length);
            return;
        }

        if (destinationIndex + length > array.Count)
        {
            throw new ArgumentException("Length cannot be greater than ElementsCount");
        }

        // This path has no offset read, so the loop skips the first destinationIndex items and
        // then writes in order. With destinationIndex 2 and length 3, items 2, 3 and 4 go to
        // sourceIndex, sourceIndex + 1 and sourceIndex + 2.
        foreach (T item in array)
        {
            if (length <= 0) break;
            if (destinationIndex > 0)
            {
                destinationIndex--;
                continue;
            }
            this[sourceIndex++] = item;

            if ((length = length - 1) <= 0) break;
        }
    }

    public void CopyFromArray(long sourceIndex, T[] array, int destinationIndex, int length)
    {
        // The cast to Array selects the Array overload, which casts back to IList<T>. A
        // one-dimensional T[] supports that cast.
        CopyFrom(sourceIndex, (Array)array, destinationIndex, length);
    }

    public void CopyTo7(long sourceIndex, T[] array, int destinationIndex, int length)
    {
        CopyTo3(sourceIndex, (Array)array, destinationIndex, length);
    }

    public void CopyFrom(long sourceIndex, Array array, int destinationIndex, int length)
    {
        // The explicit cast throws InvalidCastException when array is not an IList<T>, such as an
        // array of another element type.
        CopyFrom(sourceIndex, (IList<T>)array, (long)destinationIndex, (long)length);
    }

    public void CopyTo3(long sourceIndex, Array array, int destinationIndex, int length)
    {
        // Same routing as the copy-in overload: the Array is cast to IList<T> and the offsets are
        // widened to long.
        CopyTo2(sourceIndex, (IList<T>)array, (long)destinationIndex, (long)length);
    }


    #endregion

    /// <summary>
    /// Creates a copy of a part of this instance.
    /// </summary>
    /// <param name="sourceIndex">Index of the source.</param>
    /// <param name="length">The length.</param>
    /// <returns>
    /// A copy of the list from <paramref name="sourceIndex"></paramref> and length <paramref name="length"></paramref> 
    /// </returns>
    public SegmentedList<T> GetRange(long sourceIndex, long length)
    {
        if (sourceIndex < 0)
        {
            throw new ArgumentOutOfRangeException("sourceIndex");
        }

        if (length < 0)
        {
            throw new ArgumentOutOfRangeException("length");
        }

        if (sourceIndex + length > Length())
        {
            throw new ArgumentException("sourceIndex + length > arrayLength");
        }
        // The new list shares this list's settings. CopyTo2 requires its length to be at least
        // length, otherwise it throws.
        var destArray = new SegmentedList<T>(length, _settings);
        CopyTo2(sourceIndex, destArray, 0, length);

        return destArray;
    }

    public object Clone()
    {
        // Every element is copied from index 0 into a new list built with the same settings.
        var dest = new SegmentedList<T>(Length(), _settings);
        CopyTo6(dest);
        return dest;
    }

  
    /// <summary>
    /// Enumerates segments of <see cref="SegmentedList&lt;T&gt;" /> starting at index=<paramref name="startIndex" /> and length=<paramref name="length" />
    /// </summary>
    /// <param name="startIndex">The start index.</param>
    /// <param name="length">The length.</param>
    /// <param name="direction">The direction.</param>
    /// <returns>Sequence of segments covering the requested range</returns>
    public IEnumerable<ArraySlice3<T>> GetSegments(long startIndex, long length, bool direction)
    {
        if (startIndex < 0)
        {
            throw new ArgumentOutOfRangeException("startIndex");
        }
        if (length < 0)
        {
            throw new ArgumentOutOfRangeException("length");
        }
        // Unlike the search methods, startIndex may equal the length here. An empty range, or an
        // empty list, is accepted and handed to the buffer.
        if (startIndex + length > LongLength())
        {
            throw new ArgumentException("Wrong argument combination:startIndex+length must be less or equal ArrayLength");
        }

        return _innerArray.GetSegments(startIndex, length, direction);
    }

    /// <summary>
    /// Gets the count of array elements
    /// </summary>
    /// <returns></returns>
    public int Length()
    {
        // The buffer length is cast to int here. LongLength() returns it uncast, and the copy,
        // range and segment methods check bounds against LongLength().
        return (int)_innerArray.GetLength();
    }

    /// <summary>
    /// Gets the count of elements
    /// </summary>
    /// <returns></returns>
    public long LongLength()
    {
        return _innerArray.GetLength();
    }

    /// <summary>
    /// Gets the internal capacity
    /// </summary>
    /// <returns></returns>
    public long GetCapacity()
    {
        // Capacity is held by the buffer's pool, not by this list, and SetCapacity writes it
        // there.
        return _innerArray.Pool.GetCapacity();
    }

    /// <summary>
    /// Sets the internal capacity
    /// </summary>
    /// <param name="value">The internal capacity value.</param>
    public void SetCapacity(long value)
    {
        _innerArray.Pool.SetCapacity(value);
    }

    /// <summary>
    /// Gets a value indicating whether this instance can grow.
    /// </summary>
    /// <returns></returns>
    public bool CanGrow()
    {
        // The grow flag is read from the pool's dirty flag, and SetCanGrow writes the same flag.
        return _innerArray.Pool.IsDirty();
    }

    /// <summary>
    /// Sets a value indicating whether this instance can grow.
    /// </summary>
    /// <param name="value">if set to <c>true</c> the instance can grow.</param>
    public void SetCanGrow(bool value)
    {
        _innerArray.Pool.SetDirty(value);
    }

    #region ICollection Members

    /// <summary>
    /// Gets the number of elements contained in the <see cref="SegmentedList&lt;T&gt;" />.
    /// </summary>
    /// <value></value>
    /// <returns>
    /// The number of elements contained in the <see cref="SegmentedList&lt;T&gt;" />.
    /// </returns>
    public int Count
    {
        get
        {
            return Length();
        }
    }

	/// <summary>
	/// Gets an object that can be used to synchronize access to the <see cref="ICollection"/>.
	/// </summary>
	/// <value></value>
	/// <returns>
	/// An object that can be used to synchronize access to the <see cref="ICollection"/>.
	/// </returns>
    public object SyncRoot
    {
        get
        {
            return _syncRoot;
        }
    }

	/// <summary>
	/// Gets a value indicating whether access to the Array is synchronized (thread safe).
	/// </summary>
	/// <value><b>Always returns false</b></value>
	/// <returns>
	/// <see langword="true"/> if access to the <see cref="ICollection"/> is synchronized (thread safe); otherwise, <b>False</b>.
	/// </returns>
    public bool IsSynchronized
    {
        get { return false; }
    }

		#endregion

    #region IList Members

    /// <summary>
    /// Gets a value indicating whether the <see cref="SegmentedList&lt;T&gt;"/> is read-only.
    /// </summary>
    /// <value><b>Always returns false</b></value>
    /// <returns>
    /// <see langword="true"/> if the <see cref="SegmentedList&lt;T&gt;"/> is read-only;
    ///     otherwise, <c>false</c>.
    /// </returns>
    public bool IsReadOnly
    {
        get
        {
            return false;
        }
    }

	/// <summary>
	/// Gets a value indicating whether the <see cref="SegmentedList&lt;T&gt;"/> has a fixed size.
	/// </summary>
	/// <value><b>Always returns True</b></value>
	/// <returns>
	/// <see langword="true"/> because the <see cref="SegmentedList&lt;T&gt;"/> has a fixed size;
	///     otherwise, <c>false</c>.
	/// </returns>
    public bool IsFixedSize
    {
        get
        {
            return true;
        }
    }

	/// <summary>
	/// Adds an item to the <see cref="SegmentedList&lt;T&gt;"/>.
	/// </summary>
	/// <param name="value">The <see cref="Object"/> to add to the <see cref="SegmentedList&lt;T&gt;"/>.</param>
	/// <returns>
	/// The position into which the new element was inserted.
	/// </returns>
    public int Add(object value)
    {
        Add((T)value);

        // The returned position is the last index after the add, one less than the new length.
        return Length() - 1;
    }

   
    /// <summary>
    /// Copies to.
    /// </summary>
    /// <param name="array">The array.</param>
    /// <param name="index">The index.</param>
    public void CopyTo(T[] array, int index)
    {
        if (array == null)
        {
            throw new ArgumentNullException("array");
        }

        // The whole list is copied, so array must hold index + Length() elements or CopyTo2 throws
        // ArgumentException.
        CopyTo3(0, array, index, Length());
    }

    /// <summary>
    /// Copies the elements of the <see cref="SegmentedList&lt;T&gt;"/> to an <see cref="T:System.Array"/>, starting at a particular <see cref="T:System.Array"/> index.
    /// </summary>
    /// <param name="array">The one-dimensional <see cref="T:System.Array"/> that is the destination of the elements copied from <see cref="SegmentedList&lt;T&gt;"/>. The <see cref="T:System.Array"/> must have zero-based indexing.</param>
    /// <param name="index">The zero-based index in <paramref name="array"/> at which copying begins.</param>
    public void CopyTo(Array array, int index)
    {
        // The as-cast gives null for an array of another element type, so such an array ends in
        // the ArgumentNullException thrown by CopyTo(T[], int).
        CopyTo(array as T[], index);
    }

    /// <summary>
    /// Removes all occurrences of a specific object from the <see cref="SegmentedList&lt;T&gt;"/>.
    /// </summary>
    /// <param name="item">The target item to remove.</param>
    /// <returns></returns>
    public bool Remove(T item)
    {
        var offsets = new List<int>();
        int index = -1;
        do
        {
            // The search restarts one past the previous match and stops once that start reaches
            // Length(), because FirstIndexOf throws for a start index at or past the end. On an
            // empty list the loop ends at once and nothing is removed.
            index = index + 1 < Length() ? (int)FirstIndexOf(item, index + 1) : -1;
            if (index >= 0)
            {
                // Each match is inserted at the front, so offsets ends up in descending order.
                // Removing from the highest index first keeps the lower indexes valid. Matches at
                // 2, 5 and 7 give offsets 7, 5, 2.
                offsets.Insert(0, index);
            }
        }
        while (index >= 0);

        foreach (int offset in offsets)
        {
            RemoveAt(offset);
        }
        // True when at least one element was removed. Every equal element is removed, not only the
        // first.
        return offsets.Count > 0;
    }


    public void Remove(object item)
    {
        // The cast throws InvalidCastException for an object of another type, and throws for null
        // when T is a value type. The same holds for Insert, Contains and IndexOf on object.
        Remove((T)item);
    }

	/// <summary>
	/// Inserts an item to the <see cref="SegmentedList&lt;T&gt;"/> at the specified index.
	/// </summary>
	/// <param name="index">The zero-based index at which value should be inserted.</param>
	/// <param name="value">The <see cref="Object"/> to insert into the <see cref="SegmentedList&lt;T&gt;"/>.</param>
	public void Insert(int index, object value)
    {
        Insert(index, (T)value);
    }


    /// <summary>
    /// Determines whether the <see cref="IList"/> contains a specific value.
    /// </summary>
    /// <param name="item">The <see cref="Object"/> to locate in the <see cref="IList"/>.</param>
    /// <returns>
    /// <see langword="true"/> if the <see cref="Object"/> is found in the <see cref="IList"/>; otherwise, <see langword="false"/>.
    /// </returns>
    public bool Contains(object item)
    {
        return Contains((T)item);
    }

    /// <summary>
    /// Determines the index of a specific item in the <see cref="IList"/>.
    /// </summary>
    /// <param name="item">The <see cref="Object"/> to locate in the <see cref="IList"/>.</param>
    /// <returns>
    /// The index of <paramref name="item"/> if found in the list; otherwise, -1.
    /// </returns>
    public int IndexOf(object item)
    {
        return IndexOf((T)item);
    }

    /// <summary>
    /// Releases all resources used by the <see cref="SegmentedList&lt;T&gt;"/> object
    /// </summary>
    public void Dispose()
    {
        // Dispose releases the buffer that holds every element of this list.
        _innerArray.Dispose();
    }

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <value></value>
    /// <returns>
    /// A <see cref="IEnumerator"/> that can be used to iterate through the collection.
    /// </returns>
    public IEnumerator<T> GetEnumerator()
    {
        // Every foreach loop in this class goes through this enumerator, starting at index 0.
        return new ChunkEnumerator<T>(_innerArray, true);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Performs the specified <paramref name="action"/> on each element of the <see cref="SegmentedList&lt;T&gt;"/>
    /// </summary>
    /// <param name="action">The action to apply to each element of the <see cref="SegmentedList&lt;T&gt;"/>.</param>
    /// <exception cref="System.ArgumentNullException">action is null.</exception>
    public void ForEach(Action<T> action)
    {
        if (action == null)
        {
            throw new ArgumentNullException("action");
        }

        foreach (T item in this)
        {
            action(item);
        }
    }

    /// <summary>
    /// Gets or sets the <typeparamref name="T"/> element at the specified index.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <value></value>
    /// <returns>The element at the specified index.</returns>
    public T this[int index]
    {
        get
        {
            // No range check is made in this class. The int indexer, GetAt and SetAt all go
            // straight to the buffer.
            return _innerArray.Read(index);
        }
        set
        {
            _innerArray.Write(index, value);
        }
    }

    /// <summary>
    /// Gets <typeparamref name="T">item</typeparamref> at specified <paramref name="index"/>
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns><typeparamref name="T">item</typeparamref> at specified <paramref name="index"/></returns>
    public T GetAt(long index)
    {
        return _innerArray.Read(index);
    }

    /// <summary>
    /// Sets the <paramref name="item">item</paramref> at specified <paramref name="index"/> with specified <typeparamref name="T"/> value.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <param name="item">The item.</param>
    public void SetAt(long index, T item)
    {
        _innerArray.Write(index, item);
    }

    object IList.this[int index]
    {
        get
        {
            return this[index];
        }
        set
        {
            // The same cast rule applies when setting through the non-generic indexer.
            this[index] = (T)value;
        }
    }
	#endregion

    /// <summary>
    /// Removes all items from the <see cref="SegmentedList&lt;T&gt;"/>.
    /// </summary>
    public void Clear()
    {
        // Clear releases the buffer's blocks.
        _innerArray.ReleaseBlocks();
    }

    /// <summary>
    /// Fill the whole array with single value
    /// </summary>
    /// <param name="value">filler.</param>
    public void Fill(T value)
    {
        Fill(value, 0, Length());
    }

    /// <summary>
    /// Fill the array in range from index to count with defaultValue
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="index">The index.</param>
    /// <param name="count">The count.</param>
    public void Fill(T value, int index, int count)
    {
        // A start index equal to Length() throws, so Fill(value) on an empty list throws
        // ArgumentOutOfRangeException.
        if (index < 0 || index >= Length())
        {
            throw new ArgumentOutOfRangeException("index");
        }
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException("count");
        }
        if (index + count > Length())
        {
            throw new ArgumentOutOfRangeException("index");
        }

        if (count == 0)
        {
            return;
        }

        var iterator = new ChunkEnumerator<T>(_innerArray, index, false);
        while (iterator.MoveNext())
        {
            // Same budget check as the searches: exactly count elements from index on are
            // overwritten.
            if (count-- <= 0)
            {
                break;
            }
            // Each value is written through the enumerator instead of through the indexer.
            iterator.SetCurrent(value);
        }
    }

    /// <summary>
    /// Sets an array elements count.
    /// </summary>
    /// <param name="size">The size.</param>
    /// <exception cref="System.ArgumentOutOfRangeException">value;value must be positive</exception>
    public void Truncate(long size)
    {
        // An equal size returns before the sign check. Any other non-negative size is passed to
        // the buffer's EnsureCapacity.
        if (size == LongLength())
        {
            return;
        }

        if (size < 0)
        {
            // The exception names "value" as its parameter, not size.
            throw new ArgumentOutOfRangeException("value", "value must be positive");
        }

        _innerArray.EnsureCapacity(size);
    }

    /// <summary>
    /// Reverses the order of all elements.
    /// </summary>
    public void Reverse()
    {
        Reverse(0, Length());
    }
}
