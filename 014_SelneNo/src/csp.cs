/*
 * Gathers small imaging helpers: a point walker over a rectangle, a loader that pads a source band
 * into a larger canvas, converters between enum values and code strings, pixel converters, and
 * EMF, WMF, PNG and CDR handlers. Pixel data moves as packed ARGB32 ints, and the padding loader
 * forwards bands to a downstream IPartialArgb32PixelLoader strictly top to bottom. The types keep
 * no state in common. PartialRowLoader counts the rows it has already forwarded, and
 * LockingEnumerator holds a monitor on the current segment from one call to the next.
 */
using SelneNo;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Wmf.Objects;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;

/// <summary>
/// Yields each integer point of the half-open area [X, Right) × [Y, Bottom), left to right within a
/// row and rows top to bottom; a 2×2 area at (5,5) gives (5,5), (6,5), (5,6), (6,6).
/// </summary>
internal sealed class RectanglePointEnumerator : IPointCursor, IEnumerator<Point>, IEnumerator, IDisposable
{
	private readonly Rectangle area;

	private readonly bool isEmpty;

	private int currentX;

	private int currentY;

	/// <summary>
	/// Built fresh from the two coordinates on each read; before the first MoveNext it reports (X -
	/// 1, Y), one step left of the first point.
	/// </summary>
	public Point Current => new Point(GetCurrentX(), GetCurrentY());

	object IEnumerator.Current => Current;

	public int GetCurrentX()
	{
		return currentX;
	}

	private void SetCurrentX(int value)
	{
		currentX = value;
	}

	public int GetCurrentY()
	{
		return currentY;
	}

	private void SetCurrentY(int value)
	{
		currentY = value;
	}

	public RectanglePointEnumerator(Rectangle rectangle)
	{
		rectangle.Normalize();
		area = rectangle;
		// Reset reads area, so it must follow the assignment; it parks X one column left so the
		// first MoveNext lands on area.X.
		Reset();
		// A zero width or height ends iteration at once, since MoveNext checks this flag before
		// touching the coordinates.
		isEmpty = area.Width == 0 || area.Height == 0;
	}

	public void Dispose()
	{
	}

	public bool MoveNext()
	{
		if (isEmpty)
		{
			return false;
		}
		// Once Y has passed the last row the cursor stays exhausted: later calls return false
		// without moving.
		if (GetCurrentY() >= area.Bottom)
		{
			return false;
		}
		SetCurrentX(GetCurrentX() + 1);
		// Stepping past the right edge wraps to area.X on the next row; if that row is Bottom the
		// walk ends, leaving Y at Bottom so the check above catches later calls.
		if (GetCurrentX() >= area.Right)
		{
			SetCurrentX(area.X);
			SetCurrentY(GetCurrentY() + 1);
			if (GetCurrentY() >= area.Bottom)
			{
				return false;
			}
		}
		return true;
	}

	public void Reset()
	{
		SetCurrentX(area.X - 1);
		SetCurrentY(area.Y);
	}
}

/// <summary>
/// Delivers a source of sourceSize placed at offset as full-width bands of an imageSize canvas,
/// with zero-filled bands above and below the source.
/// </summary>
internal sealed class PartialRowLoader : IPartialArgb32PixelLoader
{
	private readonly Rectangle ImageRect;

	private readonly Rectangle TargetRect;

	private readonly IPartialArgb32PixelLoader PixelLoader;

	/// <summary>
	/// Reused across ProcessPartial calls and reallocated only when the requested width × height
	/// changes.
	/// </summary>
	private int[] rowBuffer;

	/// <summary>
	/// Source rows already forwarded; it fixes the target Y of the next band and detects when the
	/// last source row has arrived.
	/// </summary>
	private int loadedRows;

	/// <summary>
	/// When set, Process always takes the band-by-band path, even for a block the size of the whole
	/// source.
	/// </summary>
	private bool useFallback;

	public PartialRowLoader(Size sourceSize, Size imageSize, Point offset, IPartialArgb32PixelLoader pixelLoader)
	{
		ImageRect = new Rectangle(offset, sourceSize);
		TargetRect = new Rectangle(Point.Empty, imageSize);
		PixelLoader = pixelLoader;
	}

