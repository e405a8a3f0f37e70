internal sealed partial class SyncDictionary<TKey, TValue> : System.Collections.Generic.IDictionary<TKey, TValue>, System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<TKey, TValue>>, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<TKey, TValue>>, System.Collections.IEnumerable
{
	/// <summary>
	/// Inner store. Every member that touches it does so under lockObject, either directly or, for
	/// TryAdd, through Add.
	/// </summary>
	private readonly System.Collections.Generic.Dictionary<TKey, TValue> items = new System.Collections.Generic.Dictionary<TKey, TValue>();

	private readonly SpinReaderWriterLock lockObject = new SpinReaderWriterLock();

	public SyncDictionary()
	{
	}

	public int Count
	{
		get
		{
			// Count, Keys and Values read the inner dictionary under the read lock. Keys and Values
			// are snapshots, not live views.
			lockObject.EnterReadLock();
			try
			{
				return items.Count;
			}
			finally
			{
				lockObject.ExitReadLock();
			}
		}
	}

	public bool IsReadOnly
	{
		get
		{
			return false;
		}
	}

	public System.Collections.Generic.ICollection<TKey> Keys
	{
		get
		{
			lockObject.EnterReadLock();
			try
			{
				return new System.Collections.Generic.List<TKey>(items.Keys);
			}
			finally
			{
				lockObject.ExitReadLock();
			}
		}
	}

	public System.Collections.Generic.ICollection<TValue> Values
	{
		get
		{
			lockObject.EnterReadLock();
			try
			{
				return new System.Collections.Generic.List<TValue>(items.Values);
			}
			finally
			{
				lockObject.ExitReadLock();
			}
		}
	}

	/// <summary>
	/// The getter throws the inner dictionary's KeyNotFoundException for a missing key, so callers
	/// that expect misses should use TryGetValue. The setter adds a new key or overwrites an
	/// existing one under the write lock.
	/// </summary>
	public TValue this[TKey key]
	{
		get
		{
			lockObject.EnterReadLock();
			try
			{
				return items[key];
			}
			finally
			{
				lockObject.ExitReadLock();
			}
		}
		set
		{
			lockObject.EnterWriteLock();
			try
			{
				items[key] = value;
			}
			finally
			{
				lockObject.ExitWriteLock();
			}
		}
	}

	public System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<TKey, TValue>> GetEnumerator()
	{
		// The entries are copied under the read lock, so a write during enumeration does not
		// affect it.
		lockObject.EnterReadLock();
		try
		{
			return new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<TKey, TValue>>(items).GetEnumerator();
		}
		finally
		{
			lockObject.ExitReadLock();
		}
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public bool Contains(System.Collections.Generic.KeyValuePair<TKey, TValue> item)
	{
		lockObject.EnterWriteLock();
		try
		{
			// The key test and the value test run under one lock, so no writer can change the
			// entry between them.
			return items.ContainsKey(item.Key) && object.Equals(items[item.Key], item.Value);
		}
		finally
		{
			lockObject.ExitWriteLock();
		}
	}

	public void CopyTo(System.Collections.Generic.KeyValuePair<TKey, TValue>[] array, int arrayIndex)
	{
		lockObject.EnterReadLock();
		try
		{
			// This checks room for every entry before copying any. For example, a length of 5, an
			// index of 3 and a count of 3 gives 2 < 3 and throws, leaving the array untouched.
			if (array.Length - arrayIndex < items.Count)
			{
				throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923743655));
			}
			foreach (System.Collections.Generic.KeyValuePair<TKey, TValue> pair in items)
			{
				array[arrayIndex++] = pair;
			}
		}
		finally
		{
			lockObject.ExitReadLock();
		}
	}

	public bool Remove(System.Collections.Generic.KeyValuePair<TKey, TValue> item)
	{
		lockObject.EnterWriteLock();
		try
		{
			// The entry is removed only when both the key and the value match by object.Equals.
			// For example, with {a:1}, removing (a,2) returns false and keeps the entry.
			if (!items.ContainsKey(item.Key) || !object.Equals(items[item.Key], item.Value))
			{
				return false;
			}
			return items.Remove(item.Key);
		}
		finally
		{
			lockObject.ExitWriteLock();
		}
	}

	public bool ContainsKey(TKey key)
	{
		lockObject.EnterReadLock();
		try
		{
			return items.ContainsKey(key);
		}
		finally
		{
			lockObject.ExitReadLock();
		}
	}

	public void Add(TKey key, TValue value)
	{
		lockObject.EnterWriteLock();
		try
		{
			items.Add(key, value);
		}
		finally
		{
			lockObject.ExitWriteLock();
		}
	}

	public bool Remove(TKey key)
	{
		lockObject.EnterWriteLock();
		try
		{
			return items.Remove(key);
		}
		finally
		{
			lockObject.ExitWriteLock();
		}
	}

	public bool TryGetValue(TKey key, out TValue value)
	{
		lockObject.EnterReadLock();
		try
		{
			return items.TryGetValue(key, out value);
		}
		finally
		{
			lockObject.ExitReadLock();
		}
	}

	/// <summary>
	/// A duplicate key makes Add throw ArgumentException, which becomes false here.
	/// ArgumentNullException derives from ArgumentException, so a null key also returns false
	/// instead of throwing.
	/// </summary>
	public bool TryAdd(TKey key, TValue value)
	{
		try
		{
			Add(key, value);
			return true;
		}
		catch (System.ArgumentException)
		{
			return false;
		}
	}
}
internal class DrawableBase3
{
	/// <summary>
	/// Bounds source shared by GetSource, CanRender and both draw paths.
	/// </summary>
	protected readonly IBoundsHandler context;

