/// <summary>
/// Builds a table of contents from a database schema, groups metadata items with case-insensitive
/// lookup, caches fixed-size blocks and weakly held byte buffers, and walks the non-empty cells of
/// a worksheet. DbTocSource either borrows a caller's connection, which it leaves open, or builds
/// its own connections from a connection string whose provider key selects a DbProviderFactory. It
/// reads the table list once and reuses it for the item count and for page readers, which filter
/// the list by page index. BufferCache allocates its storage on the first write, so any read before
/// that is a miss. The cell enumerator steps row by row and skips empty cells and cells outside the
/// configured ranges.
/// </summary>
internal sealed class DbTocSource : DocumentBase
{
	private readonly string connectionString;

	private readonly System.Data.Common.DbProviderFactory providerFactory;

	private readonly System.Data.Common.DbConnection connection;

	/// <summary>
	/// Filled once by GetEncoding and never rebuilt, so tables created in the database afterwards
	/// do not appear.
	/// </summary>
	private System.Collections.Generic.List<GalnoRas.Parser.Data.TocItem> tocItems;

	/// <summary>
	/// Cached result of GetId, computed once from the cached list.
	/// </summary>
	private System.Nullable<int> itemCount;

	/// <summary>
	/// Borrows an existing connection: providerFactory stays null, so GetOpenConnection always
	/// returns this same object and GetEncoding never closes it.
	/// </summary>
	public DbTocSource(System.Data.Common.DbConnection connection, ByteCounter counter)
		: base(null, new ConversionContext(null, counter, null, null))
	{
		if (connection == null) {
			throw new System.ArgumentNullException(ResourceStrings.azv(844097794));
		}
		this.connection = connection;
		tocItems = null;
		connectionString = connection.ConnectionString;
		providerFactory = null;
	}

	/// <summary>
	/// The provider key must be present or ArgumentException is thrown. Its value picks the factory
	/// through DbProviderFactories, and setting the key to null removes it from the builder, so the
	/// stored string holds only the provider's own settings.
	/// </summary>
	public DbTocSource(string connectionString, ByteCounter counter)
		: base(null, new ConversionContext(null, counter, null, null))
	{
		if (connectionString == null) {
			throw new System.ArgumentNullException(ResourceStrings.azv(844097847));
		}
		tocItems = null;
		connection = null;
		System.Data.Common.DbConnectionStringBuilder builder = new System.Data.Common.DbConnectionStringBuilder();
		builder.ConnectionString = connectionString;
		if (!builder.ContainsKey(ResourceStrings.azv(844097848))) {
			throw new System.ArgumentException(ResourceStrings.azv(844097833));
		}
		providerFactory = System.Data.Common.DbProviderFactories.GetFactory(builder[ResourceStrings.azv(844097848)].ToString());
		builder[ResourceStrings.azv(844097848)] = null;
		this.connectionString = builder.ToString();
	}

	public bool HasProviderFactory()
	{
		return providerFactory != null;
	}

	/// <summary>
	/// Exact, case-sensitive comparison against three resource strings; any other name returns
	/// false.
	/// </summary>
	public override bool IsValid(string name)
	{
		return name == ResourceStrings.azv(844097990)
			|| name == ResourceStrings.azv(844097995)
			|| name == ResourceStrings.azv(844098040);
	}

	/// <summary>
	/// On the first call this counts the entries from GetEncoding and caches the count, so later
	/// calls do not touch the database.
	/// </summary>
	public override int GetId()
	{
		if (!itemCount.HasValue) {
			int count = 0;
			foreach (GalnoRas.Parser.Data.TocItem item in GetEncoding()) {
				count = count + 1;
			}
			itemCount = new System.Nullable<int>(count);
		}
		return itemCount.Value;
	}