	public bool GetUseFallback()
	{
		return useFallback;
	}

	public void SetUseFallback(bool value)
	{
		useFallback = value;
	}

	private int[] GetBuffer(int width, int height)
	{
		if (rowBuffer == null || rowBuffer.Length != width * height)
		{
			rowBuffer = new int[width * height];
		}
		return rowBuffer;
	}

	public void Process(Rectangle rect, int[] data, Point imgLocation, Point imageSize)
	{
		// Fast path: a block exactly the size of the source is copied into one canvas-sized array,
		// whose untouched zero cells form the padding, and sent downstream in a single call.
		if (!GetUseFallback() && !(rect.Size != ImageRect.Size))
		{
			Point location = ImageRect.Location;
			Rectangle rect2 = TargetRect;
			int[] array = new int[rect2.Width * rect2.Height];
			for (int i = 0; i < rect.Height; i++)
			{
				// Destination of row i is its canvas Y times canvas width plus the X offset; for
				// offset (10,20) on a 100-wide canvas, row 0 starts at 20 × 100 + 10 = 2010.
				int num = (location.Y + i) * rect2.Width + location.X;
				Array.Copy(data, i * ImageRect.Width, array, num, ImageRect.Width);
			}
			loadedRows += ImageRect.Height;
			PixelLoader.Process(rect2, array, rect2.Location, rect2.GetEndPoint());
		}
		else
		{
			ProcessPartial(rect, data, imgLocation, imageSize);
		}
	}

	public void ProcessPartial(Rectangle rect, int[] data, Point imgLocation, Point imageSize)
	{
		Rectangle rect2 = ImageRect;
		Rectangle rect3 = TargetRect;
		int width = rect3.Width;
		// Before the first band, the rows above the source offset go out once as a zero-filled
		// band of height ImageRect.Y.
		if (loadedRows == 0 && rect2.Y > 0)
		{
			int[] array = new int[rect2.Y * width];
			Rectangle rect4 = new Rectangle(0, 0, width, rect2.Y);
			PixelLoader.Process(rect4, array, rect4.Location, rect4.GetEndPoint());
		}
		Point location = rect2.Location;
		int width2 = rect.Width;
		int height = rect.Height;
		// Each incoming row of rect.Width pixels is placed at column location.X of a canvas-wide
		// row.
		int[] array2 = GetBuffer(width, height);
		for (int i = 0; i < height; i++)
		{
			int num = i * width + location.X;
			Array.Copy(data, i * width2, array2, num, width2);
		}
		loadedRows += height;
		// Target Y is the source offset plus the rows sent before this band; with offset Y 20 and
		// two 10-row bands, the second lands at 20 + 20 - 10 = 30.
		Rectangle rect5 = new Rectangle(0, location.Y + loadedRows - height, width, height);
		PixelLoader.Process(rect5, array2, rect5.Location, rect5.GetEndPoint());
		// The bottom padding goes out only after the final source row, which keeps bands in
		// top-to-bottom order.
		if (loadedRows != rect2.Height)
		{
			return;
		}
		// Padding height is canvas bottom minus source bottom; a 100-high canvas with a 40-row
		// source at Y 20 gets 100 - 60 = 40 zero rows starting at Y 60.
		int num2 = rect3.Bottom - rect2.Bottom;
		if (num2 > 0)
		{
			int[] array3 = new int[num2 * width];
			Rectangle rect6 = new Rectangle(0, rect2.Bottom, width, num2);
			PixelLoader.Process(rect6, array3, rect6.Location, rect6.GetEndPoint());
		}
	}
}