	/// <summary>
	/// The canvas is held through TypedWeakReference, and each draw call fetches it again with
	/// Get().
	/// </summary>
	protected readonly TypedWeakReference<RasterCanvas> stateHolder;

	public DrawableBase3(RasterCanvas canvas, IBoundsHandler handler)
	{
		stateHolder = new TypedWeakReference<RasterCanvas>(canvas);
		context = handler;
	}

	public RenderOptions6 GetSource()
	{
		return context.GetRegion();
	}

	public bool CanRender()
	{
		// This returns the handler's GetIsEmpty result as it stands.
		return context.GetIsEmpty();
	}

	public IBoundsHandler GetContext()
	{
		return context;
	}

	/// <summary>
	/// This method takes ownership of filler: if it is IDisposable, it is disposed in the finally
	/// block, even when WriteTiles throws.
	/// </summary>
	internal virtual void DrawBounds(ZenviNor.Rectangle bounds, IRegionFiller filler)
	{
		IRegionFiller regionFiller = filler;
		RasterCanvas canvas = stateHolder.Get();
		try
		{
			RectangleDrawer drawer = new RectangleDrawer(context, regionFiller);
			TileWriter2.WriteTiles(bounds, drawer, canvas);
		}
		finally
		{
			if (regionFiller is System.IDisposable)
			{
				((System.IDisposable)regionFiller).Dispose();
			}
		}
	}

	/// <summary>
	/// The caller's options are wrapped in a RasterDecorator only when the canvas passes
	/// RasterCheck.IsSupported and renderOptions is not null. Otherwise they are passed on
	/// unchanged.
	/// </summary>
	internal virtual void DrawWithEffects(ZenviNor.Rectangle bounds, RenderOptions6 renderOptions, IRenderOptions2 options)
	{
		IRenderOptions2 effectiveOptions = options;
		RasterCanvas canvas = stateHolder.Get();
		if (RasterCheck.IsSupported(canvas))
		{
			if (renderOptions != null)
			{
				effectiveOptions = new RasterDecorator(canvas, renderOptions, options);
			}
		}
		try
		{
			DrawingSurfaceRenderer renderer = new DrawingSurfaceRenderer(context, effectiveOptions, renderOptions);
			TileWriter2.WriteTiles(bounds, renderer, canvas);
		}
		finally
		{
			// Whichever object ended up in effectiveOptions is disposed. When no decorator was
			// made, that is the caller's own options object.
			if (effectiveOptions is System.IDisposable)
			{
				((System.IDisposable)effectiveOptions).Dispose();
			}
		}
	}
}
internal sealed class ScaleSettings : ScanOptions
{
	private int index;