	/// <summary>
	/// Produces one entry per row of the schema collection named by the resource string, each at
	/// depth 0, with the row's name column as text and its list position as page index, so the
	/// first table gets 0 and the second gets 1.
	/// </summary>
	public override System.Collections.Generic.IEnumerable<GalnoRas.Parser.Data.TocItem> GetEncoding()
	{
		if (tocItems == null) {
			tocItems = new System.Collections.Generic.List<GalnoRas.Parser.Data.TocItem>();
			System.Data.Common.DbConnection openConnection = GetOpenConnection();
			try {
				foreach (System.Data.DataRow row in openConnection.GetSchema(ResourceStrings.azv(844098018)).Rows) {
					string tableName = System.Convert.ToString(row[ResourceStrings.azv(844097937)]);
					tocItems.Add(new PageTocItem3(this, 0, tableName, new System.Nullable<int>(tocItems.Count)));
				}
			}
			finally {
				// Only a connection opened here is closed; a borrowed connection stays open for
				// its owner.
				if (connection == null) {
					openConnection.Close();
				}
			}
		}
		return tocItems;
	}

	/// <summary>
	/// A null pageIndex passes every table name, otherwise only the matching table. The flag given
	/// to the reader is true exactly when the connection is borrowed. For a string-configured
	/// source each call opens a fresh connection that this class does not close.
	/// </summary>
	public override System.IO.TextReader GetPageReader(System.Nullable<int> pageIndex, FlagsState options)
	{
		return new DatabaseRowReader(GetOpenConnection(), GetTableNames(pageIndex), !HasProviderFactory());
	}

	/// <summary>
	/// A borrowed connection is opened if its State is anything but Open and is then returned as
	/// is. Otherwise each call creates and opens a new connection, and closing it is left to the
	/// caller.
	/// </summary>
	public System.Data.Common.DbConnection GetOpenConnection()
	{
		if (connection != null) {
			if (connection.State != System.Data.ConnectionState.Open) {
				connection.Open();
			}
			return connection;
		}
		System.Data.Common.DbConnection newConnection = providerFactory.CreateConnection();
		newConnection.ConnectionString = connectionString;
		newConnection.Open();
		return newConnection;
	}

	/// <summary>
	/// Example: with tables at indices 0, 1 and 2 and pageIndex 1, only the second table's name is
	/// returned.
	/// </summary>
	private System.Collections.Generic.IList<string> GetTableNames(System.Nullable<int> pageIndex)
	{
		System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
		foreach (GalnoRas.Parser.Data.TocItem item in GetEncoding()) {
			if (!pageIndex.HasValue || pageIndex == item.PageIndex) {
				names.Add(item.Text);
			}
		}
		return names;
	}
}

/// <summary>
/// Keeps items in source order, plus a map keyed by the name upper-cased with the invariant
/// culture, so lookups by name ignore case.
/// </summary>
internal sealed class MetadataGroup
{
	private readonly ElementKind kind;

	private readonly string label;

	private readonly string detail;

	private readonly System.Collections.Generic.IList<GalnoRas.Parser.Data.MetadataItem> items;

	private readonly System.Collections.Generic.Dictionary<string, GalnoRas.Parser.Data.MetadataItem> itemsByName;

	/// <summary>
	/// A null label becomes empty, a null source gives an empty group, and null items are dropped.
	/// Two items whose names differ only in case both stay in the list, but the map keeps the later
	/// one, so GetCount can exceed the number of keys.
	/// </summary>
	public MetadataGroup(ElementKind kind, string label, string detail, System.Collections.Generic.IList<GalnoRas.Parser.Data.MetadataItem> source)
	{
		this.kind = kind;
		this.label = label == null ? string.Empty : label;
		this.detail = detail;
		items = new System.Collections.Generic.List<GalnoRas.Parser.Data.MetadataItem>();
		itemsByName = new System.Collections.Generic.Dictionary<string, GalnoRas.Parser.Data.MetadataItem>();
		if (source == null) {
			return;
		}
		foreach (GalnoRas.Parser.Data.MetadataItem item in source) {
			if (item != null) {
				items.Add(item);
				itemsByName[item.Name.ToUpperInvariant()] = item;
			}
		}
	}

