using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using SelneNo;
using SelneNo.Extensions;
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Wmf;

/// <summary>
/// Represents a large array of items kept in a paged, cached storage.
/// </summary>
internal sealed partial class BlockSource<T> : IChunkWriter<T>, tz, ICloneable, IList<T>, IEnumerable<T>, ICollection, IList, IDisposable{
    private readonly PagedArray<T> storage;
    private readonly QueueOptions options;
    private readonly object syncRoot;
    /// <summary>
    /// Initializes a new instance of the <see cref="BlockSource{T}"/> class.
    /// </summary>
    /// <param name="length">The length of the array.</param>
    /// <param name="defaultItem">The default value to fill array in.</param>
    public BlockSource(long length, T defaultItem): this(length, defaultItem, QueueOptions.CreateDefault()){
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="BlockSource{T}"/> class.
    /// </summary>
    /// <param name="length">The length of the array.</param>
    /// <param name="defaultItem">The default value to fill array in.</param>
    /// <param name="cache">The options used to cache the array's internal data.</param>
    public BlockSource(long length, T defaultItem, QueueOptions cache){
            this.syncRoot = new object();
            // A null options argument falls back to the defaults, so options is never null
            // afterwards and can be passed on to slices and clones.
            this.options = cache != null?
            cache : QueueOptions.CreateDefault();this.storage = new PagedArray<T>(length, this.options, defaultItem);
        }
    /// <summary>
    /// Determines whether a value is in the array.
    /// </summary>
    /// <param name="item">A <typeparamref name="T"/> value.</param>
    /// <returns><c>true</c> if <paramref name="item"/> is an element of the array; otherwise, <c>false</c>.</returns>
    public bool Contains(T item) {
            // Static Equals treats two nulls as equal and otherwise calls the first argument's
            // Equals, so a null item matches null elements. An empty array returns false.
            foreach (var element in this) {if (Equals(item, element)) {return true;}
            }
            return false;
        }
    /// <summary>
    /// Check if any of the elements in the array match the conditions defined by the specified predicate.
    /// </summary>
    /// <param name="match">A <see cref="Predicate{T}"/> delegate that defines the conditions of the elements to search for.</param>
    /// <returns><c>true</c> if array contains one or more elements that match the match criteria; otherwise, <c>false</c>.</returns>
    public bool Exists(System.Predicate<T> match) {
        if (match == null) { throw new System.ArgumentNullException(StringTable.GetString(1522762633), StringTable.GetString(1522762354)); }
        foreach (var item in this) {
            if (match(item)) {return true;}
        }
        return false;
    }
    /// <summary>
    /// Check if all of the elements in the array match the conditions defined by the specified predicate.
    /// </summary>
    /// <param name="match">A <see cref="Predicate{T}"/> delegate that defines the conditions to check against the elements.</param>
    /// <returns><c>true</c> if every element in array match the criteria defined by <paramref name="match"/>; otherwise, <c>false</c>.</returns>
    public bool TrueForAll(System.Predicate<T> match) {
        if (match == null) { throw new System.ArgumentNullException(StringTable.GetString(1522762345), StringTable.GetString(1522762354)); }
        foreach (var item in this) {if (!match(item)) {return false;}}
        return true;
    }
    /// <summary>
    /// Retrieves all the elements that match the conditions defined by the specified predicate.
    /// </summary>
    /// <param name="match">The Predicate delegate that defines the conditions of the elements to search for.</param>
    /// <returns>An array containing all the elements that match the conditions defined by the specified predicate, if found; otherwise, an empty array.</returns>
    public T[] FindAll(System.Predicate<T> match) {
            if (match == null) { throw new System.ArgumentNullException(StringTable.GetString(1522762312), StringTable.GetString(1522762354)); }
            var result = new List<T>();
            foreach (var item in this) {
                if (match(item)) { result.Add(item); }
            }
            return result.ToArray();
        }
    /// <summary>
    /// Searches array for an instance of values matching a predicate.
    /// </summary>
    /// <param name="predicate">A function to test each instance.</param>
    /// <returns>The 0-based index of the first matching instance or -1 if no instance matching a predicate found in the array.</returns>
    public long FindIndex(System.Predicate<T> predicate) {
            // On an empty array this throws ArgumentOutOfRangeException, because a start of 0 is
            // not below a count of 0.
            return this.FindIndex(0, this.GetCount(), predicate);
        }
    /// <summary>
    /// Searches array for an instance of values matching a predicate.
    /// </summary>
    /// <param name="indexInArray">The 0-based index in array to start search from.</param>
    /// <param name="predicate">A function to test each instance.</param>
    /// <returns>The 0-based index of the first matching instance or -1 if no instance matching a predicate found in the array.</returns>
    public long FindIndex(long indexInArray, System.Predicate<T> predicate) {
            // The remaining length is count minus start. A start outside the array is reported by
            // the next overload's first check before this value is used.
            return this.FindIndex(indexInArray, this.GetCount() - indexInArray, predicate);
        }
    /// <summary>
    /// Searches array for an instance of values matching a predicate.
    /// </summary>
    /// <param name="indexInArray">The 0-based index in array to start search from.</param>
    /// <param name="length">The length of the fragment to perform search in.</param>
    /// <param name="predicate">A function to test each instance.</param>
    /// <returns>The 0-based index of the first matching instance or -1 if no instance matching a predicate found in the array.</returns>
    public long FindIndex(long indexInArray, long length, System.Predicate<T> predicate) {
        // The start must be a real element even when length is 0, so a start equal to the count
        // throws. Only a valid start with zero length returns -1.
        if (indexInArray < 0 || indexInArray >= this.GetCount()) {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522762301), StringTable.GetString(1522762278));
        }
        if (length < 0) {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522762464), StringTable.GetString(1522899664));
        }
        // Together with the first check, this keeps the fragment inside the array. For example,
        // with count 10 and start 8, length can be at most 2.
        if (indexInArray + length > this.GetCount()) {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522762453), StringTable.GetString(1522762462));
        }
        if (predicate == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522762394), StringTable.GetString(1522762354));
        }
        if (length == 0) {
            return -1;
        }
        BlockEnumerator<T> enumerator = new PageEnumerator<T>(this.storage, indexInArray, true);
        // MoveNext runs before the count-down, so at most length items are tested, and the loop
        // also ends if the enumerator runs out first. With length 3, three items are tested and
        // the fourth pass stops.
        while (enumerator.MoveNext() && length-- > 0) {
            if (predicate.Invoke(enumerator.Current)) {
                return enumerator.Index();
            }
        }
        return -1;
    }
    /// <summary>
    /// Searches array for an instance of values matching a predicate in reverse order.
    /// </summary>
    /// <param name="predicate">A function to test each instance.</param>
    /// <returns>The 0-based index of the first (in reverse order) matching instance or -1 if no instance matching a predicate found in the array.</returns>
    public long FindLastIndex(System.Predicate<T> predicate) {
            // On an empty array this throws ArgumentOutOfRangeException rather than returning -1,
            // because a start of 0 is not below a count of 0.
            return this.FindLastIndex(0, this.GetCount(), predicate);
        }
    /// <summary>
    /// Searches array for an instance of values matching a predicate in reverse order.
    /// </summary>
    /// <param name="indexInArray">The 0-based index in array to start search from.</param>
    /// <param name="predicate">A function to test each instance.</param>
    /// <returns>The 0-based index of the first (in reverse order) matching instance or -1 if no instance matching a predicate found in the array.</returns>
    public long FindLastIndex(long indexInArray, System.Predicate<T> predicate) {
            return this.FindLastIndex(indexInArray, this.GetCount() - indexInArray, predicate);
        }
    /// <summary>
    /// Searches array for an instance of values matching a predicate in reverse order.
    /// </summary>
    /// <param name="indexInArray">The 0-based index in array to start search from.</param>
    /// <param name="length">The length of the fragment to perform search in.</param>
    /// <param name="predicate">A function to test each instance.</param>
    /// <returns>The 0-based index of the first (in reverse order) matching instance or -1 if no instance matching a predicate found in the array.</returns>
    public long FindLastIndex(long indexInArray, long length, System.Predicate<T> predicate) {
        if (indexInArray < 0 || indexInArray >= this.GetCount()) {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522762383), StringTable.GetString(1522762278));
        }
        if (length < 0) {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522777456), StringTable.GetString(1522899664));
        }
        if (indexInArray + length > this.GetCount()) {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522777445), StringTable.GetString(1522762462));
        }
        if (predicate == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522777454), StringTable.GetString(1522762354));
        }
        if (length == 0) {
            return -1;
        }
        // The enumerator is given the end of the fragment, not its start. Index 10 with length 5
        // passes 15, and the count-down limits the walk to those five items, so the first match
        // met is the last one in range.
        BlockEnumerator<T> enumerator = new ChunkedEnumerator<T>(this.storage, indexInArray + length, true);
        while (enumerator.MoveNext() && length-- > 0) {
            if (predicate.Invoke(enumerator.Current)) {
                return enumerator.Index();
            }
        }
        return -1;
    }
    /// <summary>
    /// Searches array for instance of specified value.
    /// </summary>
    /// <param name="item">The value to search for in array.</param>
    /// <returns>The 0-based index of the first instance of value in array or -1 if value is not found in array.</returns>
    public int IndexOf(T item) {
            // The long result is narrowed to int; -1 stays -1. An empty array gives -1 without a
            // search, whose start check would throw.
            return this.GetCount() == 0 ? -1 : (int)this.SearchForward(item, 0, this.GetCount());
        }
    /// <summary>
    /// Searches array for instance of specified value.
    /// </summary>
    /// <param name="item">The value to search for in array.</param>
    /// <param name="indexInArray">The 0-based index in array to start search from.</param>
    /// <returns>The 0-based index of the instance of value in array or -1 if value is not found in array.</returns>
    public long SearchForward(T item, long indexInArray) {
            return this.SearchForward(item, indexInArray, this.GetCount() - indexInArray);
        }
    /// <summary>
    /// Searches array for instance of specified value.
    /// </summary>
    /// <param name="item">The value to search for in array.</param>
    /// <param name="indexInArray">The 0-based index in array to start search from.</param>
    /// <param name="length">The length of the fragment to perform search in.</param>
    /// <returns>The 0-based index of the instance of value in array or -1 if value is not found in array.</returns>
    public long SearchForward(T item, long indexInArray, long length) {
        if (indexInArray < 0 || indexInArray >= this.GetCount()) {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522777427), StringTable.GetString(1522762278));
        }
        if (length < 0) {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522777412), StringTable.GetString(1522899664));
        }
        if (indexInArray + length > this.GetCount()) {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522777417), StringTable.GetString(1522762462));
        }
        if (length == 0) {
            return -1;
        }
        BlockEnumerator<T> enumerator = new PageEnumerator<T>(this.storage, indexInArray, true);
        while (enumerator.MoveNext() && length-- > 0) {
            // Static Equals handles null on either side, so a null item matches null elements.
            if (Equals(enumerator.Current, item)) {
                return enumerator.Index();
            }
        }
        return -1;
    }
    /// <summary>
    /// Searches array for instance of specified value in reverse order.
    /// </summary>
    /// <param name="item">The value to search for in array.</param>
    /// <returns>The 0-based index of the first instance (in reverse order) of value in array or -1 if value is not found in array.</returns>
    public long SearchBackward(T item) {
            // On an empty array the start check of the three-argument overload throws.
            return this.SearchBackward(item, 0, this.GetCount());
        }
    /// <summary>
    /// Searches array for instance of specified value in reverse order.
    /// </summary>
    /// <param name="item">The value to search for in array.</param>
    /// <param name="indexInArray">The 0-based index in array to start search from.</param>
    /// <returns>The 0-based index of the first instance (in reverse order) of value in array or -1 if value is not found in array.</returns>
    public long SearchBackward(T item, long indexInArray) {
            return this.SearchBackward(item, indexInArray, this.GetCount() - indexInArray);
        }
    /// <summary>
    /// Searches array for instance of specified value in reverse order.
    /// </summary>
    /// <param name="item">The value to search for in array.</param>
    /// <param name="indexInArray">The 0-based index in array to start search from.</param>
    /// <param name="length">The length of the fragment to perform search in.</param>
    /// <returns>The 0-based index of the first instance (in reverse order) of value in array or -1 if value is not found in array.</returns>
    public long SearchBackward(T item, long indexInArray, long length) {
        if (indexInArray < 0 || indexInArray >= this.GetCount()) {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522777394), StringTable.GetString(1522762278));
        }
        if (length < 0) {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522777383), StringTable.GetString(1522899664));
        }
        if (indexInArray + length > this.GetCount()) {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522777384), StringTable.GetString(1522762462));
        }
        if (length == 0) {
            return -1;
        }
        BlockEnumerator<T> enumerator = new ChunkedEnumerator<T>(this.storage, indexInArray + length, true);
        // As in FindLastIndex, the enumerator starts at the fragment's end and the count-down
        // keeps the walk inside the fragment.
        while (enumerator.MoveNext() && length-- > 0) {
            if (Equals(enumerator.Current, item)) {
                return enumerator.Index();
            }
        }
        return -1;
    }
    /// <summary>
    /// Copies array to specified <see cref="IList{T}"/> instance.
    /// </summary>
    /// <param name="array">The <see cref="IList{T}"/> instance to copy whole array to.</param>
    /// <exception cref="ArgumentNullException">Thrown if <paramref name="array"/> value is null.</exception>
    public void CopyRangeTo(System.Collections.Generic.IList<T> array) {
            this.CopyRangeTo(0, array, 0, this.GetCount());
        }
    /// <summary>
    /// Copies array to specified <see cref="IList{T}"/> instance.
    /// </summary>
    /// <param name="array">The <see cref="IList{T}"/> instance to copy array fragment to.</param>
    /// <param name="length">The number of elements to copy.</param>
    /// <exception cref="ArgumentNullException">Thrown if <paramref name="array"/> value is null.</exception>
    public void CopyRangeTo(System.Collections.Generic.IList<T> array, int length) {
            this.CopyRangeTo(0, array, 0, length);
        }
    /// <summary>
    /// Copies array to specified <see cref="IList{T}"/> instance.
    /// </summary>
    /// <param name="array">The <see cref="IList{T}"/> instance to copy array fragment to.</param>
    /// <param name="arrayIndex">The position in array to start copy from.</param>
    /// <param name="length">The number of elements to copy.</param>
    /// <exception cref="ArgumentNullException">Thrown if <paramref name="array"/> value is null.</exception>
    public void CopyRangeTo(System.Collections.Generic.IList<T> array, int arrayIndex, int length) {
            this.CopyRangeTo(0, array, arrayIndex, length);
        }
    /// <summary>
    /// Copies array fragment to specified <see cref="IList{T}"/> instance.
    /// </summary>
    /// <param name="indexInArray">The position in array to start copy from.</param>
    /// <param name="array">The <see cref="IList{T}"/> instance to copy array fragment to.</param>
    /// <param name="indexInDestArray">The position in destination <paramarf name="array"/> to copy into.</param>
    /// <param name="length">The number of elements to copy.</param>
    /// <exception cref="ArgumentNullException">Thrown if <paramref name="array"/> value is null.</exception>
    public void CopyRangeTo(long indexInArray, System.Collections.Generic.IList<T> array, long indexInDestArray, long length) {
            if (array == null) { throw new System.ArgumentNullException(StringTable.GetString(1522777373), StringTable.GetString(1522777350)); }
            if (indexInArray < 0) { throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522777569), StringTable.GetString(1522777578)); }
            if (indexInDestArray < 0) { throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522777514), StringTable.GetString(1522777503)); }
            if (length < 0) { throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522777152), StringTable.GetString(1522764777)); }
            // The source bound is checked against the long length, so fragments beyond
            // int.MaxValue are validated. Each branch below checks the destination bound, because
            // each destination kind reports its size differently.
            if (indexInArray + length > this.GetLongCount())
            {
                throw new System.ArgumentException(StringTable.GetString(1522895048), StringTable.GetString(1522777141));
            }
            if (array is BlockSource<T> other)
            {
                if (indexInDestArray + length > other.GetLongCount())
                {
                    throw new System.ArgumentException(StringTable.GetString(1522895048), StringTable.GetString(1522777300));
                }
                // Two paged arrays are copied storage to storage, without per-element indexer
                // calls.
                PagedArray<T>.CopyBetween(this.storage, indexInArray, other.storage, indexInDestArray, length);
            }
            else if (array is T[] items)
            {
                if (indexInDestArray + length > items.Length)
                {
                    throw new System.ArgumentException(StringTable.GetString(1522895048), StringTable.GetString(1522777300));
                }
                this.storage.WriteFrom(indexInArray, items, indexInDestArray, length);
            }
            else
            {
                if (indexInDestArray + length > array.Count)
                {
                    throw new System.ArgumentException(StringTable.GetString(1522895048), StringTable.GetString(1522777300));
                }
                // The int cast loses nothing, because indexInDestArray plus length was checked
                // against array.Count, which is an int.
                var position = (int)indexInDestArray;
                while (length-- > 0)
                {
                    array[position++] = this.GetAt(indexInArray++);
                }
            }
        }
    /// <summary>
    /// Copies items from specified <see cref="IList{T}"/> instance into an array fragment.
    /// </summary>
    /// <param name="indexInArray">The position in array to start copy into.</param>
    /// <param name="array">The <see cref="IList{T}"/> instance to copy items from.</param>
    /// <param name="indexInSourceArray">The position in source <paramarf name="array"/> to copy from.</param>
    /// <param name="length">The number of elements to copy.</param>
    /// <exception cref="ArgumentNullException">Thrown if <paramref name="array"/> value is null.</exception>
    public void CopyRangeFrom(long indexInArray, System.Collections.Generic.IList<T> array, long indexInSourceArray, long length) {
            if (array == null) { throw new System.ArgumentNullException(StringTable.GetString(1522777976), StringTable.GetString(1522777965)); }
            if (indexInArray < 0) { throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522777921), StringTable.GetString(1522777578)); }
            if (indexInSourceArray < 0) { throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522777930), StringTable.GetString(1522777919)); }
            if (length < 0) { throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522778110), StringTable.GetString(1522764777)); }
            if (indexInArray + length > this.GetLongCount()) {
                throw new System.ArgumentException(StringTable.GetString(1522895048), StringTable.GetString(1522777141));
            }
            if (array is BlockSource<T>) {
                var source = (BlockSource<T>)array;
                if (indexInSourceArray + length > source.GetLongCount()) {
                    throw new System.ArgumentException(StringTable.GetString(1522895048), StringTable.GetString(1522778083));
                }
                PagedArray<T>.CopyBetween(source.storage, indexInSourceArray, this.storage, indexInArray, length);
            }
            else if (array is T[]) {
                var source = (T[])array;
                if (indexInSourceArray + length > source.Length) {
                    throw new System.ArgumentException(StringTable.GetString(1522895048), StringTable.GetString(1522778083));
                }
                this.storage.ReadInto(indexInArray, source, indexInSourceArray, length);
            }
            else {
                if (indexInSourceArray + length > array.Count) {
                    throw new System.ArgumentException(StringTable.GetString(1522895048), StringTable.GetString(1522778083));
                }
                // A plain IList is walked through its enumerator, so the first indexInSourceArray
                // items are skipped by counting that value down before anything is written.
                foreach (var item in array) {
                    if (length <= 0) {
                        break;
                    }
                    if (indexInSourceArray > 0) {
                        indexInSourceArray--;
                    }
                        else
                    {
                        this.SetAt(indexInArray++, item);
                        if ((length = length - 1) <= 0)
                        {
                            break;
                        }
                    }
                }
            }
        }
    /// <summary>
    /// Copies a <see cref="T" /> array fragment into the array.
    /// No checks are made, it is user responsibility to validate indices.
    /// </summary>
    /// <param name="index">The position in array to start copy into.</param>
    /// <param name="array">The <see cref="T" /> array to copy from.</param>
    /// <param name="arrayIndex">The position in source <paramarf name="array" /> to copy from.</param>
    /// <param name="length">The number of elements to copy.</param>
    /// <exception cref="ArgumentNullException">Thrown if <paramref name="array" /> value is null.</exception>
    public void WriteBlock(long index, T[] array, int arrayIndex, int length) {
            // This delegates to CopyRangeFrom, so that method's argument checks and exceptions
            // still apply.
            this.CopyRangeFrom(index, array, arrayIndex, length);
        }
    /// <summary>
    /// Copies array fragment to specified <see cref="T" /> array.
    /// No checks are made, it is user responsibility to validate indices.
    /// </summary>
    /// <param name="index">The position in array to start copy from.</param>
    /// <param name="array">The <see cref="T" /> array to copy array fragment to.</param>
    /// <param name="arrayIndex">The position in destination <paramarf name="array" /> to copy into.</param>
    /// <param name="length">The number of elements to copy.</param>
    /// <exception cref="ArgumentNullException">Thrown if <paramref name="array" /> value is null.</exception>
    public void WriteRange(long index, T[] array, int arrayIndex, int length) {
            // This delegates to CopyRangeTo, so that method's argument checks and exceptions still
            // apply.
            this.CopyRangeTo(index, array, arrayIndex, length);
        }
    /// <summary>
    /// Copies items from specified <see cref="Array" /> into an array fragment.
    /// No checks are made, it is user responsibility to validate indices.
    /// </summary>
    /// <param name="index">The position in array to start copy into.</param>
    /// <param name="array">The <see cref="Array" /> instance to copy items from.</param>
    /// <param name="arrayIndex">The position in source <paramarf name="array" /> to copy from.</param>
    /// <param name="length">The number of elements to copy.</param>
    /// <exception cref="ArgumentNullException">Thrown if <paramref name="array" /> value is null.</exception>
    public void CopyRangeFrom(long index, System.Array array, int arrayIndex, int length) {
            // The cast accepts a one-dimensional array of T; any other Array throws
            // InvalidCastException here. A null passes the cast and is then reported by the null
            // check.
            this.CopyRangeFrom(index, (System.Collections.Generic.IList<T>)array, arrayIndex, length);
        }
    /// <summary>
    /// Copies array fragment to specified <see cref="Array" /> instance.
    /// No checks are made, it is user responsibility to validate indices.
    /// </summary>
    /// <param name="index">The position in array to start copy from.</param>
    /// <param name="array">The <see cref="Array" /> instance to copy array fragment to.</param>
    /// <param name="arrayIndex">The position in destination <paramarf name="array" /> to copy into.</param>
    /// <param name="length">The number of elements to copy.</param>
    /// <exception cref="ArgumentNullException">Thrown if <paramref name="array" /> value is null.</exception>
    public void CopyRangeTo(long index, System.Array array, int arrayIndex, int length) {
            // The cast accepts a one-dimensional array of T; any other Array throws
            // InvalidCastException here. A null passes the cast and is then reported by the null
            // check.
            this.CopyRangeTo(index, (System.Collections.Generic.IList<T>)array, arrayIndex, length);
        }
    /// <summary>
    /// Returns a copy of size number of elements of this IList{T} starting at index.
    /// </summary>
    /// <param name="index">The index in this IList{T} at which to begin the subList.</param>
    /// <param name="length">The number of elements to copy from this IList{T} to new one.</param>
    /// <returns>The new array holding the copied elements.</returns>
    /// <exception cref="ArgumentOutOfRangeException">Thrown if <paramref name="index" /> value is negative.</exception>
    /// <exception cref="ArgumentOutOfRangeException">Thrown if <paramref name="length" /> value is negative.</exception>
    /// <exception cref="ArgumentException">Thrown if <paramref name="index" /> plus <paramref name="length" /> value is greater than the array length.</exception>
    public BlockSource<T> Slice(long index, long length) {
            if (index < 0) { throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522777997), StringTable.GetString(1522777718)); }
            if (length < 0) { throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522777654), StringTable.GetString(1522764777)); }
            if (index + length > this.GetCount()) {
                throw new System.ArgumentException(StringTable.GetString(1522895048), StringTable.GetString(1522777659));
            }
            // The slice gets its own storage and this array's options instance. Copying then fills
            // it from index, so Slice(4, 3) yields elements 4 to 6 at positions 0 to 2.
            var temp = new BlockSource<T>(length, this.options);
            this.CopyRangeTo(index, temp, 0, length);
        return temp;
    }
    /// <summary>
    /// Creates a new object that is a copy of the current instance.
    /// </summary>
    /// <returns>
    /// A new object that is a copy of this instance.
    /// </returns>
    public object Clone() {
            // The clone is a full-length copy in its own storage; only the options instance is
            // passed on.
            var temp = new BlockSource<T>(this.GetCount(), this.options);
            this.CopyRangeTo(temp);
        return temp;
    }
    /// <summary>
    /// Gets the storage segments covering an array fragment.
    /// </summary>
    /// <param name="index">The position in array to start from.</param>
    /// <param name="length">The length of the fragment.</param>
    /// <param name="readOnly">The flag passed to the storage.</param>
    /// <returns>A <see cref="T:System.Collections.Generic.IEnumerable`1"/> of slices for a fragment.</returns>
    public IEnumerable<ArraySlice<T>> GetChunks(long index, long length, bool readOnly) {
            if (index < 0) { throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522777818), StringTable.GetString(1522777807)); }
            if (length < 0) { throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522777731), StringTable.GetString(1522899664)); }
            // Unlike the searches and Fill, a start equal to the length is allowed here when
            // length is 0.
            if (index + length > this.GetLongCount()) {
                throw new System.ArgumentException(StringTable.GetString(1522890179), StringTable.GetString(1522776436));
            }
            return this.storage.GetSegments(index, length, readOnly);
        }
    /// <summary>
    /// Gets the number of elements in the array.
    /// </summary>
    /// <value>The number of elements in the array.</value>
    public int GetCount() {
        // The long length is cast to int, and lengths above int.MaxValue do not fit. Count,
        // IndexOf and the int-based bounds checks all go through here, so code that may meet such
        // arrays should use GetLongCount.
        return (int)this.storage.GetLength();
    }
    /// <summary>
    /// Gets the number of elements in the array.
    /// </summary>
    /// <returns>The number of elements in the array.</returns>
    public long GetLongCount() {
        return this.storage.GetLength();
    }
    /// <summary>
    /// Gets the maximum memory buffer size the internal cached data storage can grow to.
    /// </summary>
    /// <value>The limit size of the buffer in bytes.</value>
    public long GetCacheSize() {
        return this.storage.ccro.cffx();
    }
    /// <summary>
    /// Sets the maximum memory buffer size the internal cached data storage can grow to.
    /// </summary>
    /// <param name="value">The limit size of the buffer in bytes.</param>
    public void SetCacheSize(long value) {
        this.storage.ccro.cffy(value);
    }
    /// <summary>
    /// Gets a value determining if the internal cache data storage can share its cached length across different instanced (on-disk cache).
    /// </summary>
    /// <value><c>true</c> if a cache can cache length globally; <c>false</c> otherwise.</value>
    /// <remarks>Enabling this option allows all existing instances append data to the internal array cache storage. So the whole array cached length is shared between all existing instances.</remarks>
    public bool IsCacheEnabled() {
        return this.storage.ccro.cffz();
    }
    /// <summary>
    /// Sets a value determining if the internal cache data storage can share its cached length across different instanced (on-disk cache).
    /// </summary>
    /// <param name="value"><c>true</c> if the cache can cache length globally; <c>false</c> otherwise.</param>
    /// <remarks>Enabling this option allows all existing instances append data to the internal array cache storage. So the whole array cached length is shared between all existing instances.</remarks>
    public void SetCacheEnabled(bool value) {
        this.storage.ccro.cfga(value);
    }
    /// <summary>
    /// Gets the number of elements contained in the collection.
    /// </summary>
    /// <returns>The number of elements contained in the collection.</returns>
    public int Count { get { return this.GetCount(); } }
    public object SyncRoot
        {
            get { return syncRoot; }
        }
    public bool IsSynchronized
        {
            get { return false; }
        }
    /// <summary>
    /// Gets a value determining if the collection is read-only.
    /// </summary>
    /// <returns>This implementation always returns <c>false</c>.
    /// </returns>
    public bool IsReadOnly { get { return false; } }
    public bool IsFixedSize { get { return true; } }
    /// <summary>
    /// Adds the specified value to the enumerable object.
    /// </summary>
    /// <param name="item">The value to add.</param>
    /// <returns>The position where the value has been added.</returns>
    public int Add(object item) {
        // The returned position is taken as the last index after the add, which is the count minus
        // one.
        this.Add((T)item);
        return this.GetCount() - 1;
    }
    /// <summary>
    /// See <see cref="ICollection{T}.CopyTo(T[],int)"/> for more information.
    /// </summary>
    public void CopyTo(T[] array, int arrayIndex) {
            if (array == null) { throw new System.ArgumentNullException(StringTable.GetString(1522776360), StringTable.GetString(1522777350)); }
            this.CopyRangeTo(0, array, arrayIndex, this.GetCount());
        }
    public void CopyTo(System.Array array, int index)
        {
            // The as-cast turns any array that is not a T[] into null, so such an array is
            // reported as ArgumentNullException by the called overload.
            this.CopyTo(array as T[], index);
        }
    /// <summary>
    /// Removes all occurrences of the specified value from this enumerable object.
    /// </summary>
    /// <param name="item">The value to remove.</param>
    /// <returns><c>true</c> if the value is removed from the enumerable object; <c>false</c> otherwise.</returns>
    public bool Remove(T item) {
            var indices = new List<int>();
            var index = -1;
            do {
                // The search restarts one past the last hit, so each occurrence is found once. The
                // bound test is needed because SearchForward throws when its start equals the
                // count, which happens after a hit on the last element and on an empty array.
                index = index + 1 < this.GetCount() ? (int)this.SearchForward(item, index + 1) : -1;
                if (index >= 0) {
                    // Inserting at the front keeps the indices in descending order. For example,
                    // hits at 2 and 5 give [5, 2], so removing position 5 first cannot shift the
                    // element at 2 that is still waiting to be removed.
                    indices.Insert(0, index);
                }
            }
            while (index >= 0);
            foreach (var i in indices) {
                this.RemoveAt(i);
            }
            return indices.Count > 0;
        }
    /// <summary>
    /// Removes the specified value from this enumerable object.
    /// </summary>
    /// <param name="value">The value to remove.</param>
    public void Remove(object value)
        {
            this.Remove((T)value);
        }
    /// <summary>
    /// Inserts an object as the i-th element of this enumerable object.
    /// </summary>
    /// <param name="index">The position where the object is to be inserted.</param>
    /// <param name="value">The object to be inserted.</param>
    public void Insert(int index, object value)
        {
            this.Insert(index, (T)value);
        }
    /// <summary>
    /// Determines if this enumerable object contains the value.
    /// </summary>
    /// <param name="value">The value to locate in this enumerable object.</param>
    /// <returns><c>true</c> if this enumerable object contains the specified value; <c>false</c> otherwise.</returns>
    public bool Contains(object value) {
        return this.Contains((T)value);
    }
    /// <summary>
    /// Return the index of the specified object.
    /// </summary>
    /// <param name="value">The object whose index needs to be returned.</param>
    /// <returns>The index.</returns>
    public int IndexOf(object value)
        {
            return this.IndexOf((T)value);
        }
    /// <summary>
    /// Releases the resources used by the internal storage.
    /// </summary>
    public void Dispose()
        {
            this.storage.Dispose();
        }
    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <returns>
    /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
    /// </returns>
    public IEnumerator<T> GetEnumerator() {
            return new PageEnumerator<T>(this.storage, true);
        }
    /// <summary>
    /// Returns an enumerator that iterates through a collection.
    /// </summary>
    /// <returns>
    /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
    /// </returns>
    IEnumerator IEnumerable.GetEnumerator() {
            return this.GetEnumerator();
        }
    /// <summary>
    /// Performs the specified action on each element of the array.
    /// </summary>
    public void ForEach(System.Action<T> action) {
            if (action == null) { throw new System.ArgumentNullException(StringTable.GetString(1522776512), StringTable.GetString(1522776501));}
            foreach (var item in this) {
                action(item);
            }
        }
    /// <summary>
    /// Gets or sets the value at the specified index.
    /// </summary>
    /// <param name="index">The 0-based index of the element to get or set.</param>
    /// <exception cref="ArgumentOutOfRangeException">Thrown if <paramref name="index"/> is beyond the array limits.</exception>
    public T this[int index]
        {
            get { return this.storage.ReadItem(index); }
            set { this.storage.WriteItem(index, value); }
        }
    /// <summary>
    /// Gets the data at the specified index.
    /// </summary>
    /// <param name="index">The 0-based index of the element to get.</param>
    /// <returns>The value at the specified index.</returns>
    /// <exception cref="ArgumentOutOfRangeException">Thrown if <paramref name="index" /> is less than 0.
    /// -or-
    /// <paramref name="index" /> is equal to or greater than the array length.</exception>
    public T GetAt(long index) {
            return this.storage.ReadItem(index);
        }
    /// <summary>
    /// Sets the data at the specified index.
    /// </summary>
    /// <param name="index">The 0-based index.</param>
    /// <param name="value">The value.</param>
    /// <exception cref="ArgumentOutOfRangeException">Thrown if <paramref name="index" /> is less than 0.
    /// -or-
    /// <paramref name="index" /> is equal to or greater than the array length.</exception>
    public void SetAt(long index, T value) {
            this.storage.WriteItem(index, value);
        }
    /// <summary>
    /// Removes all elements from the enumerable object.
    /// </summary>
    public void Clear() {
            this.storage.Trim();
        }
    /// <summary>
    /// Sets all items of array to specified value.
    /// </summary>
    /// <param name="item">The value to set array to.</param>
    public void Fill(T item) {
            this.Fill(item, 0, this.GetCount());
        }
    /// <summary>
    /// Sets items of arrs to specified value.
    /// </summary>
    /// <param name="item">The value to set array to.</param>
    /// <param name="index">The position to start from.</param>
    /// <param name="length">The number of items to set.</param>
    public void Fill(T item, int index, int length) {
            // As in the searches, the start must be a real element, so Fill(item) on an empty
            // array throws.
            if (index < 0 || index >= this.GetCount()) {
                throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522776483), StringTable.GetString(1522762278));
            }
            if (length < 0) {
                throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522776468), StringTable.GetString(1522899664));
            }
            if (index + length > this.GetCount()) {
                throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522776473), StringTable.GetString(1522762462));
            }
            if (length == 0) {
                return;
            }
            // Items are written in place through the enumerator, one per step, until length is
            // used up.
            var enumerator = new PageEnumerator<T>(this.storage, index, false);
            while (enumerator.MoveNext() && length-- > 0) {
                enumerator.SetCurrent(item);
            }
        }
    /// <summary>
    /// Adjusts the array size forcibly to specified value.
    /// </summary>
    /// <param name="length">The new Length.</param>
    /// <exception cref="ArgumentOutOfRangeException">Thrown if <paramref name="length" /> is less than 0.</exception>
    /// <remarks>This method can work very slow as it may move large chunks of the backing data storage and may require large amounts of memory to succeed.</remarks>
    public void Resize(long length) {
            // An unchanged length returns before any other check. A negative length can never
            // equal the count, so it always reaches the range check.
            if (length == this.GetLongCount()) {
                return;
            }
            if (length < 0) {
                throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522776450), StringTable.GetString(1522776183));
            }
            this.storage.EnsureCapacity(length);
        }
    public void Reverse() {
        this.Reverse(0, this.GetCount());
    }
}