	private double scale;

	private double offset;

	/// <summary>
	/// The constructor sets all three values through their setters.
	/// </summary>
	public ScaleSettings(int index, double scale, double offset)
	{
		SetIndex(index);
		SetScale5(scale);
		SetOffset(offset);
	}

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}

	public double GetScale5()
	{
		return scale;
	}

	public void SetScale5(double value)
	{
		scale = value;
	}

	public double GetOffset()
	{
		return offset;
	}

	public void SetOffset(double value)
	{
		offset = value;
	}
}
internal struct RecordHeader10 : IAbfkProvider, RecordBase6
{
	private FlaggedRecord page;

	private SectionHeader section;

	public uint Signature;

	public uint ObjectCount;

	public uint DataSize;

	public ushort Major;

	public ushort Minor;

	public double MinX;

	public double MinY;

	public double MaxX;

	public double MaxY;

	public Point2D6 Extent;

	public ColorTable2[] Entries;


	[System.Runtime.CompilerServices.SpecialName]
	public FlaggedRecord GetPage()
	{
		return page;
	}

	private void SetPage(FlaggedRecord value)
	{
		page = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public SectionHeader GetAbfk()
	{
		return section;
	}

	private void SetSection(SectionHeader value)
	{
		section = value;
	}

	/// <summary>
	/// Fields are read in exactly the stream's layout: the page record, the section header, three
	/// uint32 values, two uint16 values and four doubles (48 bytes after the headers), the extent
	/// point, then the entries. Reordering any read shifts every later field.
	/// </summary>
	public RecordHeader10 ReadFrom(System.IO.BinaryReader reader)
	{
		FlaggedRecord record = default(FlaggedRecord);
		SetPage(record.ReadFrom(reader));
		SectionHeader header = default(SectionHeader);
		SetSection(header.Read(reader));
		Signature = reader.ReadUInt32();
		ObjectCount = reader.ReadUInt32();
		DataSize = reader.ReadUInt32();
		Major = reader.ReadUInt16();
		Minor = reader.ReadUInt16();
		MinX = reader.ReadDouble();
		MinY = reader.ReadDouble();
		MaxX = reader.ReadDouble();
		MaxY = reader.ReadDouble();
		Point2D6 point = default(Point2D6);
		Extent = point.ReadFrom(reader);
		// The entry list is read with the page record read above, so the page must be read first.
		Entries = RecordReader7.ReadRecords(reader, GetPage(), false);
		// As a struct, this mutates the variable it was called on and returns a copy of the filled
		// value.
		return this;
	}
}
internal sealed class ResourceArchive2 : IStreamStore, System.IDisposable
{
	private ZipArchiveWriter archive;

	private System.Collections.Generic.Dictionary<string, System.IO.Stream> streams;

	internal ResourceArchive2()
	{
		archive = new ZipArchiveWriter();
		streams = new System.Collections.Generic.Dictionary<string, System.IO.Stream>();
	}

	/// <summary>
	/// The whole source stream is copied into memory, so the archive does not depend on the
	/// caller's stream afterwards. The stream must support Position, Length and Seek.
	/// </summary>
	internal ResourceArchive2(System.IO.Stream stream)
	{
		if (stream == null)
		{
			throw new System.ArgumentNullException(ResourceStrings2.GetString(-923386912));
		}
		long position = stream.Position;
		stream.Seek(0L, System.IO.SeekOrigin.Begin);
		byte[] array = new byte[stream.Length];
		// A single Read that returns fewer bytes than Length throws. In that case the caller's
		// position is not restored, because the restore comes after this check.
		if (stream.Read(array, 0, array.Length) != array.Length)
		{
			throw new System.Exception(ResourceStrings2.GetString(-923387357));
		}
		System.IO.Stream inputStream = new System.IO.MemoryStream(array);
		// The original position is restored so the caller's stream is left where it was.
		stream.Seek(position, System.IO.SeekOrigin.Begin);
		archive = new ZipArchiveWriter(inputStream);
		streams = new System.Collections.Generic.Dictionary<string, System.IO.Stream>();
	}