/// <summary>
/// Maps each iym value to a fixed code string and back; TryParse compares the lowercased input
/// against the same decoded codes that Encode returns.
/// </summary>
internal sealed class TwelveCodeConverter : ValueConverter<iym>
{
	public override string Encode(iym item)
	{
		switch (item)
		{
		case iym.Invalid:
			return StringDecoder.DecodeString(312694298);
		case iym.Png:
			return StringDecoder.DecodeString(312694283);
		case iym.Jpeg:
			return StringDecoder.DecodeString(312694289);
		case iym.Tiff:
			return StringDecoder.DecodeString(312694335);
		case iym.Bmp:
			return StringDecoder.DecodeString(312695238);
		case iym.Emf:
			return StringDecoder.DecodeString(312695256);
		case iym.Gif:
			return StringDecoder.DecodeString(312695277);
		case iym.Psd:
			return StringDecoder.DecodeString(312695290);
		case iym.Dng:
			return StringDecoder.DecodeString(312695172);
		case iym.Wbmp:
			return StringDecoder.DecodeString(312695186);
		case iym.Wmf:
			return StringDecoder.DecodeString(312695203);
		case iym.Ico:
			return StringDecoder.DecodeString(312695221);
		default:
			throw new ArgumentException(StringDecoder.DecodeString(312690325));
		}
	}

	public override bool TryParse(string value, out iym item)
	{
		// Lowercasing makes matching case-insensitive on the input side; value must be non-null,
		// as ToLower is called on it directly.
		string text = value.ToLower();
		if (text == StringDecoder.DecodeString(312694298))
		{
			item = iym.Invalid;
			return true;
		}
		if (text == StringDecoder.DecodeString(312694283))
		{
			item = iym.Png;
			return true;
		}
		if (text == StringDecoder.DecodeString(312694289))
		{
			item = iym.Jpeg;
			return true;
		}
		if (text == StringDecoder.DecodeString(312694335))
		{
			item = iym.Tiff;
			return true;
		}
		if (text == StringDecoder.DecodeString(312695238))
		{
			item = iym.Bmp;
			return true;
		}
		if (text == StringDecoder.DecodeString(312695256))
		{
			item = iym.Emf;
			return true;
		}
		if (text == StringDecoder.DecodeString(312695277))
		{
			item = iym.Gif;
			return true;
		}
		if (text == StringDecoder.DecodeString(312695290))
		{
			item = iym.Psd;
			return true;
		}
		if (text == StringDecoder.DecodeString(312695172))
		{
			item = iym.Dng;
			return true;
		}
		if (text == StringDecoder.DecodeString(312695186))
		{
			item = iym.Wbmp;
			return true;
		}
		if (text == StringDecoder.DecodeString(312695203))
		{
			item = iym.Wmf;
			return true;
		}
		if (text == StringDecoder.DecodeString(312695221))
		{
			item = iym.Ico;
			return true;
		}
		// Input that matches no code raises ArgumentException, so every call that returns at all
		// returns true.
		throw new ArgumentException(StringDecoder.DecodeString(312694503));
	}
}

/// <summary>
/// Same encode and parse scheme for fuf; None uses the same code id as iym.Invalid.
/// </summary>
internal sealed class ShortCodeConverter : ValueConverter<fuf>
{
	public override string Encode(fuf item)
	{
		switch (item)
		{
		case fuf.None:
			return StringDecoder.DecodeString(312694298);
		case fuf.Type1:
			return StringDecoder.DecodeString(312695121);
		case fuf.Type2:
			return StringDecoder.DecodeString(312698267);
		case fuf.Type3:
			return StringDecoder.DecodeString(312698284);
		case fuf.Type4:
			return StringDecoder.DecodeString(312698303);
		default:
			throw new ArgumentException(StringDecoder.DecodeString(312690325));
		}
	}

	public override bool TryParse(string value, out fuf item)
	{
		string text = value.ToLower();
		if (text == StringDecoder.DecodeString(312694298))
		{
			item = fuf.None;
			return true;
		}
		if (text == StringDecoder.DecodeString(312695121))
		{
			item = fuf.Type1;
			return true;
		}
		if (text == StringDecoder.DecodeString(312698267))
		{
			item = fuf.Type2;
			return true;
		}
		if (text == StringDecoder.DecodeString(312698284))
		{
			item = fuf.Type3;
			return true;
		}
		if (text == StringDecoder.DecodeString(312698303))
		{
			item = fuf.Type4;
			return true;
		}
		throw new ArgumentException(StringDecoder.DecodeString(312690325));
	}
}

