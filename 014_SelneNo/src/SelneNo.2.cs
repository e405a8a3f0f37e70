/// <summary>
/// Walks a rectangular area in tiles and hands each tile to a target, shrinking the tile whenever
/// memory runs short, and also holds several small document-model types. Process validates the area
/// and can split it into single rows in a four-pass interlaced order. It then picks ProcessWithSink
/// when the target is an IPixelRowSink, which checks memory before each tile, or ProcessRegions
/// otherwise. Both loops share a TileCursor that tracks the current region, the row and column
/// offsets and the tile size. A failure shrinks the tile in place and retries it, first by height
/// and then, at one row, by halving the width, until no smaller tile is possible and an
/// OutOfMemoryException escapes. The remaining types cover a name-indexed item collection, a border
/// width shorthand expander, a writing-mode keyword table, and small filters and factories.
/// </summary>
internal sealed class TileProcessor
{
	/// <summary>
	/// Static, so every call shares it: it selects the policy from PolicyFactory.GetSharedPolicy
	/// that both the per-tile check and FindTileSize consult.
	/// </summary>
	public static MatchMode MemoryContext;

	/// <summary>
	/// Uses ProcessingType.Default, so the area is processed as one region with no interlaced
	/// split.
	/// </summary>
	public static void Process(SelneNo.Rectangle area, IRegionInvalidator target, IProgressSource2 progress)
	{
		Process(area, target, SelneNo.ProcessingType.Default, progress);
	}

	/// <summary>
	/// Returns one-pixel-high, full-width rows in four passes: rows that are 0 mod 8, then 4 mod 8,
	/// then 2 mod 4, then the odd rows. Each earlier pass goes to the front of the list in
	/// ascending order, so a top-0 area of height 8 gives rows 0, 4, 2, 6, 1, 3, 5, 7. Rows start
	/// at x = 0 and are numbered from 0, not from area.Left or area.Top.
	/// </summary>
	public static System.Collections.Generic.List<SelneNo.Rectangle> SplitInterlaced(SelneNo.Rectangle area)
	{
		int passCount;
		int bottom;
		int row;
		System.Collections.Generic.List<SelneNo.Rectangle> rows = new System.Collections.Generic.List<SelneNo.Rectangle>();
		int width = area.Width;
		int oddRow;
		int thirdPassRow;
		int secondPassRow;
		int firstPassRow;
		int height = area.Height;
		passCount = 0;
		bottom = area.Bottom;
		// passCount is how many passes have rows to emit. An area of 8 or more rows sets it to
		// four. A shorter one is scanned and keeps the deepest pass any of its rows belongs to,
		// and an odd row ends the scan because no pass is deeper.
		if (area.Height >= 8) {
			passCount = 4;
		}
		else {
			for (row = area.Top; row < bottom; row++) {
				if (row % 2 == 1) {
					passCount = 4;
					break;
				}

				if (row % 4 == 2) {
					passCount = 3;
				}
				else {
					int phase = row % 8;
					if (phase == 4) {
						passCount = System.Math.Max(passCount, 2);
					}
					else if (phase == 0) {
						passCount = System.Math.Max(passCount, 1);
					}
				}
			}
		}

		// The odd-row pass is bounded by area.Bottom; after it, and after each later pass, the
		// bound becomes area.Height.
		if (passCount == 4) {
			for (oddRow = 1; oddRow < bottom; oddRow += 2) {
				rows.Add(new SelneNo.Rectangle(0, oddRow, width, 1));
			}

			bottom = height;
		}

		if (passCount >= 3) {
			// insertIndex keeps this pass's rows in ascending order while placing them all ahead
			// of the rows already added by deeper passes.
			int insertIndex = 0;
			for (thirdPassRow = 2; thirdPassRow < bottom; thirdPassRow += 4) {
				rows.Insert(insertIndex++, new SelneNo.Rectangle(0, thirdPassRow, width, 1));
			}

			bottom = height;
		}

		if (passCount >= 2) {
			int insertIndex = 0;
			for (secondPassRow = 4; secondPassRow < bottom; secondPassRow += 8) {
				rows.Insert(insertIndex++, new SelneNo.Rectangle(0, secondPassRow, width, 1));
			}

			bottom = height;
		}

		if (passCount >= 1) {
			int insertIndex = 0;
			for (firstPassRow = 0; firstPassRow < bottom; firstPassRow += 8) {
				rows.Insert(insertIndex++, new SelneNo.Rectangle(0, firstPassRow, width, 1));
			}
		}

		return rows;
	}

