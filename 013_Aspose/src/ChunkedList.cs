using System;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// An 'IList&lt;&gt;' implementation backed by an internal chunked buffer.
/// </summary>
/// <typeparam name="T">Type of final data.</typeparam>
/// <remarks>
/// <para>
/// You may specify an optional 'BlockMode' object in the constructor; if not given, the
/// default settings from 'BlockMode' will be used.
/// </para>
/// <para>
/// Unless a default value is given, the buffer is created with the 'default' representation
/// of the element type. In other words, for 'int', it is '0', for Strings it is 'null', etc.
/// </para>
/// </remarks>
sealed partial class ChunkedList<T> : SequenceBase<T>, IArrayCopier, ICloneable, IList<T>, IList, IDisposable
{
	/// <summary>
	/// Chunked storage that holds every element. All reads, writes, copies and resizes go through
	/// it, and Dispose releases it.
	/// </summary>
	readonly ChunkedBuffer<T>								store;
	/// <summary>
	/// Kept so that GetRange and Clone build new lists with the same block settings. It is never
	/// null after construction.
	/// </summary>
	readonly BlockMode										settings;
	/// <summary>
	/// Handed out through SyncRoot so callers have a separate object to lock on when they
	/// coordinate access themselves.
	/// </summary>
	readonly			object syncRoot = new object();

	/// <summary>
	/// Instantiate an array of the given (element) length.
	/// </summary>
	/// <param name="length"></param>
	public ChunkedList(long length)
		: this(length, DefaultValues.DefaultOf<T>(), BlockMode.d()) {
	}

	/// <summary>
	/// Instantiate an array of the given (element) length.
	/// </summary>
	/// <param name="length"></param>
	public ChunkedList(long length, T defaultValue)
		: this(length, defaultValue, BlockMode.d()) {
	}

	/// <summary>
	/// Instantiate an array of the given (element) length.
	/// </summary>
	/// <param name="length"></param>
	public ChunkedList(long length, BlockMode settings)
		: this(length, DefaultValues.DefaultOf<T>(), settings) {
	}

	/// <summary>
	/// Instantiate an array of the given (element) length.
	/// </summary>
	/// <param name="length"></param>
	public ChunkedList(long length, T defaultValue, BlockMode settings) {
		// A null settings argument falls back to the default BlockMode.
		this.settings = settings != null ? settings : BlockMode.d();
		// Every element starts as defaultValue. The constructors without that argument pass the
		// type's default, e.g. 0 for int and null for reference types.
		store  = new ChunkedBuffer<T>(length, this.settings, defaultValue);
	}

	#region IList<T> Members

