/*
 * Reads a chunked binary drawing document into a CdrDocument tree of pages and objects, loading
 * most page content only on demand. The constructor detects the container kind from the stream's
 * first four bytes. ReadDocument then optionally opens archive side streams, builds a
 * CdrBinaryReader, gets the version, and calls ParseDocument, which walks chunks through
 * ReadObjects and ReadObject and recurses into list chunks through ReadContainer. A page chunk
 * whose Id is above 0 is only recorded in pages with its reader and position; LoadPage later seeks
 * back and reads it. Reading shares the currentPage, tagCounter, isLoadingPage and Version state,
 * and the disposables list holds chunk streams until ReloadPage cleanup or disposal.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using SelneNo;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.ImageLoadOptions;

/// <summary>
/// Load context
/// </summary>
internal sealed class CdrReader : DisposableObject
{
	#region Members

	/// <summary>
	/// Assigned by the constructor. ReloadPage rewinds it and restores its position, and
	/// SourceBytes copies it whole.
	/// </summary>
	internal Stream SourceStream;

	internal CdrLoadOptions LoadOptions;

	internal int ChunkLevel;

	/// <summary>
	/// Reset to 0 at the start of each LoadPage call.
	/// </summary>
	internal int PageDepth;

	/// <summary>
	/// List of IDisposable objects.
	/// </summary>
	readonly List<IDisposable> disposables = new List<IDisposable>();

	/// <summary>
	/// Filled by LoadArchiveStreams, keyed by archive folder name, and handed to the CdrDocument.
	/// Its entries are disposed in ReleaseManagedResources.
	/// </summary>
	private StreamContainerMap streamContainers = new StreamContainerMap();

	/// <summary>
	/// Set from DetectContainerType: 0 opens the stream as an archive, 1 reads it directly, and -1
	/// makes CreateReader return null.
	/// </summary>
	private int containerType = -1;

	private ObjectFactory10 objectFactory = new ObjectFactory10();

	private MemoryTracker memoryTracker;

	/// <summary>
	/// Ordinal given to each layer-like chunk on the current page. It is reset per page, so
	/// ChildMatcher can pair chunks at the same position on different pages.
	/// </summary>
	private int tagCounter;

	/// <summary>
	/// True only while LoadPage reads a page, so a nested page chunk aborts the read.
	/// </summary>
	private bool isLoadingPage;

	private bool skipPageObjects;

	private bool hasPageIndex;

	/// <summary>
	/// First set from stream detection, but a version list chunk met during parsing overwrites it.
	/// </summary>
	private int version;

	private int bitDepth;

	private CdrDocument document;

	private short layoutMajor;

	private short layoutMinor;

	#endregion Members

	/// <summary>
	/// Preview stream.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Stream previewStream;

	/// <summary>
	/// Objects dictionary.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Dictionary<int, PageEntry> pages = new Dictionary<int, PageEntry>();

	/// <summary>
	/// List of external objects.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	List<CdrBinaryReader> externalReaders = new List<CdrBinaryReader>();

	/// <summary>
	/// Gets or sets preview as byte array
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	byte[] PageBuffer
	{
		get
		{
			// Copies the whole preview stream and restores its position, so callers do not disturb
			// readers using the stream.
			if (previewStream == null)
				return null;

			var res = new byte[previewStream.Length];

			var pp = previewStream.Position;
			previewStream.Position = 0;
			previewStream.Read(res, 0, (int)previewStream.Length);
			previewStream.Position = pp;

			return res;
		}
		set
		{
			// A null value keeps the current stream. Otherwise a new temp stream replaces it, and
			// its position stays at the end of the written data.
			if (value != null)
			{
				previewStream = new TempFileStream();
				previewStream.Write(value, 0, value.Length);
			}
		}
	}

	/// <summary>
	/// Current page.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CdrPage currentPage;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private byte[] SourceBytes
	{
		// Uses the same copy-and-restore pattern as PageBuffer, applied to SourceStream.
		get
		{
			if (SourceStream == null)
				return null;

			var res = new byte[SourceStream.Length];

			var pp = SourceStream.Position;
			SourceStream.Position = 0;
			SourceStream.Read(res, 0, (int)SourceStream.Length);
			SourceStream.Position = pp;
			return res;
		}
		set
		{
			if (value != null)
			{
				SourceStream = new TempFileStream();
				SourceStream.Write(value, 0, value.Length);
			}
		}
	}

	#region Constructors

	internal CdrReader(Stream a, MemoryTracker b, CdrLoadOptions c)
	{
		// DetectContainerType reads ahead and seeks back, so the stream must be seekable and
		// positioned at the document start.
		containerType = DetectContainerType(a);
		SourceStream = a;
		LoadOptions = c;
		memoryTracker = b;
	}

	protected CdrReader()
	{
	}

	public MemoryTracker GetContext()
	{
		return memoryTracker;
	}

	#endregion

	#region Public properties

	public bool SkipPageObjects
	{
		get { return skipPageObjects; }
		set { skipPageObjects = value; }
	}

	public bool HasPageIndex
	{
		get { return hasPageIndex; }
		set { hasPageIndex = value; }
	}

	internal int Version
	{
		get { return version; }
		set { version = value; }
	}

	internal int BitDepth
	{
		get { return bitDepth; }
		set { bitDepth = value; }
	}

	#endregion

	/// <summary>
	/// Gets document.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal CdrDocument Document
	{
		get { return document; }
		private set { document = value; }
	}

	internal StreamContainerMap GetStreamContainers()
	{
		return streamContainers;
	}

	internal ObjectFactory10 GetObjectFactory()
	{
		return objectFactory;
	}

	internal CdrLoadOptions GetLoadOptions()
	{
		return LoadOptions;
	}

	internal short LayoutMajor
	{
		get { return layoutMajor; }
		set { layoutMajor = value; }
	}

	internal short LayoutMinor
	{
		get { return layoutMinor; }
		set { layoutMinor = value; }
	}

	/// <summary>
	/// Throws for an unknown page id and returns false when the entry has no page. At Version 400
	/// and above the page is emptied and reread on every call. Below 400, a page that already has
	/// children is returned as is.
	/// </summary>
	public bool LoadPage(Int32 a)
	{
		if (!pages.ContainsKey(a))
			throw new ArgumentException(string.Format(StringTable.GetString(1522917050), a));

		PageDepth = 0;
		var q = pages[a];

		var pg = q.Page;

		if (pg == null) return false;
		if (Version >= 400)
		{
			pg.Childs.Clear();
			pg.LastChild = null;
			// For Version 400 to 1500, page 1 first gets page 0's child objects added. For
			// example, at Version 1200 with a == 1, page 0's children come before page 1's own
			// children.
			if (Version <= 1500 && a == 1)
			{
				pg.Childs.AddRange(pages[0].Page.Childs);
			}
		}
		else
		{
			if (pg.Childs.Count > 0) return true;
		}

		// Reuses the reader saved in the PageEntry and seeks its stream back to just after the
		// page id.
		q.Stream.GetStream().Position = q.Position;
		Document.LastChild = pg;

		// Ordinals restart at 0 so layer keys on this page line up with the ones recorded for page
		// 0.
		tagCounter = 0;
		isLoadingPage = true;

		currentPage = pg;
		currentPage.LastChild = pg;
		ReadContainer(pg, q.Stream, q.ChildIndexes, -1);
		// Cycles are removed after the page is read, so a container that closes a loop is dropped
		// before the tree is walked.
		RemoveCycles(pg, null);
		isLoadingPage = false;
		return true;
	}

	#region Static methods

	/// <summary>
	/// Returns true only when the container kind is recognized, a reader is created and a version
	/// is detected. Any exception yields false, and a temporary root tracker with size 0 is
	/// disposed immediately.
	/// </summary>
	internal static Boolean IsValidStream(Stream a)
	{
		try
		{
			var st = DetectContainerType(a);
			if (st < 0) return false;
			using (var h = MemoryTracker.CreateRoot(0))
			using (var reader = CreateReader(st, h, a, true))
			{
				int sx;
				if (reader == null || !TryGetVersion(reader, out sx))
					return false;
			}
		}
		catch
		{
			return false;
		}
		return true;
	}

	#endregion

	internal bool ReadDocument()
	{
		// Archive side streams must be loaded first because ResolveReader and the document rely on
		// them. LoadArchiveStreams restores the source position.
		if (containerType == 0)
			LoadArchiveStreams();

		using (var reader = CreateReader(containerType, memoryTracker, SourceStream, false))
		{
			if (reader == null || !TryGetVersion(reader, out var count))
				return false;

			Version = count;
			var result = ParseDocument(reader);
			// A stream opened from an archive entry is kept for disposal on release. The caller's
			// SourceStream is not added.
			if (!ReferenceEquals(SourceStream, reader.GetStream()))
				disposables.Add(reader.GetStream());
			return result;
		}
	}

	/// <summary>
	/// Rereads the whole stream with page id a as the filter. Everything added to disposables
	/// during the reread is disposed in finally. For example, with 5 entries before the call, ipos
	/// is 4, and 2 new entries at indices 6 and 5 are disposed and removed.
	/// </summary>
	internal bool ReloadPage(Int32 a)
	{
		var ipos = disposables.Count - 1;
		var steamPos = SourceStream.Position;
		SourceStream.Position = 0;
		try
		{
			SourceStream.Position = 0;
			using (var reader = CreateReader(containerType, memoryTracker, SourceStream, false))
			{
				if (reader == null || !TryGetVersion(reader, out var count))
					return false;

				Version = count;
				return ReadPageObjects(reader, a);
			}
		}
		finally
		{
			SourceStream.Position = steamPos;
			for (var i = disposables.Count - 1; i > ipos; i--)
			{
				var o = disposables[i];
				if (o != null)
					o.Dispose();
				disposables.RemoveAt(i);
			}
		}
	}

	internal bool ParseDocument(CdrBinaryReader a)
	{
		// Version 0 means no version was detected.
		if (Version == 0) return false;
		a.GetStream().Seek(0, SeekOrigin.Begin);

		// Each parse starts a fresh Document. A filter of -1 means every object is read.
		Document = new CdrDocument(LoadOptions, streamContainers);
		return ReadObjects(a, Document, null, -1);
	}

	internal bool ReadObjects(CdrBinaryReader a, CdrObjectContainer b, Int32[] c, int g)
	{
		// Stops at the first chunk that fails and reports false. An empty stream yields true.
		while (!a.IsAtEnd())
		{
			if (!ReadObject(a, b, c, g))
				return false;
		}
		return true;
	}

	internal bool ReadObject(CdrBinaryReader a, CdrObject b, Int32[] c, int g)
	{
		// A container takes new children directly, while a leaf object contributes its parent.
		var parent = (CdrObjectContainer)(b is CdrObjectContainer ? b : b.Parent);

		// skip padding bytes
		while (!a.IsAtEnd() && a.ReadByteValue() == 0)
		{
		}

		// A stream holding only zero padding ends reading successfully.
		if (a.IsAtEnd()) return true;
		// Steps back over the non-zero byte consumed by the padding loop, so it becomes the first
		// byte of the chunk id.
		a.GetStream().Seek(-1, SeekOrigin.Current);
		var nextChunkIdType = a.ReadInt32();
		var nextChunkSize = a.ReadInt32();
		// When a child index map is given, the size field is an index into it. For example, with c
		// = {10, 24, 8, 40}, a field of 3 gives size 40, while 4 or -1 returns false.
		if (c != null && c.Length > 0)
		{
			if (nextChunkSize < 0 || nextChunkSize >= c.Length)
				return false;
			nextChunkSize = c[nextChunkSize];
		}
		if (nextChunkSize < 0)
			return false;
		// Every path that does not return early ends by seeking to chunkStart + nextChunkSize, so
		// unread bytes of a chunk are skipped.
		var chunkStart = a.GetStream().Position;
		var listType = 0;
		// The two list-like ids carry a 4-byte list type after the size. From Version 700, one
		// list type replaces the chunk id, so that chunk goes through CreateObject instead.
		if (nextChunkIdType == 0x46464952 || nextChunkIdType == 0x5453494c)
		{
			listType = a.ReadInt32();
			if (listType == 0x746c7473 && Version >= 700)
				nextChunkIdType = listType;
		}
		// New objects nest under the parent's last child when there is one.
		var br = parent.LastChild;
		var cld = parent;
		if (br != null) cld = br;

		if (nextChunkIdType == 0x46464952 || nextChunkIdType == 0x5453494c)
		{
			// Subtracts the 4-byte list type that has already been read.
			var dataSize = nextChunkSize - 4;

			if (listType == 0x72706d63)
			{
				// A compressed list carries its own data size, then skips 12 bytes and requires a
				// fixed tag followed by 16-bit values 1 and 4. Any mismatch aborts the read.
				dataSize = a.ReadInt32();
				a.GetStream().Seek(12, SeekOrigin.Current);
				if (a.ReadInt32() != 0x676e5043) return false;
				if (a.ReadInt16() != 0x0001)
				{
					return false;
				}
				if (a.ReadInt16() != 0x0004)
				{
					return false;
				}
			}
			else if (listType == 0x65676170)
			{
				// The entry records the reader, the position after the page id, and the child map
				// that LoadPage needs later. Dictionary.Add throws on a duplicate page id.
				if (isLoadingPage) return false;
				//PAGE
				var page = new CdrPage();
				var pageReader = new CdrPageIdReader();
				pageReader.ApplyWithState(a, this, page, 0);
				Document.AddChildObject(page);

				var pd = new PageEntry();
				pd.Stream = a;
				pd.ObjectId = dataSize;
				pd.Position = a.GetStream().Position;
				pd.Page = page;
				tagCounter = 0;
				pd.ChildIndexes = c;
				pages.Add(page.Id, pd);
				Document.dqtj++;

				// Pages with Id above 0 are skipped here and read only by LoadPage. Page 0 falls
				// through, is read now and becomes currentPage.
				if (page.Id > 0)
				{
					a.GetStream().Seek(chunkStart + nextChunkSize, SeekOrigin.Begin);
					return true;
				}
				currentPage = page;
				currentPage.LastChild = page;
				RemoveCycles(page, null);
			}
			else if (listType == 0x206a626f)
			{
				// An object list attaches to the document's last child instead of to the parent.
				cld = Document.LastChild;
			}
			else if ((listType & 0x00ffffff) == 0x00524443 || (listType & 0x00ffffff) == 0x00726463 || (listType & 0x00ffffff) == 0x00724443)
			{
				// The top byte of the list type is mapped to a version, and the low three bytes
				// must match one of three variants. For example, a mapped 500 gives BitDepth 16
				// and 1300 gives 32.
				Version = MapVersion((byte)((listType & 0xFF000000L) >> 24));
				BitDepth = (Version < 600 ? 16 : 32);
			}
			else if (listType == 0x7279616c && Version > 1500)
			{
				if (!SkipPageObjects)
				{
					var matcher = new ChildMatcher();
					matcher.Key = new CdrBitmapObject();
					a.GetStream().Seek(16, SeekOrigin.Current);

					matcher.Key.SetData(a.ReadBytes(4));
					matcher.Key.SetHeight(tagCounter++);
					CdrObjectContainer target = currentPage.GetBounds();
					if (target == null)
						target = currentPage;
					target.InsertObject(matcher.Key);
					currentPage.LastChild = matcher.Key;

					// On page 0 each key is remembered in Document.dqtl. On a later page, a key
					// whose first data byte is 0 or 10 takes the children of the page-0 key with
					// the same ordinal. For example, the third such chunk on page 2 has ordinal 2
					// and receives the children of page 0's ordinal-2 key.
					if (currentPage != null && currentPage.Id == 0)
					{
						Document.dqtl.Add(matcher.Key);
					}
					else if (currentPage != null && currentPage.Id > 0
						&& (matcher.Key.GetData()[0] == 0 || matcher.Key.GetData()[0] == 10))
					{
						var toTag = Document.dqtl.Find(matcher.MatchesKey);
						if (toTag != null)
						{
							matcher.Key.Childs.AddRange(toTag.Childs);
						}
					}
				}
				else
				{
					a.GetStream().Seek(20, SeekOrigin.Current);
				}

				return true;
			}
			// Every other list is read from a stream covering dataSize bytes. For a compressed
			// list, those bytes are decompressed first.
			var isCompressed = listType == 0x72706d63;
			var chunkStream = CreateChunkStream(a, dataSize, isCompressed);
			disposables.Add(chunkStream);

			// Only a list that decompressed into memory yields a MemoryStream. The latest one
			// becomes previewStream, and the previous one is disposed.
			if (chunkStream is MemoryStream)
			{
				if (previewStream != null)
					previewStream.Dispose();
				previewStream = chunkStream;
			}
			using (var rr = new CdrBinaryReader(chunkStream, memoryTracker))
			{
				if (!isCompressed)
				{
					ReadContainer(cld, rr, c, g);
				}
				else
				{
					// The rest of a compressed chunk is a second compressed block of 32-bit
					// entries that becomes the child index map. For example, 12 decompressed bytes
					// give 3 entries, and a trailing partial entry is dropped.
					var po = (int)(nextChunkSize + chunkStart - a.GetStream().Position);
					var crmap = new List<Int32>();
					using (var stsz = CreateChunkStream(a, po, true))
					{
						var bytes = new byte[4];
						while (stsz.Read(bytes, 0, bytes.Length) == bytes.Length)
							crmap.Add(BitConverter.ToInt32(bytes, 0));
						if (stsz is FileStream fs)
						{
							fs.Close();
							File.Delete(fs.Name);
						}
					}
					ReadContainer(cld, rr, crmap.ToArray(), g);
				}
			}
		}
		else
		{
			// In a filtered reread (g above 0), a matched object is applied but not attached to
			// the tree.
			var obj = CreateObject(a, nextChunkIdType, nextChunkSize, g);
			if (g > 0 && obj != null)
			{
				a.GetStream().Seek(chunkStart + nextChunkSize, SeekOrigin.Begin);
				return true;
			}

			if (obj != null && IsStorable(obj))
			{
				// The first bounding box on a page becomes the page bounds. Later boxes nest under
				// the last child, but they move up one level when that child is a non-bounds box,
				// so consecutive boxes become siblings.
				if (obj is CdrBbox)
				{
					if (currentPage != null)
					{
						if (currentPage.GetBounds() == null)
							currentPage.SetBounds(obj as CdrBbox);
						var lc = currentPage.LastChild;
						if (currentPage.LastChild is CdrBbox && !ReferenceEquals(currentPage.LastChild, currentPage.GetBounds()))
						{
							lc = lc.Parent;
						}
						lc.InsertObject(obj);
						currentPage.LastChild = obj as CdrBbox;
					}
					else
					{
						// Without a current page, a box at document level goes to page 0. It is
						// then inserted into the nearest ancestor that is not an object list.
						if (parent == Document && pages.Count > 0)
							parent = pages[0].Page;
						var bb = GetNonListContainer(parent);
						bb.InsertObject(obj);
					}
				}
				else if (!(obj is CdrPpdt || obj is CdrGenericGraphicObject) || !TryAddToPendingChild(parent, obj))
				{
					parent.AddChildObject(obj);
				}
			}
		}
		a.GetStream().Seek(chunkStart + nextChunkSize, SeekOrigin.Begin);

		return true;
	}

	#region Methods

	/// <summary>
	/// Disposal runs in this order: archive containers, external readers, page readers' streams,
	/// then disposables, with temp FileStreams closed and deleted. The preview reference is cleared
	/// and the document disposed last.
	/// </summary>
	protected override void ReleaseManagedResources()
	{
		foreach (var rs in streamContainers)
		{
			rs.Value.Stream.Dispose();
			rs.Value.Dispose();
		}
		streamContainers.Clear();

		foreach (var r in externalReaders)
		{
			r.GetStream().Dispose();
			r.Dispose();
		}
		externalReaders.Clear();

		foreach (var r in pages)
		{
			r.Value.Stream.GetStream().Dispose();
			r.Value.Stream.Dispose();
		}
		pages.Clear();

		foreach (var o in disposables)
		{
			if (o != null)
			{
				if (o is FileStream fs)
				{
					fs.Close();
					File.Delete(fs.Name);
				}
				o.Dispose();
			}
		}
		disposables.Clear();

		previewStream = null;

		if (Document != null)
		{
			Document.Dispose();
			Document = null;
		}

		base.ReleaseManagedResources();
	}

	private static bool TryGetVersion(CdrBinaryReader a, out int b)
	{
		return CdrImageFormat.DetectStream(a.GetStream(), out b);
	}

	private static int MapVersion(byte a)
	{
		return CdrImageFormat.MapVersionByte(a);
	}

	private static bool TryGetContentEntry(ArchiveReader a, out String b)
	{
		return CdrImageFormat.TryFindContentType(a, out b);
	}

	/// <summary>
	/// An uncompressed chunk is a SliceStream window of b bytes with no copy. A compressed chunk is
	/// decompressed into a new stream, and the parent stream is left at s + b.
	/// </summary>
	private static Stream CreateChunkStream(CdrBinaryReader a, int b, Boolean c)
	{
		var s = a.GetStream().Position;
		var result = new SliceStream(a.GetStream(), a.GetStream().Position, b);
		if (!c) return result;

		var startPosition = result.Position;
		var destStream = CreateBuffer(result.Length, false);
		if (destStream is MemoryStream)
		{
			try
			{
				CopyDecompressed(result, destStream);
				result.Dispose();
				// The parent position is set explicitly because decompression may stop before the
				// end of the compressed block.
				a.GetStream().Position = s + b;
				destStream.Position = 0;
				return destStream;
			}
			catch
			{
				// If in-memory decompression fails, it is retried into a temp file.
				destStream.Dispose();
				destStream = CreateBuffer(result.Length, true);
			}
		}

		string fn = null;
		// Rewinds the slice because the failed in-memory attempt may have consumed part of it.
		result.Position = startPosition;
		using (destStream)
		using (var source = result)
		{
			fn = ((TempFileStream)destStream).Name;
			try
			{
				CopyDecompressed(result, destStream);
			}
			catch
			{
				// On failure the temp file is removed, errors during deletion are ignored, and the
				// original exception is rethrown.
				destStream.Dispose();
				try
				{
					File.Delete(fn);
				}
				catch
				{
				}
				throw;
			}
		}

		a.GetStream().Position = s + b;
		// The finished temp file is reopened for reading only.
		return new TempFileStream(fn, fuf.Read, true);
	}

	private static void CopyDecompressed(Stream a, Stream b)
	{
		// Copies through an 8192-byte buffer until Read returns 0.
		var buf = new byte[8192];
		int cb;
		using (var s = new CompressionStream(a, CompressionDirection.Decompress))
		{
			while ((cb = s.Read(buf, 0, buf.Length)) > 0)
			{
				b.Write(buf, 0, cb);
			}
		}
	}

	private static Stream CreateBuffer(long a, bool b)
	{
		// Forcing b, or a size above 1048576 bytes, selects a temp file. For example, 2,000,000
		// bytes go to a temp file and 500,000 bytes go to memory.
		if (b || a > 1048576)
			return new TempFileStream(fuf.ReadWrite, false);

		return new MemoryStream();
	}

	private static int DetectContainerType(Stream a)
	{
		var b = new byte[4];
		// Seeks back by the count actually read, so the stream position is unchanged. Missing
		// bytes in a short stream stay zero.
		var n = a.Read(b, 0, 4);
		a.Seek(-n, SeekOrigin.Current);
		// Builds a little-endian value. For example, bytes 50 4B 03 04 give 0x04034b50, which is
		// kind 0.
		var u = (b[3] << 24) | (b[2] << 16) | (b[1] << 8) | b[0];
		if (u == 0x04034b50)
			return 0;
		if (u == 0x46464952)
			return 1;
		return -1;
	}

	private static CdrBinaryReader CreateReader(int a, MemoryTracker b, Stream c, Boolean g)
	{
		if (a < 0) return null;
		//Zip
		if (a == 0)
		{
			// Returns null when the archive has no content entry. The reader wraps that entry's
			// stream, and g is passed on only in this case.
			using (var archive = new ArchiveReader(c))
			{
				if (!TryGetContentEntry(archive, out string z))
					return null;
				return new CdrBinaryReader(archive.bltf(z), b, g);
			}
		}
		//Riff
		if (a == 1)
		{
			return new CdrBinaryReader(c, b);
		}
		return null;
	}

	/// <summary>
	/// Depth-first walk where b holds the current ancestor path: pushed on entry, popped on exit. A
	/// child already on the path is removed and disposed. The loop iterates a snapshot because
	/// Childs changes during it. For example, in P &gt; G &gt; P, the inner P is dropped from G,
	/// and G, now empty, is removed from P.
	/// </summary>
	private static void RemoveCycles(CdrObjectContainer a, List<CdrObject> b)
	{
		if (b == null)
			b = new List<CdrObject>();
		b.Add(a);
		foreach (var obj in a.Childs.ToArray())
		{
			//check circle
			if (obj is CdrObjectContainer)
			{
				var cont = obj as CdrObjectContainer;
				if (b.Contains(obj))
				{
					a.Childs.Remove(obj);
					obj.Dispose();
				}
				else RemoveCycles(cont, b);
				//remove empty folder after fixing circle
				RemoveEmptyContainer(cont);
			}
		}
		b.RemoveAt(b.Count - 1);
	}

	private static void RemoveEmptyContainer(CdrObjectContainer a)
	{
		// Pages and the document are never removed. An emptied container is detached and its
		// parent rechecked, so chains of empty containers collapse upward.
		if (a is CdrPage || a is CdrDocument) return;
		if (a.Childs == null || a.Childs.Count == 0)
		{
			var parent = a.Parent;
			if (parent != null)
			{
				parent.Childs.Remove(a);
				RemoveEmptyContainer(parent);
			}
		}
	}

	/// <summary>
	/// Unlike ParseDocument, it keeps the existing Document and filters objects by page id b.
	/// </summary>
	private bool ReadPageObjects(CdrBinaryReader a, int b)
	{
		if (Version == 0) return false;
		a.GetStream().Seek(0, SeekOrigin.Begin);
		return ReadObjects(a, Document, null, b);
	}

	private CdrObjectContainer GetNonListContainer(CdrObjectContainer a)
	{
		// Climbs past object-list containers to the first ancestor that is not a list.
		if (a is CdrListObjects)
			return GetNonListContainer(a.Parent);
		return a;
	}

	private bool TryAddToPendingChild(CdrObjectContainer a, CdrObject b)
	{
		// Only the first flagged child takes the object, and its flag is cleared, so each flag
		// claims one object.
		for (var i = 0; i < a.Childs.Count; i++)
		{
			var child = a.Childs[i] as CdrObjectContainer;
			if (child != null && child.LoadToLastChild)
			{
				child.AddChildObject(b);
				child.LoadToLastChild = false;
				return true;
			}
		}
		return false;
	}

	private bool IsStorable(CdrObject a)
	{
		if (a == null)
			return false;
		if (a is CdrDictionaryItem)
			return false;
		if (a is CdrFlgs)
			return false;

		return true;
	}

	private bool ReadContainer(CdrObjectContainer a, CdrBinaryReader b, Int32[] c, int g)
	{
		if (!ReadObjects(b, a, c, g))
			return false;
		return true;
	}

	/// <summary>
	/// Restores the source position because ArchiveReader reads the shared stream.
	/// </summary>
	private void LoadArchiveStreams()
	{
		var startPosition = SourceStream.Position;
		using (var csp = new ArchiveReader(SourceStream))
		{
			var listName = StringTable.GetString(1522917016);
			if (csp.ContainsEntry(listName))
			{
				using (var s3 = csp.bltf(listName))
				using (var sr = new StreamReader(s3))
				{
					// Each line names an entry opened as an external reader. Line order gives the
					// index that ResolveReader looks up.
					while (!sr.EndOfStream)
					{
						var line = StringTable.GetString(1522915705) + sr.ReadLine();
						externalReaders.Add(new CdrBinaryReader(csp.bltf(line), memoryTracker));
					}
				}
			}

			var prefix = StringTable.GetString(1522915669);
			// For each folder under the prefix, the first entry in its sub-folder becomes a
			// StreamContainer keyed by folder name. A duplicate name keeps the first one.
			foreach (var s in csp.ListEntries(prefix, true))
			{
				var p = csp.ListEntries(prefix + s + StringTable.GetString(1522870010), false);
				if (p.Count > 0)
					if (!GetStreamContainers().ContainsKey(s))
						GetStreamContainers().Add(s, new StreamContainer(csp.bltf(prefix + s + StringTable.GetString(1522870010) + p[0])));
			}
		}
		SourceStream.Position = startPosition;
	}

	private CdrObject CreateObject(CdrBinaryReader a, int b, int c, int g)
	{
		var pos = a.GetStream().Position;
		CdrObject res = null;
		// Unknown chunk ids yield null from the factory.
		res = objectFactory.CreateObject(b);
		if (res != null)
		{
			res.Ordinal = b;
			res.Document = Document;
			// When page objects are skipped, only objects already marked IsLoaded are parsed, and
			// the rest return null.
			if (!SkipPageObjects || (SkipPageObjects && res.IsLoaded))
			{
				var handler = CdrObjectFactory2.CreateHandler(res);
				if (handler != null)
				{
					var p6 = c;
					var br = ResolveReader(a, ref p6);
					// A g below 0 means no filter. Otherwise MatchesObjectId decides, and a
					// non-matching object becomes null.
					if (g < 0 || CdrBitmapReader.MatchesObjectId(g, this, br, res))
						handler.ApplyWithState(br, this, res, p6);
					else res = null;
				}
			}
			else res = null;
		}
		// Always realigns the main reader to the end of the chunk, whatever the handler consumed.
		a.GetStream().Seek(pos + c, SeekOrigin.Begin);
		return res;
	}

	private CdrBinaryReader ResolveReader(CdrBinaryReader a, ref int b)
	{
		var res = a;
		// At Version 1600 and above, a 16-byte chunk body is a reference: reader index, real size
		// (written to b), then offset. For example, 2, 120, 4096 selects externalReaders[2] at
		// offset 4096 with size 120. An out-of-range index keeps the original reader, but b is
		// already replaced.
		if (Version >= 1600 && b == 16)
		{
			var pdsNum = a.ReadInt32();
			b = a.ReadInt32();
			if (pdsNum >= 0 && pdsNum < externalReaders.Count)
			{
				var posInPds = a.ReadInt32();
				res = externalReaders[pdsNum];
				res.GetStream().Seek(posInPds, SeekOrigin.Begin);
				return res;
			}
		}
		return res;
	}

	#endregion

	/// <summary>
	/// Supplies the predicate for List.Find by comparing the ordinals stored by SetHeight.
	/// </summary>
	private sealed class ChildMatcher
	{
		public CdrBitmapObject Key;

		internal bool MatchesKey(CdrBitmapObject a)
		{
			return a.GetHeight() == Key.GetHeight();
		}
	}

	/// <summary>
	/// A struct, so pages[a] returns a copy, while its reader and page fields still refer to shared
	/// objects. ObjectId receives the list chunk's data size.
	/// </summary>
	internal struct PageEntry
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private CdrBinaryReader stream;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int objectId;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long position;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private CdrPage page;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32[] childIndexes;

		/// <summary>
		/// Gets or sets Stream.
		/// </summary>
		public CdrBinaryReader Stream
		{
			get { return stream; }
			set { stream = value; }
		}

		/// <summary>
		/// Gets or sets ObjectId.
		/// </summary>
		public int ObjectId
		{
			get { return objectId; }
			set { objectId = value; }
		}

		/// <summary>
		/// Gets or sets Position.
		/// </summary>
		public long Position
		{
			get { return position; }
			set { position = value; }
		}

		/// <summary>
		/// Gets or sets Page.
		/// </summary>
		public CdrPage Page
		{
			get { return page; }
			set { page = value; }
		}

		/// <summary>
		/// Gets or sets CRMap.
		/// </summary>
		public int[] ChildIndexes
		{
			get { return childIndexes; }
			set { childIndexes = value; }
		}
	}
}