	public ElementKind GetKind()
	{
		return kind;
	}

	public string GetLabel()
	{
		return label;
	}

	public string GetDetail()
	{
		return detail;
	}

	public int GetCount()
	{
		return items.Count;
	}

	public System.Collections.Generic.IEnumerable<string> GetKeys()
	{
		return itemsByName.Keys;
	}

	public GalnoRas.Parser.Data.MetadataItem this[int index]
	{
		get {
			if (index < 0 || index >= GetCount()) {
				throw new System.ArgumentOutOfRangeException(ResourceStrings.azv(844074615));
			}
			return items[index];
		}
	}

	/// <summary>
	/// Returns null for an unknown name; a null name throws from ToUpperInvariant.
	/// </summary>
	public GalnoRas.Parser.Data.MetadataItem FindItem(string name)
	{
		string key = name.ToUpperInvariant();
		if (!itemsByName.ContainsKey(key)) {
			return null;
		}
		return itemsByName[key];
	}

	/// <summary>
	/// Section and Table use a two-argument format when detail is non-empty and a label-only format
	/// otherwise; Value ignores detail; any other kind yields an empty string.
	/// </summary>
	public override string ToString()
	{
		switch (GetKind()) {
			default:
				break;
			case ElementKind.Section:
				if (!string.IsNullOrEmpty(GetDetail())) {
					return string.Format(ResourceStrings.azv(844074616), GetLabel(), GetDetail());
				}
				return string.Format(ResourceStrings.azv(844074603), GetLabel());
			case ElementKind.Table:
				if (!string.IsNullOrEmpty(GetDetail())) {
					return string.Format(ResourceStrings.azv(844074526), GetLabel(), GetDetail());
				}
				return string.Format(ResourceStrings.azv(844072869), GetLabel());
			case ElementKind.Value:
				return string.Format(ResourceStrings.azv(844072886), GetLabel());
		}
		return string.Empty;
	}
}

internal sealed partial class BufferCache
{
	/// <summary>
	/// Pool sized by the third setting; a slot's buffer is allocated on first use with the first
	/// setting's length.
	/// </summary>
	private CacheBlock[] blocks;

	/// <summary>
	/// Maps an offset to its slot. An evicted slot's entry is set to null rather than removed, and
	/// null entries are swept once the map grows past twice the pool size.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, CacheBlock> blocksByOffset;

	/// <summary>
	/// Volatile so that TryGet and TryRead can check it without the lock and miss quickly before
	/// the first write.
	/// </summary>
	private volatile bool initialized;

	private DisplaySettings settings;

	/// <summary>
	/// Buffers are held only weakly, so the garbage collector may drop them; recentBuffers keeps
	/// strong references to the last few used.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, System.WeakReference> buffers;

	private object buffersLock;

	/// <summary>
	/// Store prunes dead references once the map reaches this size; after pruning it becomes twice
	/// the live count, with a minimum of 10.
	/// </summary>
	private int buffersLimit;

	private object[] recentBuffers;

	private int recentIndex;

	private readonly object syncRoot = new object();

	public BufferCache(DisplaySettings settings)
	{
		this.settings = settings;
	}

	/// <summary>
	/// Double-checked initialization: the flag is set last, after every array exists, so a thread
	/// that sees true finds all fields ready.
	/// </summary>
	private void EnsureInitialized()
	{
		if (initialized) {
			return;
		}
		lock (syncRoot) {
			if (initialized) {
				return;
			}
			blocks = new CacheBlock[settings.GetThirdSetting()];
			for (int i = 0; i < settings.GetThirdSetting(); i++) {
				blocks[i] = new CacheBlock();
			}
			blocksByOffset = new System.Collections.Generic.Dictionary<int, CacheBlock>();
			buffers = new System.Collections.Generic.Dictionary<int, System.WeakReference>();
			buffersLock = new object();
			buffersLimit = settings.GetFourthSetting();
			recentBuffers = new object[settings.GetFifthSetting()];
			initialized = true;
		}
	}