/// <summary>
/// Same scheme for the three diy values, High, Medium and Low.
/// </summary>
internal sealed class ThreeCodeConverter : ValueConverter<diy>
{
	public override string Encode(diy item)
	{
		switch (item)
		{
		case diy.High:
			return StringDecoder.DecodeString(312697456);
		case diy.Medium:
			return StringDecoder.DecodeString(312697348);
		case diy.Low:
			return StringDecoder.DecodeString(312697369);
		default:
			throw new ArgumentException(StringDecoder.DecodeString(312690325));
		}
	}

	public override bool TryParse(string value, out diy item)
	{
		string text = value.ToLower();
		if (text == StringDecoder.DecodeString(312697456))
		{
			item = diy.High;
			return true;
		}
		if (text == StringDecoder.DecodeString(312697348))
		{
			item = diy.Medium;
			return true;
		}
		if (text == StringDecoder.DecodeString(312697369))
		{
			item = diy.Low;
			return true;
		}
		throw new ArgumentException(StringDecoder.DecodeString(312694503));
	}
}

/// <summary>
/// Groups an image with its TIFF compression choice and GDI+ encoder parameters; as a struct,
/// setters called on a copy leave the original unchanged.
/// </summary>
internal struct ImageEncodingState
{
	private System.Drawing.Image image;

	private TiffCompression encoder;

	private System.Drawing.Imaging.EncoderParameters encoderParameters;

	public System.Drawing.Image GetImage()
	{
		return image;
	}

	public void SetImage(System.Drawing.Image value)
	{
		image = value;
	}

	public TiffCompression GetEncoder()
	{
		return encoder;
	}

	public void SetEncoder(TiffCompression value)
	{
		encoder = value;
	}

	public System.Drawing.Imaging.EncoderParameters GetEncoderParameters()
	{
		return encoderParameters;
	}

	public void SetEncoderParameters(System.Drawing.Imaging.EncoderParameters value)
	{
		encoderParameters = value;
	}
}

/// <summary>
/// Same scheme for irv; None shares its code id with iym.Invalid, and CcittRle shares its id with
/// iym.Wbmp.
/// </summary>
internal sealed class FiveCodeConverter : ValueConverter<irv>
{
	public override string Encode(irv item)
	{
		switch (item)
		{
		case irv.None:
			return StringDecoder.DecodeString(312694298);
		case irv.CcittRle:
			return StringDecoder.DecodeString(312695186);
		case irv.PackBits:
			return StringDecoder.DecodeString(312696568);
		case irv.Faxccittfax3:
			return StringDecoder.DecodeString(312694368);
		case irv.Faxccittfax4:
			return StringDecoder.DecodeString(312694391);
		default:
			throw new ArgumentException(StringDecoder.DecodeString(312690325));
		}
	}

	public override bool TryParse(string value, out irv item)
	{
		string text = value.ToLower();
		if (text == StringDecoder.DecodeString(312694298))
		{
			item = irv.None;
			return true;
		}
		if (text == StringDecoder.DecodeString(312695186))
		{
			item = irv.CcittRle;
			return true;
		}
		if (text == StringDecoder.DecodeString(312696568))
		{
			item = irv.PackBits;
			return true;
		}
		if (text == StringDecoder.DecodeString(312694368))
		{
			item = irv.Faxccittfax3;
			return true;
		}
		if (text == StringDecoder.DecodeString(312694391))
		{
			item = irv.Faxccittfax4;
			return true;
		}
		throw new ArgumentException(StringDecoder.DecodeString(312690325));
	}
}

/// <summary>
/// Same scheme for the two sm values, Output and Input.
/// </summary>
internal sealed class TwoCodeConverter : ValueConverter<sm>
{
	public override string Encode(sm item)
	{
		switch (item)
		{
		case sm.Output:
			return StringDecoder.DecodeString(312699444);
		case sm.Input:
			return StringDecoder.DecodeString(312695084);
		default:
			throw new ArgumentException(StringDecoder.DecodeString(312690325));
		}
	}