	/// <summary>
	/// This returns the archive's own entry dictionary. Streams from it are not put into the
	/// streams cache here.
	/// </summary>
	public System.Collections.Generic.Dictionary<string, System.IO.Stream> GetAllStreams()
	{
		return archive.GetEntries();
	}

	/// <summary>
	/// Streams are served from the cache first. On a miss, AddEntryIfMissing gets the cache by ref
	/// to fill it. If the name is still absent, the result is null.
	/// </summary>
	public System.IO.Stream GetStream(string name)
	{
		if (!streams.ContainsKey(name))
		{
			archive.AddEntryIfMissing(ref streams, name);
		}
		if (!streams.ContainsKey(name))
		{
			return null;
		}
		return streams[name];
	}

	/// <summary>
	/// Adding a stream replaces any same-named entry in both the archive and the cache. The cache
	/// then holds the given stream, and Dispose will close it.
	/// </summary>
	public void AddStream(string name, System.IO.Stream stream)
	{
		if (archive.GetEntryNames().Contains(name))
		{
			archive.RemoveEntry(name);
		}
		if (streams.ContainsKey(name))
		{
			streams.Remove(name);
		}
		archive.AddNewEntry(name, null, stream);
		streams.Add(name, stream);
	}

	/// <summary>
	/// This passes the given stream to archive.Save.
	/// </summary>
	public void RemoveStream(System.IO.Stream stream)
	{
		archive.Save(stream);
	}

	/// <summary>
	/// Non-null cached streams are closed and disposed, and both fields are set to null, so a
	/// second call does nothing.
	/// </summary>
	public void Dispose()
	{
		if (streams != null)
		{
			foreach (System.Collections.Generic.KeyValuePair<string, System.IO.Stream> item in streams)
			{
				if (item.Value == null)
				{
					continue;
				}
				item.Value.Close();
				item.Value.Dispose();
			}
			streams = null;
		}
		if (archive != null)
		{
			archive.Dispose();
			archive = null;
		}
	}
}
internal sealed class RecordBlock2 : RecordBase6
{
	private FlaggedRecord page;

	public ColorTable2[] Entries;

	[System.Runtime.CompilerServices.SpecialName]
	public FlaggedRecord GetPage()
	{
		return page;
	}

	private void SetPage(FlaggedRecord value)
	{
		page = value;
	}

	/// <summary>
	/// The page record is read first, because RecordReader7.ReadRecords uses it to read the
	/// entries.
	/// </summary>
	public RecordBlock2 ReadFrom(System.IO.BinaryReader reader)
	{
		FlaggedRecord record = default(FlaggedRecord);
		SetPage(record.ReadFrom(reader));
		Entries = RecordReader7.ReadRecords(reader, GetPage(), false);
		return this;
	}
}
internal sealed class MtkCollection : IItemList, System.Collections.Generic.IList<IEntityList2>, System.Collections.Generic.ICollection<IEntityList2>, System.Collections.Generic.IEnumerable<IEntityList2>, System.Collections.IEnumerable
{
	private readonly System.Collections.Generic.List<IEntityList2> items;