	/// <summary>
	/// If the offset is already cached, only the slot's timestamp is updated from the incoming
	/// block and its data stays unchanged. Otherwise the least recently used slot is overwritten.
	/// </summary>
	public void Put(CacheBlock block)
	{
		EnsureInitialized();
		lock (syncRoot) {
			CacheBlock cached;
			if (blocksByOffset.TryGetValue(block.Offset, out cached) && cached != null) {
				cached.Timestamp = block.Timestamp;
				return;
			}
			// Linear scan for the oldest timestamp; on a tie the lowest index wins.
			int oldestIndex = 0;
			System.DateTime oldest = blocks[0].Timestamp;
			for (int i = 1; i < settings.GetThirdSetting(); i++) {
				if (blocks[i].Timestamp < oldest) {
					oldestIndex = i;
					oldest = blocks[i].Timestamp;
				}
			}
			cached = blocks[oldestIndex];
			if (cached.Buffer == null) {
				cached.Buffer = new byte[settings.GetFirstSetting()];
			}
			else {
				// Unlinks the evicted slot's old offset before the slot is reused.
				blocksByOffset[cached.Offset] = null;
			}
			CopyBlock(block, cached);
			blocksByOffset[cached.Offset] = cached;
			// Example: with 8 slots, null entries are swept when the map holds more than 16 keys.
			if (blocksByOffset.Count > settings.GetThirdSetting() * 2) {
				RemoveEmptyEntries();
			}
		}
	}

	private void RemoveEmptyEntries()
	{
		// Keys are collected first because a Dictionary cannot be modified while it is being
		// enumerated.
		System.Collections.Generic.Dictionary<int, CacheBlock> map = blocksByOffset;
		System.Collections.Generic.List<int> emptyKeys = new System.Collections.Generic.List<int>();
		foreach (System.Collections.Generic.KeyValuePair<int, CacheBlock> entry in map) {
			if (entry.Value == null) {
				emptyKeys.Add(entry.Key);
			}
		}
		foreach (int key in emptyKeys) {
			map.Remove(key);
		}
	}

	/// <summary>
	/// The caller's target must already hold a buffer of at least the first setting's length.
	/// Copying stamps the cached slot with the current time, which keeps often-read blocks from
	/// being evicted.
	/// </summary>
	public bool TryGet(int offset, ref CacheBlock target)
	{
		if (!initialized) {
			return false;
		}
		lock (syncRoot) {
			CacheBlock cached;
			if (!blocksByOffset.TryGetValue(offset, out cached) || cached == null) {
				return false;
			}
			CopyBlock(cached, target);
			return true;
		}
	}

	/// <summary>
	/// Always copies the full first-setting length, whatever Length says. The source is stamped
	/// with UtcNow first, so both blocks end with the same time.
	/// </summary>
	private void CopyBlock(CacheBlock source, CacheBlock target)
	{
		source.Timestamp = System.DateTime.UtcNow;
		target.Offset = source.Offset;
		target.Length = source.Length;
		target.Timestamp = source.Timestamp;
		System.Buffer.BlockCopy(source.Buffer, 0, target.Buffer, 0, settings.GetFirstSetting());
	}

	/// <summary>
	/// Ring of strong references: a buffer already present is not added again, otherwise it
	/// replaces the oldest entry. Example with 3 slots: A, B and C fill slots 0 to 2, then D
	/// replaces A in slot 0. Callers hold buffersLock.
	/// </summary>
	private void KeepAlive(object buffer)
	{
		for (int i = 0; i < recentBuffers.Length; i++) {
			if (recentBuffers[i] == buffer) {
				return;
			}
		}
		recentBuffers[recentIndex] = buffer;
		recentIndex++;
		if (recentIndex == recentBuffers.Length) {
			recentIndex = 0;
		}
	}