/// <summary>
/// Represents a rectangle shape.
/// </summary>
internal sealed class RectangleBoundsShape : PenRendererBase, IGraphicsRenderer{
        private RectangleF rectangle;
    /// <summary>
    /// Initializes a new instance of the <see cref="RectangleBoundsShape" /> class.
    /// </summary>
    public RectangleBoundsShape()
        {
        }

    /// <summary>
    /// Gets the rectangle .
    /// </summary>
    /// <value>
    /// The rectangle .
    /// </value>
    public RectangleF GetBounds()
        {
            return this.rectangle;
        }

    /// <summary>
    /// Sets the rectangle .
    /// </summary>
    /// <value>
    /// The rectangle.
    /// </value>
    public void SetBounds(RectangleF rectangle)
        {
            this.rectangle = rectangle;
        }

    /// <summary>
    /// Determines whether the specified <see cref="object" />, is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
    public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            // An exact type match is required, which also makes the cast below valid.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.EqualsShape((RectangleBoundsShape)obj);
        }

    /// <summary>
    /// Serves as a hash function for a particular type.
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="T:System.Object" />.
    /// </returns>
    public override int GetHashCode()
        {
            unchecked
            {
                // unchecked lets the multiplication by 397 wrap instead of throwing in checked
                // builds. The hash uses the same two parts as EqualsShape, so equal shapes hash
                // alike.
                return (base.GetHashCode() * 397) ^ this.rectangle.GetHashCode();
            }
        }

    /// <summary>
    /// Uses graphics to draw this shape.
    /// </summary>
    /// <param name="graphics">The graphics.</param>
    public void Render(Graphics graphics)
        {
            PathFigureRenderer.StrokeFigure(Aspose.Rendering.GarmenixPathFigure.CreateFromRectangle(GraphicsConversions.ToDrawing(this.rectangle)), this.GetPen(), graphics.dnzw());
        }

    /// <summary>
    /// Checks the shape bouding rectangle .
    /// </summary>
    /// <param name="g">Graphics</param>
    /// <returns>Corrected bounding rectangle.</returns>
    public override Rectangle GetBoundingBox(System.Drawing.Graphics g)
        {
            return RasterRenderer.GetBoundsInflated(g, (System.Drawing.GraphicsUnit)this.GetUnit(), this.rectangle);
        }

    /// <summary>
    /// Draws the rectangle with the given pen.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="bitmap">The bitmap.</param>
    /// <param name="graphics">The graphics to draw on.</param>
    /// <param name="pen">The pen.</param>
    protected override void DrawWithPen(RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Pen pen)
        {
            // The rectangle is rounded to whole units here, while Render passes the float
            // rectangle, so the two paths can differ by a fraction of a unit.
            graphics.DrawRectangle(pen, Rectangle.Round(this.rectangle).ToGdiRectangle());
        }

    /// <summary>
    /// Determines whether the specified shape is equal to this instance.
    /// </summary>
    /// <param name="other">The shape to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified shape is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    protected bool EqualsShape(RectangleBoundsShape other)
        {
            // Both the base state and the rectangle must match.
            return base.Equals(other) 
                && this.rectangle.Equals(other.rectangle);
        }

}