	private static void Process(SelneNo.Rectangle area, IRegionInvalidator target, SelneNo.ProcessingType processingType, IProgressSource2 progress)
	{
		IPixelRowSink sink;
		// Both argument checks run before any splitting, so an empty or negatively placed area
		// throws instead of yielding no regions.
		if (target == null) {
			throw new System.ArgumentNullException(StringDecoder.DecodeString(312914733));
		}

		if (area.Width <= 0 || area.Height <= 0 || area.Left < 0 || area.Top < 0) {
			throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312914720), StringDecoder.DecodeString(312914743));
		}

		System.Collections.Generic.List<SelneNo.Rectangle> regions;
		// Interlaced8 replaces the area with single rows; every other processing type keeps it as
		// one region.
		if (processingType == SelneNo.ProcessingType.Interlaced8) {
			regions = SplitInterlaced(area);
		}
		else {
			regions = new System.Collections.Generic.List<SelneNo.Rectangle>() { area };
		}

		// Targets that also implement IPixelRowSink get the memory-checked loop; other targets
		// shrink tiles only in reaction to exceptions.
		sink = target as IPixelRowSink;
		if (sink != null) {
			ProcessWithSink(sink, regions, progress);
		}
		else {
			ProcessRegions(target, regions, progress);
		}
	}

	/// <summary>
	/// Each round either processes the current tile and advances, or shrinks the tile and retries
	/// the same position. The loop ends only when every region is covered, or when a shrink is
	/// impossible and Reduce throws OutOfMemoryException out of the method. Progress is raised once
	/// per attempt, retries included, against a total of regions.Count.
	/// </summary>
	private static void ProcessWithSink(IPixelRowSink sink, System.Collections.Generic.IList<SelneNo.Rectangle> regions, IProgressSource2 progress)
	{
		TileProcessor.TileCursor cursor;
		ulong requiredMemory;
		bool canAllocate;
		SelneNo.Multithreading.IInterruptMonitor monitor = SelneNo.Multithreading.InterruptMonitor.ThreadLocalInstance;
		cursor = new TileProcessor.TileCursor(regions);
		SelneNo.Rectangle tile;
		ulong memoryLimit;
		ProgressHandlerWrapper2 progressHandler = ProgressHandlerWrapper2.Create(regions.Count, progress);
		while (!cursor.IsDone()) {
			// The interrupt flag is checked only between attempts, not while a tile is being
			// processed.
			if (monitor != null && monitor.IsInterrupted) {
				throw new SelneNo.CoreExceptions.OperationInterruptedException(StringDecoder.DecodeString(312532393));
			}

			ProgressTracker.TryRaiseProgressEvent(progressHandler, SelneNo.ProgressManagement.EventType.RelativeProgress);
			tile = cursor.GetCurrentTile();
			try {
				// The memory check runs before each tile. A positive limit from the manager is a
				// hard cap. Exceeding it fails the tile like a refused allocation.
				requiredMemory = sink.__n9bc21795b6882e408dd8c66e(tile);
				memoryLimit = (ulong)sink.MemoryMgr.cqli(sink);
				if (memoryLimit > 0 && memoryLimit < requiredMemory) {
					canAllocate = false;
				}
				else {
					// The shared policy is asked about requiredMemory only when the manager's cap
					// is zero or large enough.
					canAllocate = PolicyFactory.GetSharedPolicy(MemoryContext).__ncf7116501311d386777af11e(requiredMemory);
				}

				if (canAllocate) {
					sink.__ncde202f9ef21f9d6f31775b1(tile);
					cursor.Advance();
					// After a success, the next refusal probes a fresh size with FindTileSize
					// instead of just stepping down with Reduce.
					cursor.MarkRetryable();
				}
				else {
					// A refusal processes nothing this round and leaves the cursor on the same
					// tile with a smaller size.
					cursor.FindTileSize(sink);
				}

				// Runs after both outcomes, but is skipped when either catch below handles an
				// exception.
				sink.MemoryMgr.cqmi();
			}
			catch (SelneNo.CoreExceptions.LimitMemoryException limitException) {
				// The exception supplies the divisor: a 200-row tile with factor 4 retries at 50
				// rows.
				cursor.ReduceByFactor((int)limitException.ReduceMemoryFactor);
			}
			catch (System.OutOfMemoryException) {
				// Collects garbage, then retries at a quarter of the failed height. A 10-row tile
				// retries at 2 rows, and a 3-row tile retries at 1, which also switches the cursor
				// to column splitting.
				System.GC.Collect();
				cursor.Reduce(System.Math.Max(tile.Height / 4, 1));
			}
		}

		// Reached only when the loop finishes; an exception thrown out of the loop skips it.
		sink.MemoryMgr.cqlj(sink);
	}

	/// <summary>
	/// Same tiling loop without a memory check: the target is simply tried, and only an exception
	/// shrinks the tile.
	/// </summary>
	private static void ProcessRegions(IRegionInvalidator target, System.Collections.Generic.IList<SelneNo.Rectangle> regions, IProgressSource2 progress)
	{
		SelneNo.Multithreading.IInterruptMonitor monitor = SelneNo.Multithreading.InterruptMonitor.ThreadLocalInstance;
		TileProcessor.TileCursor cursor = new TileProcessor.TileCursor(regions);
		ProgressHandlerWrapper2 progressHandler = ProgressHandlerWrapper2.Create(regions.Count, progress);
		while (!cursor.IsDone()) {
			if (monitor != null && monitor.IsInterrupted) {
				throw new SelneNo.CoreExceptions.OperationInterruptedException(StringDecoder.DecodeString(312610945));
			}

			ProgressTracker.TryRaiseProgressEvent(progressHandler, SelneNo.ProgressManagement.EventType.RelativeProgress);
			SelneNo.Rectangle tile = cursor.GetCurrentTile();
			try {
				target.__ncde202f9ef21f9d6f31775b1(tile);
				cursor.Advance();
			}
			catch (SelneNo.CoreExceptions.LimitMemoryException limitException) {
				cursor.ReduceByFactor((int)limitException.ReduceMemoryFactor);
			}
			catch (System.OutOfMemoryException) {
				System.GC.Collect();
				// Retries at the failed height divided by 2.5, rounded with Math.Round and kept at
				// least 1: 10 rows retry at 4, 5 rows at 2, 1 row at 1.
				cursor.Reduce((int)System.Math.Max(System.Math.Round(tile.Height / 2.5), 1));
			}
		}
	}

	/// <summary>
	/// Tracks progress through a fixed list of regions. In row mode a tile is tileHeight rows at
	/// full width, stepping down the region. Once the height reaches one it switches to column
	/// mode, where tiles are one row high and tileWidth wide, stepping across and then down. The
	/// current size carries over to later regions rather than being reset.
	/// </summary>
	private sealed class TileCursor
	{
		private readonly SelneNo.Rectangle[] tiles;
		private bool sizeProbed;
		private bool splitByWidth;
		/// <summary>
		/// Set once the tile cannot get smaller; the next Reduce then throws OutOfMemoryException.
		/// </summary>
		private bool cannotReduce;
		private int tileHeight;
		private int tileWidth;
		private int tileIndex;
		private int rowOffset;
		private int columnOffset;

		public TileCursor(SelneNo.Rectangle area)
		{
			tiles = new SelneNo.Rectangle[] { area };
			Initialize();
		}

		public TileCursor(System.Collections.Generic.IList<SelneNo.Rectangle> areas)
		{
			tiles = new SelneNo.Rectangle[areas.Count];
			ArrayUtils.CopyElements(areas, tiles, tiles.Length);
			Initialize();
		}

		public int GetTileCount()
		{
			return this.tiles.Length;
		}

		public bool IsDone()
		{
			return tileIndex >= GetTileCount();
		}

		public SelneNo.Rectangle GetCurrentTile()
		{
			SelneNo.Rectangle area = this.tiles[this.tileIndex];
			// Clips the tile to what remains of the region: with tileHeight 64 and 100 rows, the
			// second tile at offset 64 is 36 rows high.
			return new SelneNo.Rectangle(area.Left + columnOffset, area.Top + rowOffset, System.Math.Min(area.Width - columnOffset, tileWidth), System.Math.Min(area.Height - rowOffset, tileHeight));
		}

		public bool Advance()
		{
			if (IsDone()) {
				return false;
			}

			SelneNo.Rectangle area = tiles[tileIndex];
			// In column mode rowOffset moves by one because tiles are one row high there, and
			// finishing a row wraps back to column 0.
			if (this.splitByWidth) {
				columnOffset += tileWidth;
				if (this.columnOffset >= area.Width) {
					rowOffset++;
					this.columnOffset = 0;
					if (this.rowOffset >= area.Height) {
						this.tileIndex++;
						this.rowOffset = 0;
						return !IsDone();
					}
				}
			}
			else {
				rowOffset += tileHeight;
				// Row-mode tiles always start at column 0.
				columnOffset = 0;
				if (this.rowOffset >= area.Height) {
					this.tileIndex++;
					this.rowOffset = 0;
					return !IsDone();
				}
			}

			return true;
		}

		public void Reduce()
		{
			Reduce(1);
		}

		public void Reduce(int newHeight)
		{
			// In row mode the given height is taken as it is, and a height of 1 switches to column
			// mode with the width unchanged. Each shrink in that mode halves the width, so 37
			// becomes 18, 9, 4, 2, 1, and at 1 the cursor is marked unable to shrink.
			if (this.cannotReduce) {
				throw new System.OutOfMemoryException();
			}

			if (!this.splitByWidth) {
				this.splitByWidth = newHeight == 1;
				this.tileHeight = newHeight;
			}
			else {
				this.tileWidth = System.Math.Max(this.tileWidth / 2, 1);
				if (this.tileWidth == 1) {
					this.cannotReduce = true;
				}
			}
		}

		public void ReduceByFactor(int factor)
		{
			SelneNo.Rectangle tile;
			int minimumHeight = 1;
			// Divides the current clipped height, not tileHeight, using integer division with a
			// floor of 1.
			int newHeight = System.Math.Max(minimumHeight, (tile = GetCurrentTile()).Height / factor);
			Reduce(newHeight);
		}

		public void FindTileSize(IPixelRowSink sink)
		{
			// If a probe was already done with no success since, a further refusal just calls
			// Reduce(), which drops straight to one row or halves the width.
			if (this.sizeProbed) {
				Reduce();
				return;
			}

			int width;
			int height;
			ulong memoryLimit;
			bool heightFits;
			bool widthFits;
			ulong heightMemory;
			ulong widthMemory;
			long limit;
			SelneNo.Rectangle tile = GetCurrentTile();
			ulong rowMemory = sink.__n897a7b24ed3b6257acc46211(tile);
			ulong columnMemory = sink.__n5bc33903ab9f600de5753979();
			height = tile.Height;
			width = tile.Width;
			// Halves the height until the shared policy and the manager's cap accept rowMemory
			// times that height, so 100 rows try 50, 25, 12, 6, 3, 1. At one row it turns to
			// halving the width, costed at columnMemory per column, and there the policy is asked
			// before the cap.
			do {
				if (height > 1) {
					height /= 2;
					heightMemory = rowMemory * (ulong)height;
					memoryLimit = (ulong)sink.MemoryMgr.cqli(sink);
					if (memoryLimit > 0) {
						if (memoryLimit < heightMemory) {
							heightFits = false;
						}
						else {
							heightFits = PolicyFactory.GetSharedPolicy(TileProcessor.MemoryContext).__ncf7116501311d386777af11e(heightMemory);
						}
					}
					else {
						heightFits = PolicyFactory.GetSharedPolicy(TileProcessor.MemoryContext).__ncf7116501311d386777af11e(heightMemory);
					}

					if (!heightFits) {
						continue;
					}

					this.tileHeight = height;
					break;
				}

				// Reaching a single row switches the cursor to column mode before any width is
				// tried.
				if (!this.splitByWidth) {
					this.tileHeight = 1;
					this.splitByWidth = true;
				}

				if (width > 1) {
					width /= 2;
					if (width >= 1) {
						widthMemory = columnMemory * (ulong)width;
						widthFits = PolicyFactory.GetSharedPolicy(TileProcessor.MemoryContext).__ncf7116501311d386777af11e(widthMemory);
						if (widthFits) {
							limit = sink.MemoryMgr.cqli(sink);
							if (limit > 0 && (ulong)limit < widthMemory) {
								widthFits = false;
							}
						}

						if (!widthFits) {
							continue;
						}

						this.tileWidth = width;
						break;
					}

					this.cannotReduce = true;
					break;
				}

				this.cannotReduce = true;
				break;
			}
			while (height > 1 || width > 1);
			// Marks the probe as done, so later refusals step down with Reduce until MarkRetryable
			// clears the flag.
			this.sizeProbed = true;
		}

		public void MarkRetryable()
		{
			this.sizeProbed = false;
		}

		private void Initialize()
		{
			sizeProbed = false;
			splitByWidth = false;
			cannotReduce = false;
			tileHeight = 0;
			tileWidth = 0;
			// Starts with the largest height and width among all regions, so before any shrink
			// each tile is its whole region after clipping.
			foreach (SelneNo.Rectangle area in tiles) {
				if (area.Height > this.tileHeight) {
					tileHeight = area.Height;
				}

				if (area.Width > this.tileWidth) {
					tileWidth = area.Width;
				}
			}

			// A one-pixel region cannot be split, so it starts out unable to shrink; the long cast
			// keeps the product of large dimensions from overflowing int.
			cannotReduce = tileWidth * (long)this.tileHeight == 1;
			tileIndex = 0;
			rowOffset = 0;
			columnOffset = 0;
		}
	}
}
/// <summary>
/// Handles TaggedNode scene nodes: it recognises them, creates a new one when reading, and writes
/// nothing for them.
/// </summary>
internal sealed class ItemFactory5 : ElementWriter2
{
	[System.Runtime.CompilerServices.SpecialName]
	protected override string __n0f27a22bbffcad1f005223ae()
	{
		return StringDecoder.DecodeString(312808603);
	}