	public override bool TryParse(string value, out sm item)
	{
		string text = value.ToLower();
		if (text == StringDecoder.DecodeString(312699444))
		{
			item = sm.Output;
			return true;
		}
		if (text == StringDecoder.DecodeString(312695084))
		{
			item = sm.Input;
			return true;
		}
		throw new ArgumentException(StringDecoder.DecodeString(312694503));
	}
}

/// <summary>
/// Base for nodes built from a DecodeContext: the base constructor receives owner.bpdv(), and the
/// owner itself is kept for GetOwner.
/// </summary>
internal abstract class ChainedRuleBase : PatternNode
{
	private readonly DecodeContext owner;

	protected ChainedRuleBase(DecodeContext owner, ChainedRuleBase parent)
		: base(parent, owner.bpdv())
	{
		this.owner = owner;
		// This check runs after the base constructor has already received the value; a null result
		// aborts construction with bjd naming the concrete type.
		if (owner.bpdv() == null)
		{
			throw new bjd(string.Format(StringDecoder.DecodeString(312480913), GetType().Name));
		}
	}

	public DecodeContext GetOwner()
	{
		return owner;
	}

	public override void Scan(int count, out int bytesRead)
	{
		try
		{
			base.Scan(count, out bytesRead);
		}
		catch (Exception innerException)
		{
			// Any failure in the base scan is rethrown as bjd, whose message carries the concrete
			// type name plus the resolver's display name, with the original kept as
			// InnerException.
			throw new bjd(string.Format(StringDecoder.DecodeString(312480875), GetType().Name + new EmptyStringResolver().GetDisplayName(this)), innerException);
		}
	}
}

/// <summary>
/// Node holding one integer, written as an entry, its value, then a footer.
/// </summary>
internal sealed class CounterElement : ContentNodeBase
{
	private int counter;

	internal void SetCounter(int counter)
	{
		this.counter = counter;
	}

	internal int GetCounter()
	{
		return counter;
	}

	public override void Write(IndexWriter sink)
	{
		sink.WriteEntry(this);
		// Invariant formatting keeps the written number independent of the current culture.
		sink.bfel(ValueConverter2.ToInvariantString(counter));
		sink.WriteFooter();
	}
}

/// <summary>
/// Pairs an unsigned 16-bit code with a signed 16-bit argument; the stream constructor and Write
/// both handle code first, then argument.
/// </summary>
internal struct CodePair
{
	internal ushort code;

	internal short argument;

	internal CodePair(ushort code, short argument)
	{
		this.code = code;
		this.argument = argument;
	}

	internal CodePair(BigEndianReader4 stream)
	{
		code = stream.bskd();
		argument = stream.bskc();
	}

	internal void Write(EndianBinaryWriter stream)
	{
		stream.WriteInt16(code);
		stream.WriteInt16(argument);
	}
}

/// <summary>
/// Walks the segments of a SegmentedList for the tile's index range, holding a monitor on each
/// segment's lock object while it is current; subclasses build and release the per-segment result.
/// </summary>
internal abstract class LockingEnumerator<T> : ResourceHolder2<T>
{
	private readonly IEnumerator<ArraySlice3<T>> segments;

	private readonly SegmentedList<T> list;

	private bool hasCurrent;

	private object lockedObject;

	private int releaseCount;

	protected abstract ImageTile<T> CreateResult(ArraySlice3<T> slice);

	protected abstract void ReleaseItem(ArraySlice3<T> slice);

	protected LockingEnumerator(SegmentedList<T> list, TileEnumerator<T> tiles)
		: base(tiles)
	{
		this.list = list;
		segments = list.GetSegments(tiles.StartIndex, tiles.EndIndex, tiles.aedd).GetEnumerator();
	}