internal sealed class BSplineKernel : ResizeKernel{public BSplineKernel()
{
    // A support of 1.5 matches the point where Weight drops to zero; a smaller value would cut off
    // nonzero weights.
    this.SetSupport(1.5);
}
/// <summary>
/// This is the quadratic B-spline weight over |x|: 0.75 - x² up to 0.5, then 0.5·(x - 1.5)² up to
/// 1.5, and 0 beyond. Both pieces give 0.5 at x = 0.5. At integer offsets the weights sum to one:
/// w(0) + 2·w(1) = 0.75 + 2·0.125 = 1.
/// </summary>
public override double Weight(double x)
{
    // The kernel is symmetric, so negative offsets are mirrored.
    if (x < 0.0)
        x = -x;
    if (x < 0.5)
        return 0.75 - x * x;
    else if (x < 1.5)
        return 0.5 * Math.Pow(x - 1.5, 2.0);
    else return 0.0;
}
}

/// <summary>
/// This is the base for drawables that map a source rectangle of an image onto a destination
/// rectangle. Dispose releases the image only when the instance owns it.
/// </summary>
internal abstract class DrawableBase : RasterRenderer, IDisposable, IGraphicsRenderer {
        private ImageAttributes imageAttributes;
    private GraphicsUnit unit;
        private RectangleF sourceRect;
    private RectangleF destRect;
    private Image image;
    private bool ownsImage;