	public override bool IsApplicable(SceneNode node)
	{
		return node is TaggedNode;
	}

	protected override void WriteElement(SceneNode node, LazyPackageReader reader)
	{
	}

	protected override SceneNode CreateElement(ConfigReader reader)
	{
		return new TaggedNode();
	}
}
internal sealed class PipelineFactory
{
	/// <summary>
	/// Returns a new ParseContext on every call; nothing is cached.
	/// </summary>
	public IDocumentLoader2 CreatePipeline(IPropertyContainer container, IResourceDescriptor descriptor)
	{
		return new ParseContext(container, descriptor);
	}
}
/// <summary>
/// Matches when the display scaling size equals the size read from the value at construction, using
/// exact float equality. The constructor casts value to SizedOperand, so any other value type
/// throws InvalidCastException.
/// </summary>
internal sealed class ValueMatchFilter3 : NamedCodecBase
{
	private float expectedValue;

	public ValueMatchFilter3(string name, ValueBase value) : base(name, value)
	{
		expectedValue = ((SizedOperand)value).__nad2d6755538321981e5f2af1(28);
	}

	public override bool MatchesValue(DisplaySettings settings)
	{
		return settings.GetScaling().GetSize() == expectedValue;
	}
}
/// <summary>
/// Keeps items in insertion order and finds them by linear scan, comparing names with the
/// comparison given at construction. Lookups return the first match, or null when nothing matches.
/// The explicit guk members forward to the public methods and cast BaseNode arguments to TItem.
/// </summary>
internal sealed class NamedItemCollection3<TItem> : guk, System.Collections.Generic.IEnumerable<BaseNode> where TItem : class, BaseNode
{
	private System.Collections.Generic.List<TItem> items;
	private readonly System.StringComparison comparison;

