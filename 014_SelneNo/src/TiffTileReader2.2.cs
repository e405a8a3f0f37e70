/*
 * Tracks decoded TIFF pixel rows and hands out the image's strip or tile rectangles in queue order
 * once their rows are present. The private constructor lays out the block grid and enqueues every
 * block. Callers then push decoded arrays through WriteRegion, which fixes the pixel type, stores
 * the array and advances decodedRegion. TryDequeueTile and HasReadableTile test the head block
 * against decodedRegion and pendingRegion, and MoveDecodedRowsToPending with CopyToPending carries
 * decoded rows over into the pending buffers. CreateTileReader wraps a covered block in an Int32
 * or Int64 reader.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.ImageOptions;

internal sealed partial class TiffTileReader2 : IDisposable {
	private readonly TiffOptions options;

	private readonly IDisposableRaster raster;

	/// <summary>
	/// The rows covered by the last written array, starting at column 0 and spanning the image
	/// width. It stays empty until the first write.
	/// </summary>
	private Rectangle decodedRegion;

	/// <summary>
	/// The rows CopyToPending has copied into the pending buffers; it is empty when nothing is
	/// carried over.
	/// </summary>
	private Rectangle pendingRegion;

	/// <summary>
	/// Assembles writes narrower than the image into full-width rows, and is null between completed
	/// assemblies.
	/// </summary>
	private RowProcessor rowProcessor;

	private Type pixelType;

	/// <summary>
	/// Cached by GetSamplesPerPixel; 0 means the value has not been computed yet.
	/// </summary>
	private Byte samplesPerPixel;

	/// <summary>
	/// The last array passed to SetArray; its runtime type fixes pixelType.
	/// </summary>
	private Array buffer;

	private MemoryTracker memoryTracker;

	private System.Collections.Generic.IList<Int32> int32Buffer;

	private System.Collections.Generic.IList<Int64> int64Buffer;

	private System.Collections.Generic.IList<Byte> byteBuffer;

	/// <summary>
	/// The image width divided by the block width, rounded up: 1000 px with 256-px tiles gives 4,
	/// and strips give 1.
	/// </summary>
	private readonly int tilesAcross;

	private readonly int tilesDown;

	public TiffTileReader2(TiffOptions a, MemoryTracker b, bool c = true)
		: this(a, c) {
		SetMemoryTracker(b);
	}

	public TiffTileReader2(TiffOptions a, IDisposableRaster b, bool c = true)
		: this(a, c) {
		raster = b;
	}

	private readonly Queue<Rectangle> tileQueue = new Queue<Rectangle>();

	private TiffTileReader2(TiffOptions a, bool b = true) {
		// Untiled options are accepted only when b is true. Each strip then spans the full image
		// width and RowsPerStrip rows.
		if (!a.IsTiled && !b) {
			throw new ArgumentException(StringTable.GetString(1522757518));
		}
		options = a;
		tilesAcross = AlignmentMath.CeilDivide(GetImageWidth(), GetBlockWidth());
		tilesDown = AlignmentMath.CeilDivideUnsigned(GetImageLength(), GetStripOrTileLength());
		Rectangle c = new Rectangle(0, 0, (int)a.ImageWidth, (int)a.ImageLength);
		foreach (Rectangle l in c.dpen(GetBlockWidth(), GetStripOrTileLength())) {
			tileQueue.Enqueue(l);
		}
	}

	~TiffTileReader2() {
		Dispose();
	}

	public Rectangle[] GetTileRectangles() {
		return tileQueue.ToArray();
	}

	public System.Collections.Generic.IList<Int32> GetInt32Buffer() {
		return int32Buffer;
	}

	private void SetInt32Buffer(System.Collections.Generic.IList<Int32> a) {
		int32Buffer = a;
	}

	public System.Collections.Generic.IList<Int64> GetInt64Buffer() {
		return int64Buffer;
	}

	private void SetInt64Buffer(System.Collections.Generic.IList<Int64> a) {
		int64Buffer = a;
	}

	public System.Collections.Generic.IList<Byte> GetByteBuffer() {
		return byteBuffer;
	}

	private void SetByteBuffer(System.Collections.Generic.IList<Byte> a) {
		byteBuffer = a;
	}

	public Int64[] GetLongArray() {
		return GetArray() as Int64[];
	}

	private void SetLongArray(Int64[] a) {
		SetArray(a);
	}

	public Int32[] GetIntArray() {
		return GetArray() as Int32[];
	}

	private void SetIntArray(Int32[] a) {
		SetArray(a);
	}

	public Byte[] GetByteArray() {
		return GetArray() as Byte[];
	}

	private void SetByteArray(Byte[] a) {
		SetArray(a);
	}

	public Int32 GetImageWidth() {
		return (Int32)options.ImageWidth;
	}

	public Int32 GetImageLength() {
		return (Int32)options.ImageLength;
	}

	public Int32 GetStripOrTileLength() {
		if (!options.IsTiled) {
			return (Int32)options.RowsPerStrip;
		}
		return (Int32)options.TileLength;
	}

	public Int32 GetBlockWidth() {
		if (!options.IsTiled) {
			return GetImageWidth();
		}
		return (Int32)options.TileWidth;
	}

	public Int32 GetTilesAcross() {
		return tilesAcross;
	}

	public Int32 GetTilesDown() {
		return tilesDown;
	}

	public Rectangle GetPendingRegion() {
		return pendingRegion;
	}

	public Rectangle GetDecodedRegion() {
		return decodedRegion;
	}

	public Boolean HasPendingTiles() {
		return tileQueue.Count > 0;
	}

	public Type GetPixelType() {
		return pixelType;
	}

	public void SetPixelType(Type a) {
		// The pixel type can be set only once. A later call with a different type throws, while
		// the same type is accepted again.
		if ((pixelType != null) && (pixelType != a))
			throw new InvalidOperationException();
		ApplyArrayType(a);
		pixelType = a;
	}

	/// <summary>
	/// Derived from the first byte array, whose rows are the strip or tile length (at most the
	/// image length): length / rows / width, e.g. 3000 bytes over 10 rows of 100 pixels gives 3.
	/// Int32 and Int64 buffers always count as 1.
	/// </summary>
	private Byte GetSamplesPerPixel() {
		if (GetPixelType() == null)
			throw new InvalidOperationException();
		if (GetByteArray() != null) {
			if (samplesPerPixel == 0)
				samplesPerPixel = (Byte)((GetByteArray().Length
					/ Math.Min(GetStripOrTileLength(), GetImageLength())) / GetImageWidth());
			return samplesPerPixel;
		}
		return 1;
	}

	private Array GetArray() {
		return buffer;
	}

	private void SetArray(Array a) {
		// The type is fixed and the buffer stored before UpdateDecodedRegion runs, because its row
		// count divides by GetSamplesPerPixel, which reads the new buffer.
		SetPixelType(a.GetType());
		buffer = a;
		UpdateDecodedRegion(a);
	}

	private Int64 GetStripBufferSize() {
		// The element capacity of one strip or tile band, for example 1000 wide × 256 rows × 3
		// samples = 768000. It is computed in Int64 so large products do not wrap.
		return (Int64)GetImageWidth() * (Int64)GetStripOrTileLength() * GetSamplesPerPixel();
	}

	private MemoryTracker GetMemoryTracker() {
		// The raster's tracker is used when a raster was supplied; otherwise the tracker passed to
		// the constructor is used.
		return (raster?.xsu() ?? memoryTracker);
	}

	private void SetMemoryTracker(MemoryTracker a) {
		memoryTracker = a;
	}

	public static void ApplyArrayType(Type a) {
		TiffDecoderBase.ValidateBufferType(a);
	}

	public void WriteRegion(Int32[] a, Rectangle b) {
		{
			// Partial-width pieces merge into one RowProcessor that covers the full width and
			// b.Height rows at b.Y. Nothing is stored until cmic reports true; then the assembled
			// array replaces a and the processor is reset.
			if (b.Width < GetImageWidth()) {
				RowProcessor c = rowProcessor
					?? new RowProcessor(new Rectangle(b.X, b.Y, GetImageWidth(), b.Height));
				rowProcessor = c;
				c.Process(b, a, Point.Empty, Point.Empty);
				if (!c.cmic()) {
					return;
				}
				a = c.cmie();
				rowProcessor = null;
			}
		}
		SetIntArray(a);
	}

	public void WriteRegion(Byte[] a, Rectangle b) {
		// Byte data is stored directly with no row assembly, and it is refused once an Int32
		// buffer is held.
		if (GetIntArray() != null)
			throw new ArgumentException(StringTable.GetString(1522757217));
		SetByteArray(a);
	}

	public void WriteRegion(Int64[] a, Rectangle b) {
		{
			if (b.Width < GetImageWidth()) {
				RowProcessor c = rowProcessor
					?? new RowProcessor(new Rectangle(b.X, b.Y, GetImageWidth(), b.Height));
				rowProcessor = c;
				c.Process64(b, a, Point.Empty, Point.Empty);
				if (!c.cmic()) {
					return;
				}
				a = c.ahpp();
				rowProcessor = null;
			}
		}
		SetLongArray(a);
	}

	public Rectangle DequeueTile() {
		// An empty queue yields an empty rectangle instead of throwing, unlike PeekTile.
		return HasPendingTiles() ? tileQueue.Dequeue() : default(Rectangle);
	}

	public Boolean ContainsTile(Rectangle a) {
		return tileQueue.Contains(a);
	}

	public Rectangle PeekTile() {
		return tileQueue.Peek();
	}

	public Boolean HasReadableTile() {
		if (!HasPendingTiles())
			return false;
		Rectangle a = tileQueue.Peek();
		return !(GetRegionKind(a) == TileRegionKind.None);
	}

	public Boolean TryDequeueTile(out Rectangle a) {
		a = default(Rectangle);
		// No tile is handed out before the first array has been written.
		if (!HasPendingTiles() || GetDecodedRegion() == default(Rectangle))
			return false;
		Rectangle b = tileQueue.Peek();
		if (GetRegionKind(b) == TileRegionKind.None) {
			// If pending rows exist and the head tile starts at or below their bottom, the pending
			// region is cleared before decoded rows are moved. The head is then checked once more
			// and dequeued only if it is now covered; otherwise false is returned and the tile
			// stays queued.
			if (GetPendingRegion().Height > 0 && b.Y >= GetPendingRegion().Bottom) {
				pendingRegion = default(Rectangle);
			}
			MoveDecodedRowsToPending();
			a = GetRegionKind(b) != TileRegionKind.None ? tileQueue.Dequeue() : default(Rectangle);
		} else
			a = tileQueue.Dequeue();
		return a != default(Rectangle);
	}

	public TileReader CreateTileReader(Rectangle a) {
		TileRegionKind b = GetRegionKind(a);
		if (b == TileRegionKind.None)
			return null;
		// A byte pixel type has no tile reader and throws NotSupportedException.
		if (GetPixelType() == typeof(Int32[]))
			return new Int32TileReader(a, b, this);
		if (GetPixelType() == typeof(Int64[]))
			return new Int64ArrayRaster(a, b, this);
		throw new NotSupportedException();
	}

	public Rectangle GetRegionFor(TileRegionKind a) {
		return a == TileRegionKind.None ? default(Rectangle)
			: (a == TileRegionKind.Decoded ? GetDecodedRegion() : GetPendingRegion());
	}

	public void WriteRegion(Array a, Rectangle b) {
		ApplyArrayType(a.GetType());
		Int32[] c = a as Int32[];
		if (c != null) {
			WriteRegion(c, b);
			return;
		}
		Int64[] d = a as Int64[];
		if (d != null) {
			WriteRegion(d, b);
			return;
		}
		// Any array other than Int32 or Int64 goes to the byte overload.
		WriteRegion(a as Byte[], b);
	}

	private void UpdateDecodedRegion(Array a) {
		ApplyArrayType(a.GetType());
		Int32 b = GetImageWidth();
		// Rows held = elements / width / samples, so 768000 bytes at width 1000 with 3 samples
		// give 256 rows.
		Int32 c = (Int32)(a.Length / b / GetSamplesPerPixel());
		Rectangle d = GetDecodedRegion();
		// The first write starts at row 0. Later writes move the region to the old bottom with the
		// new row count, so two 256-row writes give rows 0–256 and then 256–512.
		if (d == Rectangle.Empty) {
			decodedRegion = new Rectangle(0, 0, b, c);
			return;
		}
		if (d.Height < Math.Max(GetStripOrTileLength(), GetImageLength())) {
			decodedRegion.Y = d.Bottom;
			decodedRegion.Height = c;
		}
	}

	private TileRegionKind GetRegionKind(Rectangle a) {
		// The decoded region is checked before the pending one, and either counts only when it
		// spans the full image width.
		if (GetDecodedRegion().Contains(a))
			if (GetDecodedRegion().Width == GetImageWidth())
				return TileRegionKind.Decoded;
		if (GetPendingRegion().Contains(a))
			if (GetPendingRegion().Width == GetImageWidth())
				return TileRegionKind.Pending;
		return TileRegionKind.None;
	}

	private void MoveDecodedRowsToPending() {
		Rectangle a = tileQueue.Peek();
		Rectangle b = Rectangle.Intersect(a, GetDecodedRegion());
		// Rows are copied only when the head tile lies wholly in the decoded rows, or when its
		// overlap with them already lies inside the pending region; otherwise nothing moves.
		if (a != b && !GetPendingRegion().Contains(b))
			return;
		Int32 c = b.Y - GetDecodedRegion().Y;
		// The element offset of the overlap's first row: with the overlap at row 300, the region
		// starting at 256, width 100 and 3 samples, the offset is 44 × 300 = 13200.
		Int32 d = c * GetImageWidth() * GetSamplesPerPixel();
		Int32 e = (b.Height * GetImageWidth()) * GetSamplesPerPixel();
		if (e == 0)
			return;
		CopyToPending(d, e);
	}

	private void CopyToPending(Int32 a, Int32 b) {
		dekg();
		// c is the append position after the rows already pending. The end d is capped at one
		// strip buffer, so rows beyond that capacity are not copied.
		Int32 c = GetPendingRegion().Height * GetImageWidth() * GetSamplesPerPixel();
		Int32 d = Math.Min((Int32)GetStripBufferSize(), c + b);
		if (GetPixelType() == typeof(Byte[]))
			for (Int32 e = c, i = a; e < d;)
				GetByteBuffer()[e++] = GetByteArray()[i++];
		else if (GetPixelType() == typeof(Int32[]))
			for (Int32 f = c, j = a; f < d;)
				GetInt32Buffer()[f++] = GetIntArray()[j++];
		else if (GetPixelType() == typeof(Int64[]))
			for (Int32 g = c, k = a; g < d;)
				GetInt64Buffer()[g++] = GetLongArray()[k++];
		// Converts the element offset and count back into rows. A new pending region starts that
		// many rows below the decoded region's top; otherwise the copied rows extend the existing
		// region's height.
		Int32 h = a / GetImageWidth() / GetSamplesPerPixel();
		Int32 l = (d - c) / GetImageWidth() / GetSamplesPerPixel();
		if (pendingRegion == Rectangle.Empty) {
			pendingRegion = GetDecodedRegion();
			pendingRegion.Y += h;
			pendingRegion.Height = l;
		} else
			pendingRegion.Height += l;
	}

	public void Dispose() {
		IDisposable a = GetInt32Buffer() as IDisposable;
		if (a != null) {
			// Buffers that implement IDisposable are disposed, and any exception raised while
			// disposing them is ignored.
			try {
				a.Dispose();
				SetInt32Buffer(null);
			} catch {
			}
		}
		a = GetByteBuffer() as IDisposable;
		if (a != null) {
			try {
				a.Dispose();
				SetByteBuffer(null);
			} catch {
			}
		}
		a = GetInt64Buffer() as IDisposable;
		if (a != null) {
			try {
				a.Dispose();
			} catch {
			}
		}
		GC.SuppressFinalize(this);
	}
}