    /// <summary>
    /// Uses graphics to draw this shape.
    /// </summary>
    /// <param name="graphics">The graphics.</param>
    public abstract void Render(Graphics graphics);

    /// <summary>
    /// Gets the image attributes.
    /// </summary>
    /// <value>The image attributes.</value>
    public ImageAttributes GetImageAttributes() {
        return this.imageAttributes;
    }

    /// <summary>
    /// Sets the image attributes.
    /// </summary>
    /// <param name="value">The image attributes.</param>
    public void SetImageAttributes(ImageAttributes value) {
        this.imageAttributes = value;
    }

    /// <summary>
    /// Gets the unit.
    /// </summary>
    /// <value>The unit.</value>
    public GraphicsUnit GetUnit2() {
        return this.unit;
    }

    /// <summary>
    /// Sets the unit.
    /// </summary>
    /// <value>The unit.</value>
    public void SetUnit2(GraphicsUnit value) {
        this.unit = value;
    }

    /// <summary>
    /// Gets the source image bounds.
    /// </summary>
    /// <value>The source image bounds.</value>
    public RectangleF GetSourceRect() {
        return this.sourceRect;
    }

    /// <summary>
    /// Sets the source image bounds.
    /// </summary>
    /// <value>The source image bounds.</value>
    public void SetSourceRect(RectangleF value) {
        this.sourceRect = value;
    }