	public NamedItemCollection3(System.StringComparison comparison)
	{
		this.comparison = comparison;
		items = new System.Collections.Generic.List<TItem>();
	}

	internal int IndexOfName(string name)
	{
		for (int count = Count(), index = 0; index < count; index++) {
			if (items[index].__n4a7564c1716f5164cbd92157().Equals(name, comparison)) {
				return index;
			}

			continue;
		}

		return -1;
	}

	internal int IndexOfQualifiedName(string name, string qualifier)
	{
		for (int count = Count(), index = 0; index < count; index++) {
			TItem item = this.items[index];
			if (item.__na78af494edecc66dde0e340c().Equals(name, comparison)) {
				// When qualifier equals the fixed StringDecoder string, only the name must match;
				// otherwise the qualifier member must match too.
				if (qualifier == StringDecoder.DecodeString(312690867) || item.__n80430bd9447d6ffd7b8a6421().Equals(qualifier, comparison)) {
					return index;
				}
			}
		}

		return -1;
	}

	protected void OnItemAdded(TItem item)
	{
	}

	protected TItem RemoveAtIndex(int index)
	{
		TItem removed = this.items[index];
		this.items.RemoveAt(index);
		OnItemRemoved(removed);
		return removed;
	}

	/// <summary>
	/// Keeps the position: the old item is removed, the new one is inserted at the same index, and
	/// the removed item is returned.
	/// </summary>
	internal TItem ReplaceAt(int index, TItem item)
	{
		TItem previous = RemoveAtIndex(index);
		InsertAt(index, item);
		OnItemAdded(item);
		return previous;
	}