	/// <summary>
	/// Serves as the advance step: the previous segment is released and unlocked before moving, so
	/// at most one segment is locked at a time.
	/// </summary>
	public sealed override bool IsValid()
	{
		if (hasCurrent)
		{
			ReleaseItem(segments.Current);
			Unlock();
			// For a list that cannot grow, every eighth release triggers an optimized generation-2
			// collection: the post-increment leaves count 0 on the first release, so releases 1,
			// 9, 17 and so on collect.
			if (!list.CanGrow())
			{
				int count = releaseCount;
				releaseCount = count + 1;
				if (count % 8 == 0)
				{
					GC.Collect(2, GCCollectionMode.Optimized);
				}
			}
		}
		hasCurrent = segments.MoveNext();
		if (hasCurrent)
		{
			// This monitor stays held until the next IsValid, ReleaseResources or disposal;
			// Monitor ownership is per thread, so those calls must come from the thread that took
			// it.
			Lock(segments.Current.__nd835ccc210dec9430e5d1fab());
			backingStore.SetCurrent(CreateResult(segments.Current));
		}
		return hasCurrent;
	}

	/// <summary>
	/// Rewinds to the start: the current segment is released, the lock and published result are
	/// dropped, and the segment enumerator is reset so iteration can begin again.
	/// </summary>
	public override void ReleaseResources()
	{
		if (hasCurrent)
		{
			ReleaseItem(segments.Current);
		}
		Unlock();
		hasCurrent = false;
		backingStore.SetCurrent(null);
		segments.Reset();
	}

	protected override void ReleaseManagedResources()
	{
		segments.Dispose();
		base.ReleaseManagedResources();
	}

	protected override void ReleaseUnmanagedResources()
	{
		Unlock();
		base.ReleaseUnmanagedResources();
	}

	private void Lock(object target)
	{
		Monitor.Enter(target);
		lockedObject = target;
	}

	private void Unlock()
	{
		// Does nothing when no lock is held, so the release paths may call it more than once.
		object target = lockedObject;
		if (target != null)
		{
			Monitor.Exit(target);
			lockedObject = null;
		}
	}
}

/// <summary>
/// Hands out allocation policies per MatchMode, either as a new instance or as one of four shared
/// static instances; both methods cover the same four modes.
/// </summary>
internal sealed class PolicyFactory
{
	private static ArrayAllocator standardPolicy = new ArrayAllocator();

	private static ArrayFactoryBase2 exactPolicy = new ArrayFactoryBase2();

	private static PlaceholderFactory exactMaxAllowedPolicy = new PlaceholderFactory();

	private static BufferAllocator smallObjectPolicy = new BufferAllocator();

	public static ArrayFactoryBase CreatePolicy(MatchMode preferred)
	{
		switch (preferred)
		{
		case MatchMode.Standard:
			return new ArrayAllocator();
		case MatchMode.Exact:
			return new ArrayFactoryBase2();
		case MatchMode.ExactMaxAllowed:
			return new PlaceholderFactory();
		case MatchMode.SmallObject:
			return new BufferAllocator();
		default:
			// Any other mode throws NotSupportedException with the mode name inside its message.
			throw new NotSupportedException(StringDecoder.DecodeString(312913499) + preferred.ToString() + StringDecoder.DecodeString(312540076));
		}
	}

	/// <summary>
	/// Returns the same object on every call for a given mode, so any state held by a policy is
	/// shared by all callers.
	/// </summary>
	public static ArrayFactoryBase GetSharedPolicy(MatchMode preferred)
	{
		switch (preferred)
		{
		case MatchMode.Standard:
			return standardPolicy;
		case MatchMode.Exact:
			return exactPolicy;
		case MatchMode.ExactMaxAllowed:
			return exactMaxAllowedPolicy;
		case MatchMode.SmallObject:
			return smallObjectPolicy;
		default:
			throw new NotSupportedException(StringDecoder.DecodeString(312913499) + preferred.ToString() + StringDecoder.DecodeString(312540076));
		}
	}
}

/// <summary>
/// Turns five-byte groups into ARGB32: the first three bytes are inverted and scaled by the
/// inverted fourth byte, and the fifth byte becomes alpha.
/// </summary>
internal sealed class ArgbPixelLoader2 : PackedPixelReader
{
	private readonly int pixelsByteArrayStride;

	private readonly MemoryStream mask;