	/// <summary>
	/// Looks for the specified object.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The search begins at the first element and end at the last element.
	/// </para>
	/// <para>
	/// Value equality shall be used to compare objects.
	/// </para>
	/// </remarks>
	/// <param name="item">The object to locate.</param>
	/// <returns>
	/// true if <paramref name="item"/> is found; false otherwise.
	/// </returns>
	public bool Contains(T item) {
		// Comparison goes through object.Equals, so a null item matches a null element and value
		// types are compared by value.
		foreach (T val in this) {
			if (object.Equals(item, val)){
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Determines whether the store contains any elements whose value(s) resemble that
	/// as defined by the matching predicate.
	/// </summary>
	/// <remarks>
	/// The search is executed from the first to the last element.
	/// </remarks>
	/// <param name="match">The predicate.</param>
	/// <returns>
	/// true if an element matching the predicate was found; false otherwise.
	/// </returns>
	public bool Exists(Predicate<T> match) {
		// The predicate is checked before iterating, so an empty list with a null predicate still
		// throws.
		if (match == null) {
			throw new ArgumentNullException(StringTable.d(2013429683), StringTable.d(2013429670));
		}

		foreach (T val in this) {
			if (match(val)){
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Determines if all elements in the store adhere to the matching predicate.
	/// </summary>
	/// <param name="match">The predicate.</param>
	/// <returns>
	/// true if all elements match the predicate; false if at least one element fails
	/// to match the predicate.
	/// </returns>
	public bool TrueForAll(Predicate<T> match) {
		if (match == null) {
			throw new ArgumentNullException(StringTable.d(2013429651), StringTable.d(2013429670));
		}

		foreach (T val in this) {
			if (!match(val)){
				return false;
			}
		}

		// An empty list also reaches this line, so it satisfies any predicate.
		return true;
	}

	/// <summary>
	/// Returns the first object that matches the given predicate.
	/// </summary>
	/// <remarks>
	/// The search is executed from the first to the last element.
	/// </remarks>
	/// <param name="match">The predicate.</param>
	/// <returns>
	/// If an object was found that met the criteria of the predicate, that object is
	/// returned; otherwise, the default value of the element type is returned.
	/// </returns>
	public T Find(Predicate<T> match) {
		if (match == null) {
			throw new ArgumentNullException(StringTable.d(2013429638), StringTable.d(2013429670));
		}

		foreach (T val in this) {
			if (match(val)){
				return val;
			}
		}

		// A miss looks the same as a match on an element equal to the default value. Use FindIndex
		// when the two must be told apart.
		return DefaultValues.DefaultOf<T>();
	}

	/// <summary>
	/// Returns an array of all objects that match the given predicate.
	/// </summary>
	/// <param name="match">The predicate.</param>
	/// <returns>
	/// The array of matching objects; if no object matches the criteria of the predicate,
	/// an empty array is returned.
	/// </returns>
	public T[] FindAll(Predicate<T> match) {
		if (match == null) {
			throw new ArgumentNullException(StringTable.d(2013429360), StringTable.d(2013429670));
		}

		List<T> matches = new List<T>();

		foreach (T val in this) {
			if (match(val)){
				matches.Add(val);
			}
		}

		// A new array is built on every call. It is empty when nothing matches and never null.
		return matches.ToArray();
	}

	/// <summary>
	/// Searches for an element that matches the given predicate.
	/// </summary>
	/// <remarks>
	/// The search operation starts from the first element and stops at the last element.
	/// </remarks>
	/// <param name="match">Predicate.</param>
	/// <returns>
	/// The index_ of the first matching element; or -1 if no element was found.
	/// </returns>
	public long FindIndex(Predicate<T> match) {
		// On an empty list the start index 0 fails the range check, so this throws
		// ArgumentOutOfRangeException instead of returning -1.
		return FindIndexInRange(0L, GetLength(), match);
	}

	/// <summary>
	/// Searches for an element that matches the given predicate.
	/// </summary>
	/// <remarks>
	/// The search operation starts from 'index_' and stops at the last element.
	/// </remarks>
	/// <param name="index_">Position to start the search from.</param>
	/// <param name="match">Predicate.</param>
	/// <returns>
	/// The index_ of the first matching element; or -1 if no element was found.
	/// </returns>
	public long FindIndex(long index_, Predicate<T> match) {
		// Count covers the rest of the list, e.g. length 10 and index_ 4 search 6 elements (4 to
		// 9).
		return FindIndexInRange(index_, GetLength() - index_, match);
	}

	/// <summary>
	/// Searches for an element that matches the given predicate.
	/// </summary>
	/// <param name="index_">Position to start the search from.</param>
	/// <param name="count">Number of elements to search through.</param>
	/// <param name="match">Predicate.</param>
	/// <returns>
	/// The index_ of the first matching element; or -1 if no element was found.
	/// </returns>
	public long FindIndexInRange(long index_, long count, Predicate<T> match) {
		// The start must lie inside the list even when count is 0, so index_ equal to the length
		// throws rather than returning -1.
		if ((index_ < 0L) || (index_ >= GetLength())) {
			throw new ArgumentOutOfRangeException(StringTable.d(2013429351), StringTable.d(2013429354));
		}

		if (count < 0L) {
			throw new ArgumentOutOfRangeException(StringTable.d(2013429288), StringTable.d(2013462133));
		}

		// The range may end exactly at the length, e.g. index_ 8 and count 2 on length 10 cover
		// elements 8 and 9.
		if ((index_ + count) > GetLength()) {
			throw new ArgumentOutOfRangeException(StringTable.d(2013429279), StringTable.d(2013429250));
		}

		if (match == null) {
			throw new ArgumentNullException(StringTable.d(2013429454), StringTable.d(2013429670));
		}

		// All checks above run first, so a zero count still needs a valid index_ and a non-null
		// predicate.
		if (count == 0L) {
			return -1L;
		}

		CursorBase<T>   e = new ForwardCursor<T>(store, index_, true);

		// MoveNext runs before count is decremented, so at most count elements are tested even if
		// the cursor could go further.
		while (e.MoveNext() && (count-- > 0L)) {
			if (match(e.Current)) {
				return e.d();
			}
		}

		return -1L;
	}

	/// <summary>
	/// Searches backwards for an element that matches the given predicate.
	/// </summary>
	/// <remarks>
	/// The search is executed from the last to the first element.
	/// </remarks>
	/// <param name="match">The predicate.</param>
	/// <returns>
	/// The index_ of the last matching element; or -1 if no element was found.
	/// </returns>
	public long FindLastIndex(Predicate<T> match) {
		return FindLastIndexInRange(0L, GetLength(), match);
	}

	/// <summary>
	/// Searches backwards for an element that matches the given predicate.
	/// </summary>
	/// <remarks>
	/// The search operation starts at the last element and stops at 'index_'.
	/// </remarks>
	/// <param name="index_">Position where the search stops.</param>
	/// <param name="match">Predicate.</param>
	/// <returns>
	/// The index_ of the last matching element; or -1 if no element was found.
	/// </returns>
	public long FindLastIndex(long index_, Predicate<T> match) {
		// index_ is the lower bound here. The range runs from index_ to the last element and is
		// searched from its end.
		return FindLastIndexInRange(index_, GetLength() - index_, match);
	}

	/// <summary>
	/// Searches backwards for an element that matches the given predicate.
	/// </summary>
	/// <remarks>
	/// Searches starts backwards at 'index_ + count' and stops at 'index_'.
	/// </remarks>
	/// <param name="index_">Stop position/start position of search direction.</param>
	/// <param name="count">Region of search.</param>
	/// <param name="match">Predicate.</param>
	/// <returns>
	/// The index_ of the last matching element; or -1 if no element was found.
	/// </returns>
	public long FindLastIndexInRange(long index_, long count, Predicate<T> match) {
		if ((index_ < 0L) || (index_ >= GetLength())) {
			throw new ArgumentOutOfRangeException(StringTable.d(2013429429), StringTable.d(2013429354));
		}

		if (count < 0L) {
			throw new ArgumentOutOfRangeException(StringTable.d(2013429432), StringTable.d(2013462133));
		}

		if ((index_ + count) > GetLength()) {
			throw new ArgumentOutOfRangeException(StringTable.d(2013429423), StringTable.d(2013429250));
		}

		if (match == null) {
			throw new ArgumentNullException(StringTable.d(2013429394), StringTable.d(2013429670));
		}

		if (count == 0L) {
			return -1L;
		}

		// index_ + count is the exclusive end of the range and is at most the length, as checked
		// above. For example, index_ 2 and count 3 give 5 and cover elements 2 to 4.
		CursorBase<T>  e = new BackwardCursor<T>(store, index_ + count, true);

		while (e.MoveNext() && (count-- > 0L)) {
			if (match(e.Current)) {
				return e.d();
			}
		}

		return -1L;
	}

	/// <summary>
	/// Returns the index_ of the first occurrence of the given object.
	/// </summary>
	/// <param name="item">The object to locate.</param>
	/// <returns>
	/// The index_ of the first occurrence of <paramref name="item"/> in the entire store,
	/// if found; otherwise, -1.
	/// </returns>
	public int IndexOf(T item) {
		// The long result is narrowed to int for IList<T>.IndexOf, and -1 stays -1.
		return GetLength() == 0 ? -1 : (int) IndexOfInRange(item, 0L, GetLength());
	}

	/// <summary>
	/// Returns the index_ of the first matching object, starting at a given position.
	/// </summary>
	/// <remarks>
	/// The search begins at <paramref name="index_"/> and end at the last element.
	/// </remarks>
	/// <param name="item">The object to locate.</param>
	/// <param name="index_">Position to start the search from.</param>
	/// <returns>
	/// The zero-based index_ of the first occurrence of <paramref name="item"/> within the
	/// range of elements that starts at <paramref name="index_"/>, if found;
	/// otherwise, -1.
	/// </returns>
	public long IndexOf2(T item, long index_) {
		// Returns the position as a long, searching from index_ to the end.
		return IndexOfInRange(item, index_, GetLength() - index_);
	}

	/// <summary>
	/// Returns the index_ of the first matching object, within a given range.
	/// </summary>
	/// <remarks>
	/// The search begins at <paramref name="index_"/> and there are <paramref name="count"/>
	/// elements in the search region.
	/// </remarks>
	/// <param name="item">The object to locate.</param>
	/// <param name="index_">Position to start the search from.</param>
	/// <param name="count">Number of elements to search through.</param>
	/// <returns>
	/// The zero-based index_ of the first occurrence of <paramref name="item"/> within the
	/// range of elements that starts at <paramref name="index_"/> and contains
	/// <paramref name="count"/> consecutive elements, if found; otherwise, -1.
	/// </returns>
	public long IndexOfInRange(T item, long index_, long count) {
		// Same bounds rules as FindIndexInRange, but with no predicate to check.
		if ((index_ < 0L) || (index_ >= GetLength())) {
			throw new ArgumentOutOfRangeException(StringTable.d(2013429401), StringTable.d(2013429354));
		}

		if (count < 0L) {
			throw new ArgumentOutOfRangeException(StringTable.d(2013429388), StringTable.d(2013462133));
		}

		if ((index_ + count) > GetLength()) {
			throw new ArgumentOutOfRangeException(StringTable.d(2013429107), StringTable.d(2013429250));
		}

		if (count == 0L) {
			return -1L;
		}

		CursorBase<T>   e = new ForwardCursor<T>(store, index_, true);

		while (e.MoveNext() && (count-- > 0L)) {
			// object.Equals is used here too, so null matches null.
			if (object.Equals(e.Current, item)) {
				return e.d();
			}
		}

		return -1L;
	}

	/// <summary>
	/// Returns the index_ of the last occurrence of the given object, searching from the
	/// last (element) index_ down to 0 (the first index_).
	/// </summary>
	/// <param name="item">The object to locate.</param>
	/// <returns>
	/// The index_ of the last occurrence of <paramref name="item"/> in the entire store,
	/// if found; otherwise, -1.
	/// </returns>
	public long LastIndexOf(T item) {
		// As with FindIndex, an empty list fails the range check in LastIndexOfInRange and throws.
		return LastIndexOfInRange(item, 0L, GetLength());
	}

	/// <summary>
	/// Returns the index_ of the last matching object, down to a given position.
	/// </summary>
	/// <remarks>
	/// The search begins at the last element and ends at '<paramref name="index_"/>'.
	/// </remarks>
	/// <param name="item">The object to locate.</param>
	/// <param name="index_">Position where the search stops.</param>
	/// <returns>
	/// The zero-based index_ of the last occurrence of <paramref name="item"/> within the
	/// range of elements that starts at <paramref name="index_"/>, if found;
	/// otherwise, -1.
	/// </returns>
	public long LastIndexOf(T item, long index_) {
		return LastIndexOfInRange(item, index_, GetLength() - index_);
	}

	/// <summary>
	/// Returns the index_ of the last matching object, within a given range.
	/// </summary>
	/// <remarks>
	/// The search begins at 'index_ + count' and goes backwards to '<paramref
	/// name="index_"/>'.
	/// </remarks>
	/// <param name="item">The object to locate.</param>
	/// <param name="index_">Position where the search stops.</param>
	/// <param name="count">Number of elements to search through.</param>
	/// <returns>
	/// The zero-based index_ of the last occurrence of <paramref name="item"/> within the
	/// range of elements that starts at <paramref name="index_"/> and contains
	/// <paramref name="count"/> consecutive elements, if found; otherwise, -1.
	/// </returns>
	public long LastIndexOfInRange(T item, long index_, long count) {
		if ((index_ < 0L) || (index_ >= GetLength())) {
			throw new ArgumentOutOfRangeException(StringTable.d(2013429094), StringTable.d(2013429354));
		}

		if (count < 0L) {
			throw new ArgumentOutOfRangeException(StringTable.d(2013429101), StringTable.d(2013462133));
		}

		if ((index_ + count) > GetLength()) {
			throw new ArgumentOutOfRangeException(StringTable.d(2013429072), StringTable.d(2013429250));
		}

		if (count == 0L) {
			return -1L;
		}

		CursorBase<T>   e = new BackwardCursor<T>(store, index_+count, true);

		while (e.MoveNext() && (count-- > 0L)) {
			if (object.Equals(e.Current, item)) {
				return e.d();
			}
		}

		return -1L;
	}

	/// <summary>
	/// Copies the entire object data from this instance to another list.
	/// </summary>
	/// <param name="destination">Data buffer.</param>
	public void CopyTo3(IList<T> destination) {
		this.CopyRangeTo(0L, destination, 0L, GetLength());
	}

	/// <summary>
	/// Copies the first elements of this instance to the start of another list.
	/// </summary>
	/// <param name="destination">Data buffer.</param>
	/// <param name="count">Number of elements to copy.</param>
	public void CopyTo2(IList<T> destination, int count) {
		this.CopyRangeTo(0L, destination, 0L, count);
	}

	/// <summary>
	/// Copies the first elements of this instance to another list.
	/// </summary>
	/// <param name="destination">Data buffer.</param>
	/// <param name="destOffset">Offset in <paramref name="destination"/> to start the
	/// operation from.</param>
	/// <param name="count">Number of elements to copy.</param>
	public void CopyTo4(IList<T> destination, int destOffset, int count) {
		this.CopyRangeTo(0L, destination, destOffset, count);
	}

	/// <summary>
	/// Copies from this instance's data to the given destination buffer.
	/// </summary>
	/// <param name="index_">Position in this instance to start the copy operation from.</param>
	/// <param name="destination">Destination.</param>
	/// <param name="destOffset">Offset in <paramref name="destination"/> to start the
	/// operation from.</param>
	/// <param name="count">Number of elements to copy.</param>
	public void CopyRangeTo(long index_, IList<T> destination, long destOffset, long count) {
		// Every argument is validated before anything is written, so a rejected call leaves the
		// destination unchanged.
		if (destination == null) {
			throw new ArgumentNullException(StringTable.d(2013429063), StringTable.d(2013429066));
		}

		if (index_ < 0L) {
			throw new ArgumentOutOfRangeException(StringTable.d(2013429035), StringTable.d(2013429022));
		}

		if (destOffset < 0L) {
			throw new ArgumentOutOfRangeException(StringTable.d(2013429214), StringTable.d(2013429189));
		}

		if (count < 0L) {
			throw new ArgumentOutOfRangeException(StringTable.d(2013429128), StringTable.d(2013426944));
		}

		// The source range must fit in this list. The destination bound is checked separately for
		// each kind of destination below.
		if ((index_ + count) > GetLongLength()) {
			throw new ArgumentException(StringTable.d(2013446594), StringTable.d(2013428863));
		}

		// Another ChunkedList is copied chunk to chunk and a plain T[] in bulk. Any other IList
		// falls back to writing one element at a time.
		ChunkedList<T>   dest = destination as ChunkedList<T>;

		if (dest != null) {
			if ((destOffset + count) > dest.GetLongLength()) {
				throw new ArgumentException(StringTable.d(2013446594),
					StringTable.d(2013428764));
			}

			// The argument order is source store first, then destination store.
			ChunkedBuffer<T>.CopyRange(store, index_, dest.store, destOffset, count);

			return;
		}

		T[]   array = destination as T[];

		if (array != null) {
			if ((destOffset + count) > array.Length) {
				throw new ArgumentException(StringTable.d(2013446594),
					StringTable.d(2013428764));
			}

			// Here WriteRange receives the destination array, while CopyRangeFrom passes its
			// source array to ReadRange. Keep this pairing when editing either method.
			store.WriteRange(index_, array, destOffset, count);

			return;
		}

		// A general IList is bounded by its Count.
		if ((destOffset + count) > destination.Count) {
			throw new ArgumentException(StringTable.d(2013446594),
				StringTable.d(2013428764));
		}

		// The IList indexer takes int, so destOffset is narrowed for the fallback loop.
		int i = (int) destOffset;

		while (count-- > 0L) {
			destination[i++] = GetAt(index_++);
		}
	}

	/// <summary>
	/// Overwrite the current contents with data from another buffer.
	/// </summary>
	/// <remarks>
	/// '<paramref name="index_"/>' to '<paramref name="index_"/> + <paramref name="count"/>'
	/// is overwritten with data from <paramref name="source"/>, starting at '<paramref
	/// name="sourceOffset"/>'. The destination range does not have to reside within the
	/// source range; for instance, a 100-element buffer may be copied into a 50-element
	/// instance with proper indiced and counts.
	/// </remarks>
	/// <param name="index_">Destination.</param>
	/// <param name="source">Source.</param>
	/// <param name="sourceOffset">Offset in <paramref name="source"/> to start copying
	/// from.</param>
	/// <param name="count">Number of elements to copy.</param>
	public void CopyRangeFrom(long index_, IList<T> source, long sourceOffset, long count) {
		if (source == null) {
			throw new ArgumentNullException(StringTable.d(2013428896), StringTable.d(2013428887));
		}

		if (index_ < 0L) {
			throw new ArgumentOutOfRangeException(StringTable.d(2013428875), StringTable.d(2013429022));
		}

		if (sourceOffset < 0L) {
			throw new ArgumentOutOfRangeException(StringTable.d(2013428606), StringTable.d(2013428581));
		}

		if (count < 0L) {
			throw new ArgumentOutOfRangeException(StringTable.d(2013428514), StringTable.d(2013426944));
		}

		// The written range must fit in this list: index_ plus count may equal the length but not
		// exceed it.
		if ((index_+count) > GetLongLength()) {
			throw new ArgumentException(StringTable.d(2013446594), StringTable.d(2013428863));
		}

		ChunkedList<T>   s = source as ChunkedList<T>;

		if (s != null) {
			if ((sourceOffset + count) > s.GetLongLength()) {
				throw new ArgumentException(StringTable.d(2013446594),
					StringTable.d(2013428521));
			}

			// CopyRange takes the source store first, so the other list's store comes before ours
			// here.
			ChunkedBuffer<T>.CopyRange(s.store, sourceOffset, store, index_, count);

			return;
		}

		T[]   ar = source as T[];

		if (ar != null) {
			if ((sourceOffset + count) > ar.Length) {
				throw new ArgumentException(StringTable.d(2013446594),
					StringTable.d(2013428521));
			}

			store.ReadRange(index_, ar, sourceOffset, count);

			return;
		}

		if ((sourceOffset + count) > source.Count) {
			throw new ArgumentException(StringTable.d(2013446594), StringTable.d(2013428521));
		}

		// A zero count returns before the source is enumerated.
		if (count == 0L) {
			return;
		}

		// A general list is read by enumeration, skipping sourceOffset items first. For example,
		// offset 3 and count 2 write source items 3 and 4.
		foreach (T val in source) {
			if (sourceOffset > 0L) {
				--sourceOffset;

				continue;
			}

			SetAt(index_++, val);

			// Stops once count elements are written, so the rest of the source is not enumerated.
			if (--count <= 0L) {
				break;
			}
		}
	}

	#endregion
	#region Array copies

	/// <summary>
	/// Copies data from <paramref name="source"/> to the object's internal data buffer.
	/// </summary>
	/// <param name="index_">Destination.</param>
	/// <param name="source">Source.</param>
	/// <param name="sourceOffset">Offset in <paramref name="source"/> to start copying
	/// from.</param>
	/// <param name="count">Number of elements to copy.</param>
	public void CopyRangeFrom(long index_, T[] source, int sourceOffset, int count) {
		// The cast to Array selects the Array overload, which casts back to IList<T>. A T[]
		// therefore always reaches the array path of the IList overload.
		this.CopyRangeFrom(index_, (Array) source, sourceOffset, count);
	}

	/// <summary>
	/// Copies from this instance's data to the given destination buffer.
	/// </summary>
	/// <param name="index_">Position in this instance to start the copy operation from.</param>
	/// <param name="destination">Destination.</param>
	/// <param name="destOffset">Offset in <paramref name="destination"/> to start the
	/// operation from.</param>
	/// <param name="count">Number of elements to copy.</param>
	public void CopyRangeTo(long index_, T[] destination, int destOffset, int count) {
		this.CopyRangeTo(index_, (Array) destination, destOffset, count);
	}

	/// <summary>
	/// Buffer copy from one store to another.
	/// </summary>
	/// <param name="index_">Destination.</param>
	/// <param name="source">Source buffer.</param>
	/// <param name="sourceOffset">Offset in source buffer to store data from.</param>
	/// <param name="count">Number of elements to copy.</param>
	public void CopyRangeFrom(long index_, Array source, int sourceOffset, int count) {
		// An Array that does not implement IList<T>, such as a multi-dimensional array, fails this
		// cast with InvalidCastException.
		this.CopyRangeFrom(index_, (IList<T>) source, sourceOffset, count);
	}

	/// <summary>
	/// Buffer copy from one store to another.
	/// </summary>
	/// <param name="index_">Position in this instance to start the copy operation from.</param>
	/// <param name="destination">Destination buffer.</param>
	/// <param name="destOffset">Offset in destination buffer to store data from.</param>
	/// <param name="count">Number of elements to copy.</param>
	public void CopyRangeTo(long index_, Array destination, int destOffset, int count) {
		this.CopyRangeTo(index_, (IList<T>) destination, destOffset, count);
	}

	/// <summary>
	/// Yields a new instance that holds a copy of a range of this instance's data.
	/// </summary>
	/// <param name="index_">Where to start extracting new data from.</param>
	/// <param name="count">Number of elements to take.</param>
	/// <returns>A new store which holds the same data as ours.</returns>
	public ChunkedList<T> GetRange(long index_, long count) {
		if (index_ < 0L) {
			throw new ArgumentOutOfRangeException(StringTable.d(2013428663), StringTable.d(2013428666));
		}

		if (count < 0L) {
			throw new ArgumentOutOfRangeException(StringTable.d(2013428346), StringTable.d(2013426944));
		}

		// Unlike the search methods, index_ may equal the length when count is 0, which yields an
		// empty list.
		if ((index_ + count) > GetLength()) {
			throw new ArgumentException(StringTable.d(2013446594), StringTable.d(2013428321));
		}

		// The new list keeps this list's settings, and the copy below overwrites every element.
		ChunkedList<T>   instance = new ChunkedList<T>(count, settings);

		// The destination is a ChunkedList, so this takes the chunk-to-chunk path.
		CopyRangeTo(index_, instance, 0L, count);

		return instance;
	}

	/// <summary>
	/// Creates a copy of the current instance.
	/// </summary>
	/// <returns>
	/// A new copy of the current instance.
	/// </returns>
	public object Clone() {
		// Same length and settings as this list. CopyTo3 then fills it with this list's elements.
		ChunkedList<T>   instance = new ChunkedList<T>(GetLength(), settings);

		this.CopyTo3(instance);

		return instance;
	}

	/// <summary>
	/// Gets an enumerator that iterates through chunks of data.
	/// </summary>
	/// <param name="index_">Start index_.</param>
	/// <param name="count">Number of elements to iterate through.</param>
	/// <param name="reverse">
	/// Direction of iteration. If true, iteration is performed from {start index_ +
	/// length - 1} down to {start index_}. If false, iteration is performed from
	/// {start index_} to {start index_ + length - 1}.
	/// </param>
	/// <returns>
	/// An enumerator that iterates through the data, a chunk at a time.
	/// </returns>
	public IEnumerable<ChunkRange<T>> EnumerateEntries(long index_, long count, bool reverse) {
		if (index_ < 0L) {
			throw new ArgumentOutOfRangeException(StringTable.d(2013428238), StringTable.d(2013428469));
		}

		if (count < 0L) {
			throw new ArgumentOutOfRangeException(StringTable.d(2013428425), StringTable.d(2013462133));
		}

		// The same range rule as GetRange applies: index_ may equal the length when count is 0.
		if ((index_ + count) > GetLongLength()) {
			throw new ArgumentException(StringTable.d(2013323160), StringTable.d(2013428412));
		}

		return store.EnumerateSegments(index_, count, reverse);
	}

	/// <summary>
	/// Gets the number of elements as an int.
	/// </summary>
	public int GetLength() {
		// The long capacity is narrowed to int. GetLongLength returns the full value.
		return (int) store.Capacity();
	}

	/// <summary>
	/// Gets the number of elements.
	/// </summary>
	public long GetLongLength() {
		return store.Capacity();
	}

	/// <summary>
	/// Gets the capacity of the buffer's pool.
	/// </summary>
	public long GetCapacity() {
		// This reads the pool, not store.Capacity(), which is the value the length methods report.
		return store.Pool.c();
	}

	/// <summary>
	/// Sets the capacity of the buffer's pool.
	/// </summary>
	/// <param name="capacity">New capacity.</param>
	public void SetCapacity(long capacity) {
		store.Pool.n(capacity);
	}

	/// <summary>
	/// Gets whether the buffer's pool has a fixed capacity.
	/// </summary>
	public bool IsFixedCapacity() {
		return store.Pool.m();
	}

	/// <summary>
	/// Sets whether the buffer's pool has a fixed capacity.
	/// </summary>
	/// <param name="value">true for a fixed capacity.</param>
	public void SetFixedCapacity(bool value) {
		store.Pool.O(value);
	}

	#endregion
	#region ICollection Members

	/// <summary>
	/// Gets the number of elements contained in the <see cref="ChunkedList{T}"/> instance.
	/// </summary>
	public int Count {
		get { return GetLength(); }
	}

	/// <summary>
	/// Gets an object that can be used to synchronize access to the class instance.
	/// </summary>
	public object SyncRoot {
		get { return syncRoot; }
	}

	/// <summary>
	/// Gets a value indicating whether access to the <see cref="ChunkedList{T}"/> instance is
	/// synchronized (thread safe).
	/// </summary>
	/// <remarks>
	/// Always false.
	/// </remarks>
	public bool IsSynchronized {
		get { return false; }
	}

	#endregion
	#region ICollection<T> Members

	/// <summary>
	/// Gets a value indicating whether the <see cref="ChunkedList{T}"/> instance is read-only.
	/// </summary>
	/// <remarks>
	/// Always false.
	/// </remarks>
	public bool IsReadOnly {
		get { return false; }
	}

	#endregion

	#region IList Members

	/// <summary>
	/// Gets a value indicating whether the <see cref="ChunkedList{T}"/> instance has a fixed
	/// size.
	/// </summary>
	/// <remarks>
	/// Always true.
	/// </remarks>
	public bool IsFixedSize {
		get { return true; }
	}

	/// <summary>
	/// Adds an object to the end of the <see cref="ChunkedList{T}"/>.
	/// </summary>
	/// <param name="item">The object to add.</param>
	/// <returns>
	/// The position of the last element after the addition.
	/// </returns>
	public int Add(object item) {
		// The object overloads cast to T. A value of another type throws InvalidCastException, and
		// null throws when T is a value type.
		Add((T) item);

		return GetLength() - 1;
	}

    /// <summary>
    /// Copies the elements of the <see cref="ChunkedList{T}"/> instance to an array,
    /// starting at a particular array index.
    /// </summary>
    /// <param name="array">
    /// The one-dimensional array that is the destination of the elements copied from
    /// the <see cref="ChunkedList{T}"/>. The array must have zero-based indexing.
    /// </param>
    /// <param name="index_">The zero-based index in <paramref name="array"/> at which copying begins.</param>
    public void CopyTo(T[] array, int index_) {
		if (array == null) {
			throw new ArgumentNullException(StringTable.d(2013428048),
				StringTable.d(2013429066));
		}

		// The array needs room for the whole list from index_ onward, otherwise CopyRangeTo throws
		// ArgumentException.
		this.CopyRangeTo(0L, (Array) array, index_, GetLength());
	}

    /// <summary>
    /// Copies the elements of the <see cref="ChunkedList{T}"/> instance to an array,
    /// starting at a particular array index.
    /// </summary>
    /// <param name="array">
    /// The one-dimensional array that is the destination of the elements copied from
    /// the <see cref="ChunkedList{T}"/>. The array must have zero-based indexing.
    /// </param>
    /// <param name="index_">The zero-based index in <paramref name="array"/> at which copying begins.</param>
    public void CopyTo(Array array, int index_) {
		// The as operator turns any array that is not a T[] into null, and the overload above
		// rejects null with ArgumentNullException.
		CopyTo(array as T[], index_);
	}

	/// <summary>
	/// Removes all occurrences of a certain value in the store.
	/// </summary>
	/// <remarks>
	/// All occurrences are removed by invoking 'RemoveAt' several times.
	/// </remarks>
	/// <param name="item">Matching value.</param>
	/// <returns>
	/// true if at least one element is removed; otherwise, false. This method
	/// also returns false if '<paramref name="item"/>' was not found in the instance.
	/// </returns>
	public bool Remove(T item) {
		// Matches are inserted at the front, so the list ends up in descending index order.
		List<int>   indices = new List<int>();
		int         lastIndex = -1;

		do {
			// The next search starts just past the previous hit. The bound check stops the loop
			// before IndexOf2 would reject a start equal to the length. For example, with length 5
			// and matches at 1 and 4, searches start at 0, 2 and 5. Since 5 is not below 5, the
			// loop ends.
			lastIndex = (lastIndex + 1 < GetLength()) ? (int) IndexOf2(item, lastIndex + 1) : -1;

			if (lastIndex >= 0) {
				indices.Insert(0, lastIndex);
			}
		}
		while (lastIndex >= 0);

		// Because the order is descending, each RemoveAt works on an index above all indices still
		// pending.
		foreach (int i in indices) {
			RemoveAt(i);
		}

		return indices.Count > 0;
	}

	/// <summary>
	/// Removes all occurrences of the specified object from the
	/// <see cref="ChunkedList{T}"/> instance.
	/// </summary>
	/// <param name="value">
	/// The object to remove from the <see cref="ChunkedList{T}"/> instance.
	/// </param>
	public void Remove(object value) {
		Remove((T) value);
	}

	/// <summary>
	/// Inserts an element into the <see cref="ChunkedList{T}"/> instance at the specified
	/// index.
	/// </summary>
	/// <param name="index_">
	/// The zero-based index at which value should be inserted.
	/// </param>
	/// <param name="value">The object to insert into the collection.</param>
	public void Insert(int index_, object value) {
		Insert(index_, (T) value);
	}

	/// <summary>
	/// Determines whether the <see cref="ChunkedList{T}"/> instance contains a specific
	/// value.
	/// </summary>
	/// <param name="value">
	/// The object to locate in the <see cref="ChunkedList{T}"/> instance.
	/// </param>
	/// <returns>
	/// true if the <see cref="ChunkedList{T}"/> instance contains the specified value;
	/// otherwise, false.
	/// </returns>
	public bool Contains(object value) {
		return Contains((T) value);
	}

	/// <summary>
	/// Determines the index_ of a specific item in the <see cref="ChunkedList{T}"/> instance.
	/// </summary>
	/// <param name="value">
	/// The object to locate in the <see cref="ChunkedList{T}"/> instance.
	/// </param>
	/// <returns>
	/// The index_ of value if found in the list; otherwise, -1.
	/// </returns>
	public int IndexOf(object value) {
		return IndexOf((T) value);
	}

	#endregion

	#region Destruction

	/// <summary>
	/// Releases the internal buffer.
	/// </summary>
	public void Dispose() {
		store.Dispose();
	}

	#endregion
	#region IEnumerable<T> Members

	/// <summary>
	/// Returns an enumerator that iterates through the store.
	/// </summary>
	/// <returns>
	/// An enumerator that can be used to iterate through the store.
	/// </returns>
	public IEnumerator<T> GetEnumerator() {
		return new ForwardCursor<T>(store, true);
	}

	#endregion
	#region IEnumerable Members

	IEnumerator IEnumerable.GetEnumerator() {
		return GetEnumerator();
	}

	#endregion
	#region Utilities

	/// <summary>
	/// Performs a certain <seealso cref="Action{T}"/> delegate on all objects of this
	/// instance.
	/// </summary>
	/// <remarks>
	/// The action performed is similar to the same method in the <see cref="List{T}"/>
	/// class.
	/// </remarks>
	/// <param name="action">
	/// The <see cref="Action{T}"/> delegate to perform on each element of the instance.
	/// </param>
	public void ForEach(Action<T> action) {
		// The action is checked before iterating, so an empty list with a null action still
		// throws.
		if (action == null) {
			throw new ArgumentNullException(StringTable.d(2013427976),
				StringTable.d(2013428223));
		}

		foreach (T val in this) {
			action(val);
		}
	}

	#endregion
	#region IList overloads

	/// <summary>
	/// Gets or sets the element at the specified index.
	/// </summary>
	/// <param name="index_">Index.</param>
	/// <returns>
	/// The element at the specified index.
	/// </returns>
	public T this[int index_] {
		// The int indexer and the long GetAt/SetAt reach the same store methods.
		get { return store.ReadItem(index_); }
		set { store.WriteItem(index_, value); }
	}

	/// <summary>
	/// Gets the element at the specified index.
	/// </summary>
	/// <param name="index_">Index.</param>
	/// <returns>The element at the specified index.</returns>
	public T GetAt(long index_) {
		return store.ReadItem(index_);
	}

	/// <summary>
	/// Sets the element at the specified index.
	/// </summary>
	/// <param name="index_">Index.</param>
	/// <param name="value">New value.</param>
	public void SetAt(long index_, T value) {
		store.WriteItem(index_, value);
	}

	#endregion
	#region Private implementation

	/// <summary>
	/// Clears the store.
	/// </summary>
	public void Clear() {
		store.ReleaseUnused();
	}

	/// <summary>
	/// Sets all elements to the given value.
	/// </summary>
	/// <param name="value">Value to store.</param>
	public void Fill(T value) {
		// On an empty list, index 0 fails FillRange's range check, so this throws.
		this.FillRange(value, 0, GetLength());
	}

	/// <summary>
	/// Sets a range of elements to the given value.
	/// </summary>
	/// <param name="value">Value to store.</param>
	/// <param name="index_">Position to start from.</param>
	/// <param name="count">Number of elements to set.</param>
	public void FillRange(T value, int index_, int count) {
		// The start must lie inside the list even for a zero count, as in the search methods.
		if ((index_ < 0) || (index_ >= GetLength())) {
			throw new ArgumentOutOfRangeException(StringTable.d(2013428201), StringTable.d(2013429354));
		}

		if (count < 0) {
			throw new ArgumentOutOfRangeException(StringTable.d(2013428188), StringTable.d(2013462133));
		}

		if ((index_ + count) > GetLength()) {
			throw new ArgumentOutOfRangeException(StringTable.d(2013428163), StringTable.d(2013429250));
		}

		if (count == 0) {
			return;
		}

		ForwardCursor<T>   e = new ForwardCursor<T>(store, index_, false);

		// MoveNext runs before count is decremented, so exactly count elements are written, given
		// the range checks above.
		while (e.MoveNext() && (count-- > 0)) {
			e.c(value);
		}
	}

	/// <summary>
	/// Resizes the internal data store.
	/// </summary>
	/// <param name="newLength">
	/// The desired (new) length (for the object) - in other words, the number
	/// of (element) units of type '<typeparamref name="T"/>' (which is NOT equal
	/// to the number of bytes).
	/// </param>
	public void SetLength(long newLength) {
		// Trivial case.
		if (newLength == GetLongLength()){
			return;
		}

		// Invalid parameter.
		if (newLength < 0L) {
			throw new ArgumentOutOfRangeException(StringTable.d(2013428150),
				StringTable.d(2013428157));
		}

		// Resize.
		store.EnsureCapacity(newLength);
	}

	/// <summary>
	/// Reverses the order of all elements.
	/// </summary>
	public void Reverse() {
		this.R(0, GetLength());
	}

	#endregion
}