	/// <summary>
	/// Does nothing until the map reaches buffersLimit. Example: with a limit of 10 and 4 live
	/// entries, the map shrinks to 4 and the limit stays at max(8, 10) = 10; with 30 live entries
	/// the limit becomes 60.
	/// </summary>
	private void PruneDeadReferences()
	{
		if (buffers.Count >= buffersLimit) {
			System.Collections.Generic.Dictionary<int, System.WeakReference> alive = new System.Collections.Generic.Dictionary<int, System.WeakReference>();
			foreach (System.Collections.Generic.KeyValuePair<int, System.WeakReference> entry in buffers) {
				if (!entry.Value.IsAlive) {
					continue;
				}
				alive.Add(entry.Key, entry.Value);
			}
			buffers = alive;
			buffersLimit = System.Math.Max(alive.Count * 2, 10);
		}
	}

	/// <summary>
	/// A live buffer is replaced only when count exceeds its current length; a kept buffer keeps
	/// its old isPartial flag. This uses buffersLock, separate from the block lock, so the two
	/// caches do not block each other.
	/// </summary>
	public void Store(int key, byte[] data, int offset, int count, bool isPartial)
	{
		EnsureInitialized();
		lock (buffersLock) {
			System.WeakReference reference;
			BufferCache.CachedBuffer buffer = null;
			if (buffers.TryGetValue(key, out reference)) {
				buffer = reference.Target as BufferCache.CachedBuffer;
			}
			if (buffer != null) {
				if (buffer.Data.Length < count) {
					buffer.SetData(data, offset, count, isPartial);
				}
			}
			else {
				PruneDeadReferences();
				buffer = new BufferCache.CachedBuffer(data, offset, count, isPartial);
				buffers[key] = new System.WeakReference(buffer);
			}
			KeepAlive(buffer);
		}
	}

	/// <summary>
	/// Example: with 100 bytes stored and count 150, a partial buffer gives read = 100, while a
	/// complete buffer reports a miss. A buffer longer than count yields exactly count bytes.
	/// </summary>
	public bool TryRead(int key, byte[] buffer, int offset, int count, out int read)
	{
		read = 0;
		if (!initialized) {
			return false;
		}
		lock (buffersLock) {
			System.WeakReference reference;
			if (!buffers.TryGetValue(key, out reference)) {
				return false;
			}
			BufferCache.CachedBuffer cached = reference.Target as BufferCache.CachedBuffer;
			if (cached == null) {
				return false;
			}
			int length = cached.Data.Length;
			read = count;
			if (length < count) {
				if (!cached.IsPartial) {
					return false;
				}
				read = length;
			}
			System.Buffer.BlockCopy(cached.Data, 0, buffer, offset, read);
			KeepAlive(cached);
			return true;
		}
	}

	private sealed partial class CachedBuffer
	{
		public byte[] Data;

		public bool IsPartial;

		public CachedBuffer(byte[] data, int offset, int count, bool isPartial)
		{
			SetData(data, offset, count, isPartial);
		}
	}
}

/// <summary>
/// Yields non-empty cells in row-major order within the sheet's data bounds; a merged cell reports
/// its merged range's row and column counts.
/// </summary>
internal sealed class WorksheetCellEnumerator : System.Collections.Generic.IEnumerator<GalnoRas.Parser.Data.WorksheetCell>, System.IDisposable, System.Collections.IEnumerator
{
	private Aspose.Cells.Worksheet worksheet;

	private GalnoRas.Parser.Options.WorksheetOptions options;

	private GalnoRas.Parser.Data.WorksheetCell current;

	private int row;

	private int column;

	public WorksheetCellEnumerator(Aspose.Cells.Worksheet worksheet, GalnoRas.Parser.Options.WorksheetOptions options)
	{
		if (worksheet == null) {
			throw new System.ArgumentNullException(ResourceStrings.azv(844072898));
		}
		this.worksheet = worksheet;
		this.options = options;
		current = null;
		// A row or column of -1 marks that enumeration has not started.
		row = -1;
		column = -1;
	}

	public GalnoRas.Parser.Data.WorksheetCell Current
	{
		get {
			if (worksheet == null) {
				throw new System.ObjectDisposedException(ResourceStrings.azv(844072951));
			}
			return current;
		}
	}