	public ArgbPixelLoader2(MemoryStream mask, int width, int height, int stride, Rectangle banding)
		: base(width, height, stride, banding)
	{
		// Step between pixel groups in the byte data, computed as width / 8 with integer division;
		// width 40 gives a step of 5.
		pixelsByteArrayStride = width / 8;
		this.mask = mask;
	}

	protected override void CopyPixels(object pixels, ref int start_i, byte[] byteData, int start_j, int line_bytes, int width)
	{
		int[] array = (int[])pixels;
		if (mask != null)
		{
			// A non-null mask is rejected; only unmasked data is converted.
			throw new NotSupportedException(StringDecoder.DecodeString(312880972));
		}
		int num = 0;
		while (num < width)
		{
			int num2 = byteData[start_j];
			int num3 = byteData[start_j + 1];
			int num4 = byteData[start_j + 2];
			int num5 = byteData[start_j + 3];
			byte b = byteData[start_j + 4];
			// Each channel is (255 - byte) × (255 - fourth byte) / 255 in integer math; bytes 0,
			// 128, 255, 64 give red 255 × 191 / 255 = 191, green 127 × 191 / 255 = 95, and blue 0.
			int num6 = (255 - num2) * (255 - num5) / 255;
			int num7 = (255 - num3) * (255 - num5) / 255;
			int num8 = (255 - num4) * (255 - num5) / 255;
			int num9 = (b << 24) | (num6 << 16) | (num7 << 8) | num8;
			array[start_i++] = num9;
			start_j += pixelsByteArrayStride;
			num++;
		}
	}
}

/// <summary>
/// Both hooks are empty, so the reader and writer passed in are left untouched.
/// </summary>
internal sealed class EmptyWmfHandler : WmfRecordHandler2
{
	public override void ProcessRecord(WmfObject obj, WmfReader reader, WmfRecord record)
	{
	}

	public override void ProcessObject(WmfObject obj, BinaryStreamWriter writer)
	{
	}
}

/// <summary>
/// Expands one palette index byte per pixel into ARGB32 colours.
/// </summary>
[TagAttribute]
internal sealed class IndexedPixelConverter : IIntBlockWriter
{
	private readonly IColorPalette palette;

	internal IndexedPixelConverter(IColorPalette palette)
	{
		if (palette == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312971573));
		}
		this.palette = palette;
	}

	/// <summary>
	/// Reads count bytes from data at dataIndex and writes count colours from pixelIndex, both
	/// indexes advancing together at one byte per pixel.
	/// </summary>
	public void WriteIntBlock(int rowIndex, int[] pixels, int pixelIndex, int count, byte[] data, int dataIndex, int dataLength)
	{
		int num = 0;
		while (num < count)
		{
			byte index = data[dataIndex++];
			pixels[pixelIndex++] = palette.GetArgb32Color(index);
			num++;
		}
	}
}

/// <summary>
/// Picks a renderer for a CDR object through a fixed table keyed by the object's exact runtime
/// type.
/// </summary>
internal static class CdrObjectWrapperFactory
{
	private static readonly Dictionary<Type, Type> wrapperTypes;

	/// <summary>
	/// Dictionary.Add throws on a repeated key, so registering a type twice would make type
	/// initialization fail.
	/// </summary>
	static CdrObjectWrapperFactory()
	{
		wrapperTypes = new Dictionary<Type, Type>();
		wrapperTypes.Add(typeof(CdrMcfg), typeof(CdrPageSizeHandler));
		wrapperTypes.Add(typeof(CdrBbox), typeof(CdrBboxWriter));
		wrapperTypes.Add(typeof(CdrEllipse), typeof(CdrEllipseConverter));
		wrapperTypes.Add(typeof(CdrRectangle), typeof(RectangleShapeHandler));
		wrapperTypes.Add(typeof(CdrPage), typeof(PageObjectFilter));
		wrapperTypes.Add(typeof(CdrCurve), typeof(CdrCurveConverter));
		wrapperTypes.Add(typeof(CdrPathObject), typeof(CdrPathShapeFactory));
		wrapperTypes.Add(typeof(CdrPolygon), typeof(CdrPolygonHandler));
		wrapperTypes.Add(typeof(CdrBezierObject), typeof(CdrBitmapObjectHandler));
		wrapperTypes.Add(typeof(CdrArtisticText), typeof(CdrTextRenderer));
		wrapperTypes.Add(typeof(CdrNurbsCurve), typeof(CdrShapeApplier));
		wrapperTypes.Add(typeof(CdrListObjects), typeof(CdrListObjectProcessor));
		wrapperTypes.Add(typeof(CdrParagraph), typeof(CdrParagraphRenderer));
		wrapperTypes.Add(typeof(CdrPageObject), typeof(NullObjectProcessor));
		wrapperTypes.Add(typeof(CdrGraphicItem), typeof(CdrBitmapNodeHandler));
	}