	internal TItem InsertAt(int index, TItem item)
	{
		this.items.Insert(index, item);
		OnItemAdded(item);
		return item;
	}

	protected void OnItemRemoved(TItem item)
	{
	}

	BaseNode guk.__n4266689454df8842983ed73d(string name)
	{
		return FindByNameItem(name);
	}

	BaseNode guk.__n584853d92e6365696ca5504a(BaseNode item)
	{
		return SetItem((TItem)item);
	}

	BaseNode guk.__n071a77663371e09d41454e2e(string name)
	{
		return RemoveByName(name);
	}

	BaseNode guk.__n2469a711cd27b62be44d6448(string qualifier, string name)
	{
		return FindByQualifiedName(qualifier, name);
	}

	BaseNode guk.__nf71b704bc2b7a937e76c0c37(string qualifier, string name)
	{
		return RemoveByQualifiedName(qualifier, name);
	}

	BaseNode guk.__nc7f687a49aaedbee4bd9552a(BaseNode item)
	{
		return RemoveItem((TItem)item);
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return GetItemEnumerator();
	}

	public TItem Append(TItem item)
	{
		this.items.Add(item);
		OnItemAdded(item);
		return item;
	}

	public TItem FindByNameItem(string name)
	{
		int index = IndexOfName(name);
		if (index >= 0) {
			return items[index];
		}

		return null;
	}

