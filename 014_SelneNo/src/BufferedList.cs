/*
 * Holds the elements of a disk-backed buffer in a list that may be a plain array, a
 * SegmentedList<T0> or another IList<T0>, and can also address them as a rectangle of width by
 * height elements. SetInnerList stores the list, caches its typed views in segmentedList and
 * backingArray, and derives bufferLength from it. The indexer, ReadAt and WriteAt try the array
 * first, then the segmented list, then the general list. Bulk reads go through EnumerateChunks,
 * which passes the list and BufferRect to TileEnumerator. JSON writes the length before the list
 * contents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SelneNo;
using Newtonsoft.Json;

/// <summary>
/// With OptIn only the [JsonProperty] members are serialized, so innerList, segmentedList and
/// backingArray are never written directly.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class BufferedList<T0> : DiskBackedBuffer , IList<T0>, ICollection<T0>, IEnumerable<T0>, IEnumerable , ILongValue
{
	[JsonProperty]
	private Rectangle bufferRect;
	[JsonProperty]
	private T0 defaultValue;
	private IList<T0> innerList;
	[JsonProperty]
	private bool suppressOutOfMemoryException;
	/// <summary>
	/// segmentedList and backingArray are typed views of innerList set only by SetInnerList; each
	/// is null when the list is of another type.
	/// </summary>
	private SegmentedList<T0> segmentedList;
	private T0[] backingArray;

	public BufferedList(BufferPool2 bufferPool , long length , bool suppressOutOfMemory , T0 defaultItem , BufferStorage storageType) 
	: this(bufferPool , suppressOutOfMemory , defaultItem , storageType)
	{
		bufferRect = Rectangle.Empty;
		bufferLength = length;
		// Zero is accepted; only a negative length is rejected.
		if (length < 0L)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312912678) , length.ToString());
		}
	}

	public BufferedList(BufferPool2 bufferPool , Rectangle rect , bool suppressOutOfMemory , T0 defaultItem , BufferStorage storageType) 
	: this(bufferPool , suppressOutOfMemory , defaultItem , storageType)
	{
		rect.Normalize();
		// Both sides are widened to long before multiplying, so a 50000 by 50000 rectangle gives
		// 2,500,000,000 elements instead of overflowing int.
		bufferLength = (long)rect.Width * (long)rect.Height;
		bufferRect = rect;
	}

	public BufferedList(int [] data , BufferPool2 bufferPool , Rectangle rect) 
	: base(bufferPool)
	{
		// The rectangle may cover fewer elements than data holds, and the length comes from
		// data.Length, not the area: a 10 by 10 rectangle over 120 ints gives length 120.
		if (rect.Width * rect.Height > data.Length)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312912701));
		}
		SetInnerList((object)data as IList<T0>);
		bufferLength = data.Length;
		bufferRect = rect;
	}

	/// <summary>
	/// Shared by the public length and rectangle constructors, which then set bufferLength and
	/// bufferRect themselves.
	/// </summary>
	private BufferedList(BufferPool2 bufferPool , bool suppressOutOfMemory , T0 defaultItem , BufferStorage storageType) : base(bufferPool)
	{
		suppressOutOfMemoryException = suppressOutOfMemory;
		defaultValue = defaultItem;
		DiskStorageType = storageType;
	}

	public override Type ElementType
	{
		get
		{
			return typeof(T0);
		}
	}

	public override Rectangle BufferRect
	{
		get
		{
			return bufferRect;
		}
	}

	public IList<T0> GetInnerList()
	{
		return innerList;
	}

	private void SetInnerList(IList<T0> list)
	{
		innerList = list;
		segmentedList = list as SegmentedList<T0>;
		SetBackingArray(list as T0 []);

		// Segmented lists report a long length; other lists use Count, and a null list gives 0.
		long length = (segmentedList != null) ? segmentedList.LongLength() : ((list != null) ? list.Count : 0);
		bufferLength = length;
	}

	public T0 [] GetBackingArray()
	{
		return backingArray;
	}

	private void SetBackingArray(T0 [] array)
	{
		backingArray = array;
	}

	public int Count
	{
		get
		{
			// Narrows bufferLength to int; GetBufferLength2 returns the full long value.
			return (int)bufferLength;
		}
	}

	public long GetBufferLength2()
	{
		return bufferLength;
	}

	public bool IsReadOnly
	{
		get
		{
			return GetInnerList().IsReadOnly;
		}
	}

	[JsonProperty(Order = 1)]
	private long SerializableBufferLength
	{
		get
		{
			return bufferLength;
		}
		set
		{
			// Order 1 makes this value come before the list contents; when no list exists yet the
			// setter calls ResizeInMemory(0L).
			bufferLength = value;
			if (GetInnerList() == null)
			{
				ResizeInMemory(0L);
			}
		}
	}

	[JsonProperty(Order = 2)]
	private IList<T0> SerializableBufferImpl
	{
		get
		{
			return GetInnerList();
		}
	}

	public T0 this[int index]
	{
		get
		{
			// A cached array is indexed directly, skipping the IList interface call.
			if (GetBackingArray() != null)
			{
				return GetBackingArray()[index];
			}
			return GetInnerList()[index];
		}
		set
		{
			if (GetBackingArray() != null)
			{
				GetBackingArray()[index] = value;
				return;
			}
			GetInnerList()[index] = value;
		}
	}

	public T0 ReadAt(long index)
	{
		if (GetBackingArray() != null)
		{
			return GetBackingArray()[index];
		}
		// Segmented lists take a long index, so they serve positions past int range.
		if (segmentedList != null)
		{
			return segmentedList.GetAt(index);
		}
		// A general list is reached only for indexes below int.MaxValue; anything larger throws.
		if (index < int.MaxValue)
		{
			return innerList[(int)index];
		}
		throw new SelneNo.CoreExceptions.FrameworkException(StringDecoder.DecodeString(312912583));
	}

	public void WriteAt(long index , T0 value)
	{
		if (GetBackingArray() != null)
		{
			GetBackingArray()[index] = value;
		}
		else if (segmentedList != null)
		{
			segmentedList[index] = value;
		}
		else if (index < int.MaxValue)
		{
			innerList[(int)index] = value;
		}
		else
		{
			throw new SelneNo.CoreExceptions.FrameworkException(StringDecoder.DecodeString(312912583));
		}
	}

	public void Add(T0 item)
	{
		GetInnerList().Add(item);
	}

	public void Clear()
	{
		GetInnerList().Clear();
	}

	public bool Contains(T0 item)
	{
		return GetInnerList().Contains(item);
	}

	public void CopyTo(T0 [] array , int arrayIndex)
	{
		GetInnerList().CopyTo(array , arrayIndex);
	}

	public IEnumerator<T0> GetEnumerator()
	{
		return GetInnerList().GetEnumerator();
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public int IndexOf(T0 item)
	{
		return GetInnerList().IndexOf(item);
	}

	public void Insert(int index , T0 item)
	{
		GetInnerList().Insert(index , item);
	}

	public bool Remove(T0 item)
	{
		return GetInnerList().Remove(item);
	}

	public void RemoveAt(int index)
	{
		GetInnerList().RemoveAt(index);
	}

	public override long GetValue()
	{
		if (GetBackingArray() != null)
		{
			// Size of an array buffer is its length times the element size, e.g. 1000 elements of
			// size 4 give 4000; a segmented list reports its capacity, and any other list counts
			// as 0.
			return GetBackingArray().Length * ArrayUtils2.GetElementSize(GetBackingArray().GetType().GetElementType());
		}
		if (segmentedList != null)
		{
			return segmentedList.GetCapacity();
		}
		return 0L;
	}

	public IEnumerable<ImageTile<T0>> EnumerateChunks(bool firstOption)
	{
		// Both shorter overloads pass true for secondOption; this one covers the whole buffer.
		return EnumerateChunks(0L , bufferLength , firstOption , true);
	}

	public IEnumerable<ImageTile<T0>> EnumerateChunks(int startIndex , int count , bool firstOption)
	{
		return EnumerateChunks((long)startIndex , (long)count , firstOption , true);
	}

	public IEnumerable<ImageTile<T0>> EnumerateChunks(long startIndex , long count , bool firstOption , bool secondOption)
	{
		VerifyNotDisposed();
		if (GetInnerList() == null)
		{
			throw new InvalidOperationException(StringDecoder.DecodeString(312912526));
		}
		if (startIndex < 0L)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312912529) , StringDecoder.DecodeString(312526555));
		}
		if (count < 0L)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312912548) , StringDecoder.DecodeString(312526487));
		}
		// The range must fit: with bufferLength 100, start 90 and count 20 give 110 and throw.
		if (startIndex + count > bufferLength)
		{
			throw new ArgumentException(StringDecoder.DecodeString(312526421));
		}
		return new TileEnumerator<T0>(GetInnerList() , BufferRect , startIndex , count , firstOption , secondOption);
	}

	public override void SetBufferSize(int size)
	{
		T0 [] array;
		// Nothing changes when the size already matches Count.
		if (size == Count)
		{
			return;
		}
		array = GetInnerList() as T0 [];
		if (array != null)
		{
			// Array.Resize fills new slots with default(T0); SetInnerList then refreshes the
			// cached array and length.
			Array.Resize(ref array , size);
			SetInnerList(array);
		}
		else
		{
			SegmentedList<T0> list = GetInnerList() as SegmentedList<T0>;
			if (list != null)
			{
				// A segmented list is truncated to the requested size.
				list.Truncate(size);
			}
		}

		// bufferLength is set to size for every list kind, including lists that were neither
		// resized nor truncated.
		bufferLength = size;
	}

	protected sealed override void ReleaseManagedResources()
	{
		// The list is disposed before SetInnerList(null) drops it, which also clears both typed
		// views and sets bufferLength to 0.
		ArrayUtils.DisposeIfDisposable(GetInnerList());
		SetInnerList(null);
		base.ReleaseManagedResources();
	}

	protected override Array GetStorageArray()
	{
		return GetBackingArray();
	}

	protected override ISegmentOwner GetStorageProvider()
	{
		return GetInnerList() as ISegmentOwner;
	}

	private QueueSettings CreateQueueSettings(long maxSize)
	{
		var settings = QueueSettings.CreateDefault();
		settings.SetLabel(System.IO.Path.GetTempPath());
		// Maximum size is the buffer's byte size (length times element size) capped by maxSize.
		settings.SetMaxSize(Math.Min(bufferLength * ArrayUtils2.GetElementSize(ElementType) , maxSize));
		settings.SetBufferSize(GetChunkSize());
		return settings;
	}

	private int GetChunkSize()
	{
		// Without a usable rectangle the fixed chunk size of 0x00015400 is used.
		if (bufferRect.Width <= 0 || bufferRect.Height <= 0)
		{
			return 0x00015400;
		}
		// TypeIdCache<T0>.Id is used here as the byte count per element.
		int elementSize = TypeIdCache<T0>.Id;
		int maxElements = 0x00015400 / elementSize;
		if (bufferLength < maxElements)
		{
			return elementSize * (int)bufferLength;
		}
		// Chunks hold whole rows: with element size 4 and width 1000, 0x00015400 / 4 = 21760
		// elements, 21760 / 1000 = 21 rows, giving 84000; a buffer shorter than 21760 elements
		// gets one chunk of its full size.
		return Math.Max(1 , maxElements / bufferRect.Width) * bufferRect.Width * elementSize;
	}

	[Serializable]
	private sealed class BufferItemConverter
	{
		public static ItemPredicate<KeyValuePair<Rectangle , Array> , ImageTile<T0>> chunkConverterCache;
		public static readonly BufferedList<T0>.BufferItemConverter Instance = new BufferedList<T0>.BufferItemConverter();

		/// <summary>
		/// Wraps the chunk's array, cast to T0[], together with its rectangle key.
		/// </summary>
		internal ImageTile<T0> ConvertChunk(KeyValuePair<Rectangle, Array> chunk)
		{
			return new ImageTile<T0>((T0 [])chunk.Value , chunk.Key);
		}
	}
}