	internal static CdrObjectRenderer CreateWrapper(CdrObject cdrObject)
	{
		// Lookup uses the exact runtime type, so a subclass of a registered type does not match;
		// unregistered types get a NullCdrVisitor.
		if (!wrapperTypes.ContainsKey(cdrObject.GetType()))
		{
			return new NullCdrVisitor();
		}
		// Activator builds a fresh instance on each call through the parameterless constructor, so
		// every mapped type needs one, and the cast requires it to derive from CdrObjectRenderer.
		return (CdrObjectRenderer)Activator.CreateInstance(wrapperTypes[cdrObject.GetType()]);
	}
}

internal sealed class ZtxtChunkFactory : PngChunkReader
{
	public override ChunkType GetChunkType()
	{
		// Identifies this reader as the one for zTXt chunks.
		return ChunkType.zTXt;
	}

	protected override SerializableBlock LoadImageBody(PngStream stream, int length)
	{
		return new NameValueRecord();
	}
}

/// <summary>
/// Reads and writes the poly-Bézier EMF record in the same order both ways: bounds, point count,
/// then points.
/// </summary>
internal sealed class EmfPolyBezierHandler : EmfRecordHandlerBase
{
	public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
	{
		EmfPolyBezier polyBezier = new EmfPolyBezier(record);
		polyBezier.Bounds = RectangleIO.ReadRectangle(reader);
		int count = reader.ReadInt32();
		Stream stream = reader.BaseStream;
		// The count is rejected when negative or, on a seekable stream, when it exceeds the
		// remaining bytes divided by 8; with 80 bytes left, at most 10 points pass.
		if (count < 0 || (stream.CanSeek && count > (stream.Length - stream.Position) / 8))
		{
			throw new InvalidDataException();
		}
		polyBezier.APoints = PointSerializer.ReadPoints(count, reader);
		// The parsed record replaces the caller's generic record through the ref parameter.
		record = polyBezier;
		return true;
	}

	public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
	{
		EmfPolyBezier polyBezier = record as EmfPolyBezier;
		RectangleIO.WriteRectangle(writer, polyBezier.Bounds);
		writer.Write(polyBezier.APoints.Length);
		PointSerializer.WritePoints(writer, polyBezier.APoints);
	}
}

/// <summary>
/// Converts ARGB32 pixels to big-endian 32-bit gray values, four bytes per pixel; the alpha byte is
/// never read.
/// </summary>
internal sealed class GrayscaleRowConverter : IBlockDecoder
{
	public void DecodeBlock(int rowIndex, int[] pixels, int pixelIndex, int count, byte[] data, int dataIndex, int dataLength)
	{
		int num = 0;
		while (num < count)
		{
			int argb = pixels[pixelIndex++];
			int red = (argb >> 16) & 255;
			int green = (argb >> 8) & 255;
			int blue = argb & 255;
			// Luma uses weights 0.2989, 0.587 and 0.114; multiplying by 16843009, which is
			// 0x01010101, repeats the 8-bit level in all four bytes, so level 128 gives 0x80808080
			// before the + 0.5 rounding.
			ByteOrderConverter.WriteUInt32BigEndian((uint)((0.2989 * red + 0.587 * green + 0.114 * blue) * 16843009.0 + 0.5), data, dataIndex);
			dataIndex += 4;
			num++;
		}
	}
}