    /// <summary>
    /// Gets the destination image bounds.
    /// </summary>
    /// <value>The destination image bounds.</value>
    public RectangleF GetDestRect() {
        return this.destRect;
    }

    /// <summary>
    /// Sets the destination image bounds.
    /// </summary>
    /// <value>The destination image bounds.</value>
    public void SetDestRect(RectangleF value) {
        this.destRect = value;
    }

    /// <summary>
    /// Gets the image.
    /// </summary>
    /// <value>The image.</value>
    public Image GetImage() {
        return this.image;
    }

    /// <summary>
    /// Sets the image.
    /// </summary>
    /// <value>The image.</value>
    public void SetImage(Image value) {
        this.image = value;
    }

    /// <summary>
    /// Indicates is current <see cref="Image"/> owned by the shape
    /// </summary>
    /// <remarks>Indicates that <see cref="Image"/> is owned by the <see cref="DrawableBase"/>.
    /// So the <see cref="Dispose"/> method will release image here)
    /// </remarks>
    public bool GetOwnsImage() {
        return this.ownsImage;
    }

    /// <summary>
    /// Indicates is current <see cref="Image"/> owned by the shape
    /// </summary>
    /// <remarks>Indicates that <see cref="Image"/> is owned by the <see cref="DrawableBase"/>.
    /// So the <see cref="Dispose"/> method will release image here)
    /// </remarks>
    public void SetOwnsImage(bool value) {
        this.ownsImage = value;
    }