	/// <summary>
	/// Adds or replaces by name. A new name is appended and null is returned; an existing one is
	/// replaced in place and the previous item is returned. A null item is ignored.
	/// </summary>
	public TItem SetItem(TItem item)
	{
		if (item == null) {
			return null;
		}

		int index = IndexOfName(item.__n4a7564c1716f5164cbd92157());
		if (index == -1) {
			Append(item);
			return null;
		}

		return ReplaceAt(index, item);
	}

	public TItem RemoveByName(string name)
	{
		int index = IndexOfName(name);
		if (index >= 0) {
			return RemoveAtIndex(index);
		}

		return null;
	}

	public TItem FindByQualifiedName(string qualifier, string name)
	{
		// IndexOfQualifiedName takes the name first, so the arguments are passed in the reverse of
		// this method's order.
		int index = IndexOfQualifiedName(name, qualifier);
		if (index >= 0) {
			return items[index];
		}

		return null;
	}

	/// <summary>
	/// Matches on both the item's name and qualifier members. Like SetItem, it replaces a match in
	/// place or appends the item when none is found, and returns the replaced item or null.
	/// </summary>
	public TItem RemoveItem(TItem item)
	{
		if (item == null) {
			return null;
		}

		int index = IndexOfQualifiedName(item.__na78af494edecc66dde0e340c(), item.__n80430bd9447d6ffd7b8a6421());
		if (index == -1) {
			Append(item);
			return null;
		}

		return ReplaceAt(index, item);
	}