	internal MtkCollection()
	{
		items = new System.Collections.Generic.List<IEntityList2>();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsEmpty()
	{
		// Count cannot be negative, so this is true only at zero.
		return Count <= 0;
	}

	public int Count
	{
		get
		{
			return items.Count;
		}
	}

	public bool IsReadOnly
	{
		get
		{
			return false;
		}
	}

	public IEntityList2 this[int index]
	{
		get
		{
			return items[index];
		}
		set
		{
			items[index] = value;
		}
	}

	/// <summary>
	/// The list is cleared before the visitor runs, so the visitor fills an empty collection and
	/// earlier items are lost.
	/// </summary>
	public void AcceptVisitor(IVisitor2 visitor)
	{
		items.Clear();
		visitor.Visit(this);
	}

	/// <summary>
	/// The new item is not added to the list. The caller must call Add.
	/// </summary>
	public IEntityList2 CreateItem()
	{
		return new NamedObject3();
	}

	/// <summary>
	/// Items whose IsFixedSize() returns true are skipped. Every other item has AddItem called with
	/// the visitor, in list order.
	/// </summary>
	public void VisitEach(IEntityVisitor3 visitor)
	{
		foreach (IEntityList2 item in items)
		{
			if (item.IsFixedSize())
			{
				continue;
			}
			item.AddItem(visitor);
		}
	}

	public System.Collections.Generic.IEnumerator<IEntityList2> GetEnumerator()
	{
		return items.GetEnumerator();
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public void Add(IEntityList2 item)
	{
		items.Add(item);
	}

	public void Clear()
	{
		items.Clear();
	}

	public bool Contains(IEntityList2 item)
	{
		return items.Contains(item);
	}

	public void CopyTo(IEntityList2[] array, int arrayIndex)
	{
		items.CopyTo(array, arrayIndex);
	}

	public bool Remove(IEntityList2 item)
	{
		return items.Remove(item);
	}

	public int IndexOf(IEntityList2 item)
	{
		return items.IndexOf(item);
	}

	public void Insert(int index, IEntityList2 item)
	{
		items.Insert(index, item);
	}

	public void RemoveAt(int index)
	{
		items.RemoveAt(index);
	}
}
internal sealed class HandlerFactory : IResolver3
{
	/// <summary>
	/// The name is compared against four resource strings in turn, and the first match decides the
	/// adapter. An unknown name returns null, so callers must check the result.
	/// </summary>
	public IDocumentReader CreateCell(string name, IStreamStore store)
	{
		if (name == ResourceStrings2.GetString(-923398861))
		{
			return new StreamAdapter(store);
		}
		if (name == ResourceStrings2.GetString(-923399348))
		{
			return new DwfStreamAdapter(store);
		}
		if (name == ResourceStrings2.GetString(-923392067))
		{
			return new EncodedStreamWriter(store);
		}
		if (name == ResourceStrings2.GetString(-923392102))
		{
			return new DocumentStreamAdapter(store);
		}
		return null;
	}
}
internal sealed class StateBinder : CodecBase4
{
	internal override StyledElement CreateEntity()
	{
		return new LevelOffsetPair();
	}

	/// <summary>
	/// This returns false without throwing when the state is null, the entity is not a
	/// LevelOffsetPair, or the header is null.
	/// </summary>
	internal override bool ReadEntity(IRenderState2 state, StyledElement entity)
	{
		if (state == null)
		{
			return false;
		}
		LevelOffsetPair pair = entity as LevelOffsetPair;
		if (pair == null)
		{
			return false;
		}
		if (state.GetHeader() == null)
		{
			return false;
		}
		try
		{
			// Two successive GetValue calls supply the level and then the offset, so their order
			// matters. If the second call throws, the level has already been set while the method
			// returns false.
			pair.SetLevel(state.GetHeader().GetValue());
			pair.SetOffset(state.GetHeader().GetValue());
		}
		catch (System.Exception)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// This copies the pair back into the state, offset first and then level. It does not check the
	/// header, unlike ReadEntity.
	/// </summary>
	internal override bool ProcessEntity(IRenderState2 state, StyledElement entity)
	{
		if (state == null)
		{
			return false;
		}
		LevelOffsetPair pair = entity as LevelOffsetPair;
		if (pair == null)
		{
			return false;
		}
		state.SetOffset(pair.GetOffset());
		state.SetLevel(pair.GetLevel());
		return true;
	}
}