    public virtual void Dispose() {
        // The image is disposed only when ownership was granted through SetOwnsImage(true);
        // otherwise whoever supplied it keeps that responsibility. A null image is skipped.
        if (this.GetOwnsImage()) {
            this.GetImage()?.Dispose();
        }
    }
}

internal sealed class TabSizeProperty : CssProperty{public TabSizeProperty()
{
}
[SpecialName]
public override string GetName() {
    return StringTable.GetString(1522946794);
}
[SpecialName]
public override CssProperty2 GetBreakKind() {
    return CssProperty2.TabSize;
}
[SpecialName]
public override bool IsInherited() {
    return false;
}
public override ValueCodeBase GetDefaultValue() {
    return CssValues.CssValueSet.atzf;
}
}

internal sealed class CompressionStream5 : Stream {
        internal CompressionStream2 compressor;
        internal Stream BaseStream;
        private bool disposed;
    public CompressionStream5(Stream stream, CodecMode mode) : this(stream, mode, CompressionLevelSetting.Default, false) {
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="CompressionStream5" /> class.
    /// </summary>
    /// <param name="stream">The output stream.</param>
    /// <param name="mode">The mode.</param>
    /// <param name="level">The level.</param>
    public CompressionStream5(Stream stream, CodecMode mode, CompressionLevelSetting level) : this(stream, mode, level, false) {
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="CompressionStream5" /> class.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="mode">The mode.</param>
    /// <param name="leaveOpen">if set to <c>true</c> [leave open].</param>
    public CompressionStream5(Stream stream, CodecMode mode, bool leaveOpen) : this(stream, mode, CompressionLevelSetting.Default, leaveOpen) {
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="CompressionStream5" /> class.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="mode">The mode.</param>
    /// <param name="level">The level.</param>
    /// <param name="leaveOpen">if set to <c>true</c> [leave open].</param>
    public CompressionStream5(Stream stream, CodecMode mode, CompressionLevelSetting level, bool leaveOpen) {
            this.BaseStream = stream;
        // All reading, writing and state live in CompressionStream2, created here with the Deflate
        // format; the members below forward to it.
        this.compressor = new CompressionStream2(stream, mode, level, CompressionFormat.Deflate, leaveOpen);
    }
    /// <summary>
    /// Gets the flush strategy.
    /// </summary>
    public FlushStrategy GetStrategy() {
        return this.compressor.bpsy;
    }
    /// <summary>
    /// Sets the flush strategy.
    /// </summary>
    public void SetStrategy(FlushStrategy value) {
            if (this.disposed) {
                throw new ObjectDisposedException(StringTable.GetString(1523547315));
            }
            this.compressor.bpsy = value;
        }
    /// <summary>
    /// Gets the buffer size.
    /// </summary>
    public int GetBufferSize() {
        return this.compressor.bpte;
    }
    /// <summary>
    /// Sets the buffer size. Arbitrary buffer sizes of at least 1024 bytes are allowed.
    /// </summary>
    public void SetBufferSize(int value) {
            if (this.disposed) {
                throw new ObjectDisposedException(StringTable.GetString(1523547315));
            }
            // The size can change only while the compressor has no output buffer; once that buffer
            // exists, its size is fixed.
            if (this.compressor.outputBuffer != null) {
                throw new CompressionException(StringTable.GetString(1523547311));
            }
            // Sizes below 1024 bytes are rejected: 512 throws, while 1024 is accepted.
            if (value < 1024) {
                throw new CompressionException(string.Format(StringTable.GetString(1523551779), value, 1024));
            }
            this.compressor.bpte = value;
        }
    /// <summary>
    /// Gets the sliding window used by the codec.
    /// </summary>
    public SlidingWindow GetDictionary() {
        return this.compressor.slidingWindow;
    }
    /// <summary>
    /// Sets the sliding window used by the codec.
    /// </summary>
    public void SetDictionary(SlidingWindow value) {
            if (this.disposed) {
                throw new ObjectDisposedException(StringTable.GetString(1523547315));
            }
            this.compressor.slidingWindow = value;
        }
    /// <summary>
    /// Gets the total number of bytes read.
    /// </summary>
    public long GetBytesRead() {
        return this.compressor.codecState.dhjj;
    }
    /// <summary>
    /// Gets the total number of bytes written.
    /// </summary>
    public long GetBytesWritten() {
        return this.compressor.codecState.dhjn;
    }
    /// <summary>
    /// Releases the unmanaged resources used by the System.IO.Stream and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing) {
            try {
                if (!this.disposed) {
                    // When called from a finalizer (disposing is false), the compressor is left
                    // alone, because other managed objects may already be finalized.
                    if (disposing && this.compressor != null) {
                        this.compressor.Close();
                    }
                    // The flag is set only after Close returns, so repeated Dispose calls close
                    // the compressor once. If Close throws, the flag stays unset.
                    this.disposed = true;
                }
            }
            finally {
                // The finally block makes sure the base Stream is disposed even when Close throws.
                base.Dispose(disposing);
            }
        }
    /// <summary>
    /// Gets a value indicating whether the current stream supports reading.
    /// </summary>
    /// <value>true if the stream supports reading; otherwise, false.</value>
    public override bool CanRead {
            get {
                // After disposal, the capability getters throw rather than returning false.
                if (this.disposed) {
                    throw new ObjectDisposedException(StringTable.GetString(1523547315));
                }
                return this.compressor.baseStream.CanRead;
            }
        }
    /// <summary>
    /// Gets a value indicating whether the current stream supports seeking.
    /// This property always returns <c>false</c>. It's impossible to seek a DEFLATE, GZIP or ZLIB stream which is being already processed.
    /// </summary>
    /// <value><c>false</c></value>
    public override bool CanSeek {
            get { return false; }
        }
    /// <summary>
    /// Gets a value indicating whether the current stream supports writing.
    /// </summary>
    /// <value>true if the stream supports writing; otherwise, false.</value>
    public override bool CanWrite {
            get {
                if (this.disposed) {
                    throw new ObjectDisposedException(StringTable.GetString(1523547315));
                }
                return this.compressor.baseStream.CanWrite;
            }
        }
    /// <summary>
    /// Clears all buffers for this stream and causes any buffered data to be written to the underlying device.
    /// </summary>
    public override void Flush() {
            if (this.disposed) {
                throw new ObjectDisposedException(StringTable.GetString(1523547315));
            }
            this.compressor.Flush();
        }
    /// <summary>
    /// This property is not supported and throws NotSupportedException if used.
    /// </summary>
    /// <value><c>Not supported</c></value>
    /// <exception cref="NotSupportedException" />
    public override long Length {
            get { throw new NotSupportedException(); }
        }
    /// <summary>
    /// Gets the number of bytes processed so far. Setting is not supported.
    /// </summary>
    /// <exception cref="NotSupportedException" />
    public override long Position {
            get {
                // Position reports the byte count of the active direction: bytes written for a
                // writer, bytes read for a reader, and 0 in any other state.
                if (this.compressor.currentState == CompressionStream2.StreamState.Writer) {
                    return this.compressor.codecState.dhjn;
                }
                if (this.compressor.currentState == CompressionStream2.StreamState.Reader) {
                    return this.compressor.codecState.dhjj;
                }
                return 0;
            }
            set { throw new NotSupportedException(); }
        }
    /// <summary>
    /// Reads a number of decompressed bytes into the specified byte array.
    /// </summary>
    /// <param name="buffer">The array to store decompressed bytes.</param>
    /// <param name="offset">The location in the array to begin reading.</param>
    /// <param name="count">The number of bytes to be read.</param>
    /// <returns>Returns the number of bytes read from the stream.</returns>
    public override int Read(byte[] buffer, int offset, int count) {
            if (this.disposed) {
                throw new ObjectDisposedException(StringTable.GetString(1523547315));
            }
            return this.compressor.Read(buffer, offset, count);
        }
    /// <summary>
    /// This method is not supported and throws NotSupportedException if used.
    /// </summary>
    /// <exception cref="NotSupportedException" />
    public override long Seek(long offset, SeekOrigin origin) {
            throw new NotSupportedException();
        }
    /// <summary>
    /// This method is not supported and throws NotSupportedException if used.
    /// </summary>
    /// <exception cref="NotSupportedException" />
    public override void SetLength(long value) {
            throw new NotSupportedException();
        }
    /// <summary>
    /// Writes compressed bytes to the underlying stream from the specified byte array.
    /// </summary>
    /// <param name="buffer">The incoming bytes.</param>
    /// <param name="offset">The offset in bytes which designates the block of data to compress.</param>
    /// <param name="count">The number of bytes from the offset to compress.</param>
    public override void Write(byte[] buffer, int offset, int count) {
            if (this.disposed) {
                throw new ObjectDisposedException(StringTable.GetString(1523547315));
            }
            this.compressor.Write(buffer, offset, count);
        }
    /// <summary>
    /// Compresses <paramref name="stringContent"/> using Deflate.
    /// </summary>
    /// <param name="stringContent">String to compress.</param>
    public static byte[] CompressString(string stringContent) {
            var output = new MemoryStream();
            try {
                // Strings and byte arrays are compressed at the best-compression level.
                // Decompression uses the two-argument constructor.
                Stream compressor = new CompressionStream5(output, CodecMode.Compress, CompressionLevelSetting.BestCompression);
                CompressionStream2.WriteTextAndClose(stringContent, compressor);
                // Closing the compressor inside the helper pushes all compressed data into output
                // before ToArray is called. MemoryStream.ToArray still works on a closed stream,
                // which matters because leaveOpen is false here.
                return output.ToArray();
            }
            finally {
                output.Dispose();
            }
        }
    /// <summary>
    /// Compresses <paramref name="byteContent"/> using Deflate.
    /// </summary>
    /// <param name="byteContent">Bytes array to compress.</param>
    public static byte[] CompressBytes(byte[] byteContent) {
            var output = new MemoryStream();
            try {
                Stream compressor = new CompressionStream5(output, CodecMode.Compress, CompressionLevelSetting.BestCompression);
                CompressionStream2.WriteBytesAndClose(byteContent, compressor);
                // Closing the compressor inside the helper pushes all compressed data into output
                // before ToArray is called. MemoryStream.ToArray still works on a closed stream.
                return output.ToArray();
            }
            finally {
                output.Dispose();
            }
        }
    /// <summary>
    /// Uncompresses <paramref name="byteContent"/> that contains deflated data.
    /// </summary>
    /// <param name="byteContent">Byte array.</param>
    public static string DecompressToString(byte[] byteContent) {
            var input = new MemoryStream(byteContent);
            try {
                Stream decompressor = new CompressionStream5(input, CodecMode.Decompress);
                return CompressionStream2.ReadTextAndClose(byteContent, decompressor);
            }
            finally {
                input.Dispose();
            }
        }
    /// <summary>
    /// Uncompresses <paramref name="byteContent"/> that contains deflated data.
    /// </summary>
    /// <param name="byteContent">Byte array.</param>
    public static byte[] DecompressBytes(byte[] byteContent) {
            var input = new MemoryStream(byteContent);
            try {
                Stream decompressor = new CompressionStream5(input, CodecMode.Decompress);
                return CompressionStream2.ReadBytesAndClose(byteContent, decompressor);
            }
            finally {
                input.Dispose();
            }
        }
}

/// <summary>
/// This is a two-way map between string keys and integer ids; one key may carry several ids, and
/// one id may carry several keys.
/// </summary>
internal abstract class KeyIndexMap {
        private Dictionary<string, int[]> idsByName;
        private Dictionary<int, List<string>> namesById;
    public KeyIndexMap() {
        this.idsByName = new System.Collections.Generic.Dictionary<string, int[]>();
        // Reverse dictionary - maps each id to its keys.
        this.namesById = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<string>>();
    }
    /// <summary>
    /// Lookup tag key ID from tag key.
    /// </summary>
    /// <param name="tagKey">Tag key value.</param>
    /// <returns>Tag key ID.</returns>
    public virtual int GetFirstId(string tagKey) {
        // A missing key gives id 0, the same result as a key registered with 0 first. A key
        // registered with an empty array makes the [0] index throw. A null key throws
        // ArgumentNullException from the dictionary.
        return this.idsByName.ContainsKey(tagKey) ? this.idsByName[tagKey][0] : 0;
    }
    /// <summary>
    /// Lookup tag key ID from tag key.
    /// </summary>
    /// <param name="tagKey">Tag key value.</param>
    /// <returns>Tag key ID.</returns>
    public virtual int[] GetIds(string tagKey) {
        // A missing key gives a one-element array holding 0, matching GetFirstId.
        return this.idsByName.ContainsKey(tagKey) ? this.idsByName[tagKey] : new int[1];
    }
    /// <summary>
    /// Lookup tag key from tag value.
    /// </summary>
    /// <param name="tagId">Tag value.</param>
    /// <returns>Tag key.</returns>
    public virtual string GetFirstName(int tagId) {
        return this.namesById.ContainsKey(tagId) ? this.namesById[tagId][0] : StringTable.GetString(1523046821);
    }
    /// <summary>
    /// Lookup tag key from tag value.
    /// </summary>
    /// <param name="tagId">Tag value.</param>
    /// <returns>Tag key.</returns>
    public virtual string[] GetNames(int tagId) {
        // ToArray returns a copy, so callers cannot change the stored list.
        return this.namesById.ContainsKey(tagId) ? this.namesById[tagId].ToArray() : new string[] { StringTable.GetString(1523046821) };
    }
    /// <summary>
    /// Set position in the key and tag id into searchable dictionary.
    /// !!! This method is internal !!!
    /// </summary>
    /// <param name="keyId">Tag key id.</param>
    /// <param name="value">Tag value.</param>
    internal void Register(string keyId, int[] value) {
        // Set value to tag key and tag id accessing dictionary.
        this.idsByName[keyId] = value;
        // Fill dictionary key by tag ids. Used for faster tag removing/querying process.
        foreach (var i in value)
        {
            if (!this.namesById.ContainsKey(i))
            {
                this.namesById.Add(i, new List<string>());
            }

            // Keys are appended, so each id's list keeps registration order and GetFirstName
            // returns the earliest key registered for that id.
            this.namesById[i].Add(keyId);
        }
    }
    internal int[] GetAllIds() {
        // Only ids that appear in some registered array are returned, in dictionary enumeration
        // order rather than sorted.
        var ids = new int[this.namesById.Keys.Count];
        var i = 0;
        foreach (var key in this.namesById.Keys)
        {
            ids[i++] = key;
        }
        return ids;
    }
}

internal sealed class ShadowElement : BlendElement{
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="ShadowElement" /> class.
        /// </summary>
        public ShadowElement() {
        }
        [SpecialName]
        protected override string TypeName() {
             return StringTable.GetString(1522548768);
        }
        /// <summary>
        /// IsSupported and CreateField both use GarmenixRadioButton, so the created field is always one
        /// this element accepts.
        /// </summary>
        public override bool IsSupported(Aspose.Rendering.GarmenixNode node) {
            return node is Aspose.Rendering.GarmenixRadioButton;
        }
        protected override Aspose.Rendering.GarmenixFormField CreateField() {
            return new Aspose.Rendering.GarmenixRadioButton();
        }
}

/// <summary>
/// Provides actions associated with <see cref="WmfImage"/>
/// </summary>
internal sealed class MetafileExporter : PageEventBase{public MetafileExporter()
{
}
[SpecialName]
protected override string GetFormatName() {
    return StringTable.GetString(1522905786);
}
[SpecialName]
protected override MetaImage LoadMetaImage() {
    return new WmfImage();
}
protected override bool CanExport(Image image, ImageOptionsBase options) {
    if (image is VectorImage && ((VectorImage)image).dpjd())
        return false;
    return image is WmfImage
           || image is MetaImage;
}
protected override void ExportImage(Image image, Stream output, ImageOptionsBase options, Rectangle bounds) {
    var stream = output;
    var compress = false;
    // options must implement ICompressible; any other options type throws InvalidCastException at
    // this cast.
    if (((ICompressible)options).Compress)
        compress = true;
    // WmfImage is tested before the wider MetaImage case, so a WMF image takes the direct write
    // path. Only other metafiles are re-rendered through a WMF recorder.
    if (image is WmfImage)
    {
        ((WmfImage)image).dmok(stream, compress);
    }
    else if (image is MetaImage)
    {
        var emfImage = (MetaImage)image;
        var px = 96;
        var gDiEmf = new SelneNo.FileFormats.Wmf.Graphics.WmfRecorderGraphics2D(
                image.Bounds, px) {VentureLicense = image.doce()};
        new MetafileCanvasRenderer(emfImage.dmda(options.VectorRasterizationOptions), gDiEmf, image.docb(), emfImage.doce())
            .Render(null);

        // The recorded image is disposed right after it has been written to the stream.
        using (var metaImage = gDiEmf.EndRecording())
        {
            metaImage.dmok(stream, compress);
        }
    }
}
protected override void ExportPage(RenderHost.ExportContext context, Aspose.Rendering.GarmenixPage page, Stream output, ImageOptionsBase options, Rectangle bounds) {
        var compress = false;
        // options must implement ICompressible; any other options type throws InvalidCastException
        // at this cast.
        if (((ICompressible)options).Compress)
            compress = true;
        this.RaisePageEvent(page, new WmfWriter(null, new StreamContainer(output), compress));
    }
}

/// <summary>
/// Creates the data blocks and records.
/// </summary>
[LabelAttribute]
internal sealed class BlockFactory
{
    /// <summary>
    /// Computes a 32-bit value from the first bytes of the encoded string.
    /// </summary>
    /// <param name="value">The input string.</param>
    public static int ComputeStringHash(string value)
    {
        // Only the first four encoded bytes count, read big-endian: bytes 41 42 43 44 give
        // 0x41424344, and anything after the fourth byte is ignored.
        return BigEndianConverter.ReadBigEndianInt32(EncodingHelper.GetEncodingByName(StringTable.GetString(1522907358)).GetBytes(value), 0);
    }

    /// <summary>Creates a new text record.</summary>
    public static TextDataRecord CreateTextNode(string text)
    {
        var record = new TextDataRecord();
        record.SetText(text);
        return record;
    }

    /// <summary>Creates a new signature block.</summary>
    public static SignatureBlock CreateReferenceNode(ChannelId channel)
    {
        return new SignatureBlock(channel);
    }

    /// <summary>Creates a new 32-bit payload.</summary>
    public static Int32Payload CreateIntNode(int value)
    {
        return new Int32Payload(value);
    }

    /// <summary>Creates a new flagged record.</summary>
    public static FlaggedRecord CreateBoolNode(bool value)
    {
        return new FlaggedRecord(value);
    }

    /// <summary>Creates a new flag layer info.</summary>
    public static PsdFlagLayerInfo CreateFlagNode(bool value)
    {
        return new PsdFlagLayerInfo(value);
    }

    /// <summary>Creates a new flag record.</summary>
    public static FlagRecord CreateOptionNode(bool value)
    {
        return new FlagRecord(value);
    }

    /// <summary>Creates new pixel lock settings.</summary>
    public static PixelLockSettings CreateFlagsNode(bool first, bool second, bool third)
    {
        return new PixelLockSettings(first, second, third);
    }

    /// <summary>Creates a new element code.</summary>
    public static ElementCode CreateEnumNode(Color2 value)
    {
        return new ElementCode(value);
    }

    /// <summary>Creates a new empty block collection.</summary>
    public static BlockCollection CreateEmptyNode()
    {
        return new BlockCollection();
    }

    /// <summary>Creates the list of default elements.</summary>
    public static List<ImageHeaderBase> CreateDefaultElements(int value)
    {
        // The list always holds these eight elements in this order. Only the first depends on
        // value; the rest are fixed defaults.
        return new List<ImageHeaderBase>() { CreateIntNode(value), CreateBoolNode(true), CreateFlagNode(false), CreateOptionNode(false), CreateFlagsNode(false, false, false), CreateEnumNode(default(Color2)), CreateEmptyNode(), CreatePointNode(0, 0) };
    }

    /// <summary>Creates new point data.</summary>
    public static CdrPointData CreatePointNode(double x, double y)
    {
        return new CdrPointData(x, y);
    }
}

/// <summary>
/// Provides a default page entity.
/// </summary>
[LabelAttribute]
internal sealed class DefaultProvider2 : IPageProvider {
    public DefaultProvider2()
    {
    }

    /// <inheritdoc />
    public CadEntity5 GetPage() { return new CadMeshEntity();} 
}

/// <summary>
/// Holds three arrays of 16-bit values.
/// </summary>
internal sealed class QuantizerSet
{
    private short[] primary;

    private short[] secondary;

    private short[] tertiary;
    public QuantizerSet()
    {
// Each array starts as two zeros. The setters store the given array reference, so the caller and
// this object share it.
this.SetPrimary(new short[2]);
this.SetSecondary(new short[2]);
this.SetTertiary(new short[2]);
    }
    public short[] GetPrimary()
    {
return this.primary;
}
public void SetPrimary(short[] value)
{
this.primary = value;
}
public short[] GetSecondary()
{
return this.secondary;
}
public void SetSecondary(short[] value)
{
this.secondary = value;
}
public short[] GetTertiary()
{
return this.tertiary;
}
public void SetTertiary(short[] value)
{
this.tertiary = value;
}
}