	public TItem RemoveByQualifiedName(string qualifier, string name)
	{
		int index = IndexOfQualifiedName(name, qualifier);
		if (index >= 0) {
			return RemoveAtIndex(index);
		}

		return null;
	}

	System.Collections.Generic.IEnumerator<BaseNode> System.Collections.Generic.IEnumerable<BaseNode>.GetEnumerator()
	{
		return ItemEnumerator.Wrap(GetItemEnumerator());
	}

	public System.Collections.Generic.IEnumerator<TItem> GetItemEnumerator()
	{
		return this.items.GetEnumerator();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int Count()
	{
		// Treats a missing list as empty.
		if (this.items != null) {
			return this.items.Count;
		}

		return 0;
	}

	BaseNode guk.this[int index] {
		get {
			return this[index];
		}
	}

	/// <summary>
	/// Returns null for an out-of-range index instead of throwing.
	/// </summary>
	[System.Runtime.CompilerServices.IndexerName("cyoa")]
	public TItem this[int index] {
		get {
			if (index < 0 || index >= this.items.Count) {
				return null;
			}

			return items[index];
		}
	}

	/// <summary>
	/// Adapts the list enumerator to IEnumerator&lt;BaseNode&gt;; every call goes straight to the
	/// wrapped enumerator.
	/// </summary>
	internal sealed class ItemEnumerator : System.Collections.Generic.IEnumerator<BaseNode>
	{
		private System.Collections.Generic.IEnumerator<TItem> inner;

		private ItemEnumerator(System.Collections.Generic.IEnumerator<TItem> inner)
		{
			this.inner = inner;
		}

		public static NamedItemCollection3<TItem>.ItemEnumerator Wrap(System.Collections.Generic.IEnumerator<TItem> inner)
		{
			return new NamedItemCollection3<TItem>.ItemEnumerator(inner);
		}

		public bool MoveNext()
		{
			return inner.MoveNext();
		}

		public void Reset()
		{
			inner.Reset();
		}

		public void Dispose()
		{
			inner.Dispose();
		}

		public BaseNode Current {
			get {
				return (BaseNode)inner.Current;
			}
		}

		object System.Collections.IEnumerator.Current {
			get {
				return Current;
			}
		}
	}
}
internal sealed class WidthFitFilter : WidthMatchRule
{
	public override bool Matches(DisplaySettings settings)
	{
		// Matches when the cached node size is at most the minimum width in the display settings;
		// equal values match.
		return GetNodeCache().GetSize() <= settings.GetMinimumSize().Width;
	}
}
internal sealed class ColorModelInfo2 : ValueNodeBase
{
	private bool isFirstKind;
	private bool isSecondKind;
	private int valueCode;