	object System.Collections.IEnumerator.Current
	{
		get {
			return Current;
		}
	}

	public void Dispose()
	{
		worksheet = null;
		options = null;
	}

	/// <summary>
	/// The first call sets row to MinDataRow, and -1 there means the sheet has no data. Each step
	/// advances the column, wraps to MinDataColumn on the next row after MaxDataColumn, and ends
	/// after the last column of the last data row.
	/// </summary>
	public bool MoveNext()
	{
		if (row == -1) {
			row = worksheet.Cells.MinDataRow;
		}
		if (row == -1) {
			return false;
		}
		advance:
		if (column == -1) {
			column = worksheet.Cells.MinDataColumn;
		}
		else if (column < worksheet.Cells.MaxDataColumn) {
			column++;
		}
		else if (row < worksheet.Cells.MaxDataRow) {
			row++;
			column = worksheet.Cells.MinDataColumn;
		}
		else {
			return false;
		}
		Aspose.Cells.Cell cell = worksheet.Cells[row, column];
		Aspose.Cells.Range mergedRange = cell.GetMergedRange();
		int rowCount = mergedRange == null ? 1 : mergedRange.RowCount;
		int columnCount = mergedRange == null ? 1 : mergedRange.ColumnCount;
		if (string.IsNullOrEmpty(cell.DisplayStringValue)) {
			// Empty cells are skipped by moving on to the next position in the same call, so a
			// long run of empty cells uses no extra stack.
			goto advance;
		}
		// The whole merged span is tested, so a merged cell that starts outside a range but
		// reaches into it is still returned.
		if (!IsInRanges(row, column, rowCount, columnCount)) {
			goto advance;
		}
		current = new GalnoRas.Parser.Data.WorksheetCell(worksheet.Index, row, column, rowCount, columnCount, cell.DisplayStringValue);
		return true;
	}

	/// <summary>
	/// Null options accept every cell; otherwise a cell passes if its span overlaps some range on
	/// both axes, and an empty Ranges list rejects all cells. Example: a cell at row 3 spanning 2
	/// rows covers rows 3 and 4, so it overlaps a range whose MinRowIndex is 4.
	/// </summary>
	private bool IsInRanges(int rowIndex, int columnIndex, int rowCount, int columnCount)
	{
		if (options == null) {
			return true;
		}
		foreach (GalnoRas.Parser.Data.WorksheetRange range in options.Ranges) {
			bool rowsOverlap = rowIndex <= range.MaxRowIndex && rowIndex + rowCount - 1 >= range.MinRowIndex;
			bool columnsOverlap = columnIndex <= range.MaxColumnIndex && !(columnIndex + columnCount - 1 < range.MinColumnIndex);
			if (rowsOverlap & columnsOverlap) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The next MoveNext restarts from the first data cell; this does not undo Dispose.
	/// </summary>
	public void Reset()
	{
		current = null;
		row = -1;
		column = -1;
	}

	/// <summary>
	/// Each GetEnumerator call returns a new enumerator, so the sheet can be walked more than once.
	/// </summary>
	public sealed class WorksheetCellEnumerable : System.Collections.Generic.IEnumerable<GalnoRas.Parser.Data.WorksheetCell>, System.Collections.IEnumerable
	{
		private Aspose.Cells.Worksheet worksheet;

		private GalnoRas.Parser.Options.WorksheetOptions options;

		public WorksheetCellEnumerable(Aspose.Cells.Worksheet worksheet, GalnoRas.Parser.Options.WorksheetOptions options)
		{
			if (worksheet == null) {
				throw new System.ArgumentNullException(ResourceStrings.azv(844072921));
			}
			this.worksheet = worksheet;
			this.options = options;
		}

		public System.Collections.Generic.IEnumerator<GalnoRas.Parser.Data.WorksheetCell> GetEnumerator()
		{
			return new WorksheetCellEnumerator(worksheet, options);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