	/// <summary>
	/// Exactly one outcome is set. Either a flag is set because value is one of the two catalog
	/// values, compared by reference, or valueCode is taken from value read as a CSS length through
	/// an int cast. In the flag cases valueCode stays 0.
	/// </summary>
	private ColorModelInfo2(ValueBase value) : base(value)
	{
		if ((object)ValueCatalog.StandardProperties.bvkw == (object)value) {
			isFirstKind = true;
		}
		else if ((object)ValueCatalog.StandardProperties.bvmo == (object)value) {
			isSecondKind = true;
		}
		else {
			valueCode = (int)CssLength.FromCssValue((UnsupportedDataReader)value).GetSize();
		}
	}

	internal static ColorModelInfo2 Create(ValueBase value)
	{
		return new ColorModelInfo2(value);
	}

	public bool IsFirstKind()
	{
		return this.isFirstKind;
	}

	public bool IsSecondKind()
	{
		return this.isSecondKind;
	}

	public int GetValueCode()
	{
		return this.valueCode;
	}
}
[Tag]
internal sealed class FontDefaults
{
	/// <summary>
	/// Primary and secondary names come from the same StringDecoder id, so they hold the same
	/// string.
	/// </summary>
	public static readonly string PrimaryFontName = StringDecoder.DecodeString(312607342);
	public static readonly string SecondaryFontName = StringDecoder.DecodeString(312607342);
	public static readonly string SymbolFontName = StringDecoder.DecodeString(312607308);
	public static readonly int TitleFontSize = 26;
	public static readonly int LabelFontSize = 11;
}
internal sealed class BorderWidthStyle : PropertyBinderBase
{
	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return StringDecoder.DecodeString(312701513);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetKind()
	{
		return CssProperty.BorderWidth;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsEmptyAllowed()
	{
		return false;
	}

	public override void ApplyValue(ParseContext context, IPropertyWriter writer, Context2 value, bool important)
	{
		System.Collections.Generic.IList<Context2> values = ExpressionNode.Detach(value);
		// Expands one to three values to four by repeating earlier ones: a gives a a a a, a b
		// gives a b a b, a b c gives a b c b, and four stay as they are. More than four values
		// throw the exception that CreateFontFromObject builds from the fifth.
		switch (values.Count) {
		default:
			break;
		case 1:
			values.Add(values[0]);
			values.Add(values[0]);
			values.Add(values[0]);
			break;
		case 2:
			values.Add(values[0]);
			values.Add(values[1]);
			break;
		case 3:
			values.Add(values[1]);
			break;
		}

		if (values.Count > 4) {
			throw CreateFontFromObject(values[4]);
		}

		// Each of the four properties receives one expanded value in index order, all with the
		// same important flag.
		writer.WriteProperty(StringDecoder.DecodeString(312701675), values[0], important);
		writer.WriteProperty(StringDecoder.DecodeString(312701682), values[1], important);
		writer.WriteProperty(StringDecoder.DecodeString(312701595), values[2], important);
		writer.WriteProperty(StringDecoder.DecodeString(312701601), values[3], important);
	}
}
internal sealed class WritingModeProperty : NamedValueReader
{
	/// <summary>
	/// Built once in the static constructor and shared by all instances; it maps three keyword
	/// strings to catalog values.
	/// </summary>
	private static Registry<ValueBase> lookup;

	static WritingModeProperty()
	{
		lookup = new Registry<ValueBase>();
		lookup.ceqf(StringDecoder.DecodeString(312701224), ValueCatalog.StandardProperties.bvsv);
		lookup.ceqf(StringDecoder.DecodeString(312701236), ValueCatalog.StandardProperties.bvsw);
		lookup.ceqf(StringDecoder.DecodeString(312701122), ValueCatalog.StandardProperties.bvsx);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return StringDecoder.DecodeString(312676531);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetKind()
	{
		return CssProperty.WritingMode;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsEmptyAllowed()
	{
		return true;
	}

	/// <summary>
	/// Returns the same catalog value that the first lookup entry maps to.
	/// </summary>
	public override ValueBase CreateRoot()
	{
		return ValueCatalog.StandardProperties.bvsv;
	}

	public override Registry<ValueBase> GetLookup()
	{
		return lookup;
	}
}
