/*
 * Gathers small internal helpers for the drawing code that share no state: a weak event wrapper, a
 * long-pixel writer, XOR byte helpers, a YCbCr table builder, stream compression helpers, a float
 * rectangle value type and a record-based archive reader. Pixel data moves through the writer
 * either into a list or, byte by byte, into a seekable buffer. The archive reader's CanRead
 * restores the stream position, so it can be called to probe a stream before ReadImage walks the
 * records.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;

/// <summary>
/// Holds the handler's method and only a weak reference to its target, so the subscription alone
/// does not keep the target alive; Invoke rebuilds a delegate on each call and reports back through
/// onTargetCollected once the target is gone.
/// </summary>
[DebuggerNonUserCode]
internal sealed class WeakEventHandler<TEventArgs> where TEventArgs : EventArgs
{
	private readonly Action<WeakEventHandler<TEventArgs>> onTargetCollected;

	private readonly WeakReference targetReference;

	private readonly MethodInfo method;

	public WeakEventHandler(EventHandler<TEventArgs> handler, Action<WeakEventHandler<TEventArgs>> onTargetCollected)
	{
		this.onTargetCollected = onTargetCollected;
		method = handler.Method;
		// trackResurrection true keeps the reference valid through finalization, until the target
		// is actually reclaimed.
		targetReference = new WeakReference(handler.Target, trackResurrection: true);
	}

	/// <summary>
	/// Equal only when the method matches and the live target is the same object by reference; a
	/// null handler never matches, and after collection Target is null, so only a handler with a
	/// null target could still match.
	/// </summary>
	public bool Matches(Delegate handler)
	{
		if (handler == null)
		{
			return false;
		}
		if (handler.Method == method)
		{
			return handler.Target == targetReference.Target;
		}
		return false;
	}

	[DebuggerNonUserCode]
	public void Invoke(object sender, TEventArgs args)
	{
		object target = targetReference.Target;
		// A static method has no target, so a null target means collection only for instance
		// methods.
		if (target != null || method.IsStatic)
		{
			// A fresh delegate is bound to the current target on every call; throwOnBindFailure
			// makes a signature mismatch throw instead of yielding null.
			if ((ka<object, TEventArgs>)Delegate.CreateDelegate(typeof(ka<object, TEventArgs>), target, method, throwOnBindFailure: true) is ka<object, TEventArgs> callback)
			{
				callback(sender, args);
			}
		}
		else
		{
			// The target was collected, so nothing is invoked and the callback receives this
			// wrapper instead.
			onTargetCollected?.Invoke(this);
		}
	}
}
/// <summary>
/// Write-only pixel store over DataSource2: int rendering throws, and long values go either
/// straight into a list or, when no list is returned, as bytes through the fallback buffer.
/// </summary>
internal sealed class PixelBlockWriter : LazyDataSource
{
	public PixelBlockWriter(int width, int height)
		: base(new DataSource2(width, height))
	{
	}

	public override void Render(IntRect rect, int[] pixels, PackedPoint source, PackedPoint destination)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Values are read row-major with the rect's width; each target row is flipped as stride - row
	/// - 1 and the column adds column * stride. Example: stride 10, top 0, left 2, row 0, column 0
	/// gives 9 + 20 = 29.
	/// </summary>
	public override void ReadLongValues(IntRect rect, long[] values, PackedPoint source, PackedPoint destination)
	{
		int stride = GetDescriptor().GetWidth();
		int width = rect.GetWidth();
		int height = rect.GetHeight();
		int top = rect.Top();
		int left = rect.Left();
		IList<long> longData;
		int component;
		// When IsDisposed yields a list, one long is stored per pixel and the byte path below is
		// skipped.
		if ((longData = IsDisposed()) != null)
		{
			for (int i = 0; i < width; i++)
			{
				int columnOffset = (i + left) * stride;
				for (int j = 0; j < height; j++)
				{
					int rowIndex = stride - (j + top) - 1;
					longData[rowIndex + columnOffset] = values[i + j * width];
				}
			}
			return;
		}
		int valueIndex = 0;
		int componentCount = GetDescriptor().t();
		// Holds one pixel's components, 8 bytes per long.
		Span<byte> buffer = stackalloc byte[8 * componentCount];
		for (int k = 0; k < height; k++)
		{
			int targetRow = stride - (k + top) - 1;
			for (int l = 0; l < width; l++)
			{
				int targetColumnOffset = (l + left) * stride;
				// Pixel positions are 8 bytes apart, so target index 29 gives byte offset 232.
				int byteOffset = (targetRow + targetColumnOffset) * 8;
				// Seeks before every pixel, because pixels of one source row are not contiguous in
				// the target.
				GetFallbackBuffer2().sziFd(byteOffset, SeekMode.begin);
				for (component = 0; component < componentCount; component++)
				{
					// component << 3 equals component * 8, giving each long its own slot;
					// BitConverter writes in the machine's byte order.
					BitConverter.TryWriteBytes(buffer.Slice(component << 3, 8), values[valueIndex++]);
				}
				GetFallbackBuffer2().sziFd(buffer, 0, 8 * componentCount);
			}
		}
	}
}
/// <summary>
/// XORs the bytes of an integer into an array in place, lowest byte first.
/// </summary>
internal static class ByteXorHelper
{
	public static void XorInt32(byte[] buffer, int offset, int value)
	{
		for (int i = 0; i < 4; i++)
		{
			// value >> i*8 selects byte i; 0x11223344 at offset 0 XORs 0x44, 0x33, 0x22, 0x11 into
			// buffer[0..3]. Fewer than 4 bytes left throws.
			buffer[offset++] ^= (byte)(value >> i * 8);
		}
	}

	/// <summary>
	/// Stops at the array end, so a value near the end is only partly applied instead of throwing.
	/// </summary>
	public static void XorInt32Bounded(byte[] buffer, int offset, int value)
	{
		for (int i = 0; i < 4; i++)
		{
			if (offset >= buffer.Length)
			{
				break;
			}
			buffer[offset++] ^= (byte)(value >> i * 8);
		}
	}

	/// <summary>
	/// The shift works on a long, so all eight bytes come from value.
	/// </summary>
	public static void XorInt64(byte[] buffer, int offset, long value)
	{
		for (int i = 0; i < 8; i++)
		{
			buffer[offset++] ^= (byte)(value >> i * 8);
		}
	}
}
/// <summary>
/// Base for decoders that turn Y, Cb, Cr samples into RGB through a fixed-point table built from
/// three luma weights.
/// </summary>
internal abstract class YCbCrConverterBase : PixelDecoderBase
{
	/// <summary>
	/// Seven 256-entry blocks: three scaled identity blocks, then Cr-to-R, Cb-to-G, Cr-to-G and
	/// Cb-to-B terms, each centred on 128.
	/// </summary>
	protected int[] LookupTable;

	protected double WeightR = 0.299;

	protected double WeightG = 0.587;

	protected double WeightB = 0.114;

	protected YCbCrConverterBase(int width, int height, int bitsPerSample, IntRect bounds, double[] weights)
		: base(width, height, bitsPerSample, bounds)
	{
		SetWeights(weights);
	}

	/// <summary>
	/// Weights come from formatInfo.Y through mwx(); a null list keeps the defaults.
	/// </summary>
	protected YCbCrConverterBase(int width, int height, int bitsPerSample, IntRect bounds, PixelFormatInfo formatInfo)
		: base(width, height, bitsPerSample, bounds)
	{
		double[] weights = null;
		UIntPair2[] coefficients = formatInfo.Y;
		if (coefficients != null)
		{
			weights = new double[coefficients.Length];
			for (int i = 0; i < coefficients.Length; i++)
			{
				weights[i] = coefficients[i].mwx();
			}
		}
		SetWeights(weights);
	}

	private void SetWeights(double[] weights)
	{
		if (weights != null)
		{
			// Exactly three weights are required; with null weights the table is still built from
			// the defaults.
			if (weights.Length != 3)
			{
				throw new DetailedException(string.Format(ResourceCache.Lookup(596809756), weights.Length));
			}
			WeightR = weights[0];
			WeightG = weights[1];
			WeightB = weights[2];
		}
		BuildLookupTable();
	}

	private void BuildLookupTable()
	{
		// With the default weights crToR = 1.402, cbToB = 1.772, cbToG is about 0.344 and crToG
		// about 0.714.
		double crToR = 2.0 - 2.0 * WeightR;
		double cbToG = WeightB * (2.0 - 2.0 * WeightB) / WeightG;
		double crToG = WeightR * (2.0 - 2.0 * WeightR) / WeightG;
		double cbToB = 2.0 - 2.0 * WeightB;
		LookupTable = new int[1792];
		for (int i = 0; i < 256; i++)
		{
			LookupTable[i] = 65536 * i;
			LookupTable[i + 256] = 65536 * i;
			LookupTable[i + 512] = 65536 * i;
			// Chroma is offset by 128: Cr 255 gives 91881 * 127 = 11668887, about 178.05 in 16.16
			// fixed point.
			LookupTable[i + 768] = ToFixedPoint(crToR) * (i - 128);
			// Green terms are stored negated, so adding table entries yields G directly.
			LookupTable[i + 1024] = -ToFixedPoint(cbToG) * (i - 128);
			LookupTable[i + 1280] = -ToFixedPoint(crToG) * (i - 128);
			LookupTable[i + 1536] = ToFixedPoint(cbToB) * (i - 128);
		}
	}

	/// <summary>
	/// Adds 0.5 before truncating to round to 16.16 fixed point; truncation goes toward zero for
	/// negative input.
	/// </summary>
	private static int ToFixedPoint(double value)
	{
		return (int)(value * 65536.0 + 0.5);
	}
}
[Marker("This class not in use. Remove this attribute when this class in use.")]
internal sealed class SuffixAppender
{
	public SuffixAppender()
	{
	}

	/// <summary>
	/// A null text yields only the suffix, since concatenation treats null as empty.
	/// </summary>
	public string AppendSuffix(string text)
	{
		return text + ResourceCache.Lookup(596812421);
	}
}
internal sealed class NullPixelSink
{
	public NullPixelSink()
	{
	}

	/// <summary>
	/// Every Write overload ignores its arguments and only calls zu.d().
	/// </summary>
	public void Write(IntRect rect, int[] pixels)
	{
		zu.d();
	}

	public void Write(byte[] data, IntRect rect, BitFormat format)
	{
		zu.d();
	}

	public void Write(IntRect rect, long[] pixels)
	{
		zu.d();
	}

	public void Write(IntRect rect, int[] pixels, IntRect destination)
	{
		zu.d();
	}

	public void Write(IntRect rect, long[] pixels, IntRect destination)
	{
		zu.d();
	}

	public void Write(IntRect rect, byte[] data, IntRect destination, BitFormat format)
	{
		zu.d();
	}
}
internal static class StreamUtility
{
	/// <summary>
	/// Needs a seekable stream, since Length and Position are read; the 4-byte length check keeps
	/// ReadInt32 from running past the end.
	/// </summary>
	public static bool TryDecompressToFile(Stream stream, out string path)
	{
		path = null;
		if (stream.Length >= 4 && IsCompressedStream(stream))
		{
			path = DecompressToTempFile(stream);
		}
		return path != null;
	}

	/// <summary>
	/// Decompresses into the path from J0.GetTop(); FileMode.Append creates the file or appends to
	/// an existing one.
	/// </summary>
	public static string DecompressToTempFile(Stream stream)
	{
		string path = J0.GetTop();
		FileStream fileStream = new FileStream(path, FileMode.Append, FileAccess.Write);
		try
		{
			using tUx decompressor = new tUx(stream, qUb.Decompress, true);
			CopyStream(decompressor, fileStream);
			return path;
		}
		catch
		{
			// On failure, a file that got no bytes is deleted and null returned, while partial
			// output is kept and its path returned, so a caller can receive truncated data.
			if (fileStream.Length == 0)
			{
				fileStream.Close();
				File.Delete(path);
				return null;
			}
			return path;
		}
		finally
		{
			((IDisposable)fileStream)?.Dispose();
		}
	}

	public static void CompressStream(Stream source, Stream destination, string fileName)
	{
		using tUx compressor = new tUx(destination, qUb.Compress, true);
		compressor.zY3Gllxr11lK7CQpYLp3hqfuAy3i(fileName);
		CopyStream(source, compressor);
	}

	public static bool IsCompressedStream(Stream stream)
	{
		// Reads the first four bytes as an Int32 and restores the position; the BinaryReader is
		// not disposed, since disposing it would close the stream.
		long position = stream.Position;
		stream.Position = 0L;
		int value = new BinaryReader(stream).ReadInt32();
		stream.Position = position;
		// Matches either of two fixed signature values.
		return value == 134777631 || value == 559903;
	}

	public static void CopyStream(Stream source, Stream destination)
	{
		source.CopyTo(destination);
	}
}
internal sealed class Placeholder2
{
	public Placeholder2()
	{
	}
}
internal static class FlagExtractor
{
	/// <summary>
	/// The result is false unless image is a VE, in which case it holds VE.VEiFd().
	/// </summary>
	public static FlagResult GetFlag(ImageBase image)
	{
		FlagResult result = default(FlagResult);
		if ((object)image is VE source)
		{
			result.SetValue(source.VEiFd());
		}
		return result;
	}

	internal struct FlagResult
	{
		private bool value;

		public readonly bool GetValue()
		{
			return value;
		}

		public void SetValue(bool value)
		{
			this.value = value;
		}
	}
}
/// <summary>
/// Mutable rectangle stored as left, top, width and height; right and bottom are derived, and each
/// edge setter keeps the opposite edge fixed.
/// </summary>
[Serializable]
internal struct FloatRectangle
{
	private static readonly FloatRectangle empty;

	private float height;

	private float width;

	private float left;

	private float top;

	static FloatRectangle()
	{
		empty = default(FloatRectangle);
	}

	public FloatRectangle(float left, float top, float width, float height)
	{
		this.left = left;
		this.top = top;
		this.width = width;
		this.height = height;
	}

	public FloatRectangle(ControlPoint location, FloatPoint size)
	{
		left = location.GetX();
		top = location.v();
		width = size.mkw();
		height = size.v();
	}

	public static FloatRectangle GetEmpty()
	{
		return empty;
	}

	public ControlPoint ToPoint()
	{
		return new ControlPoint(GetLeft(), GetTop());
	}

	public void SetLocation(ControlPoint location)
	{
		SetLeft(location.GetX());
		SetTop(location.v());
	}

	public FloatPoint ToSize()
	{
		return new FloatPoint(GetWidth(), GetHeight());
	}

	public void SetSize(FloatPoint size)
	{
		SetWidth(size.mkw());
		SetHeight(size.v());
	}

	public float GetLeft()
	{
		return left;
	}

	public void SetLeft(float value)
	{
		left = value;
	}

	public float GetTop()
	{
		return top;
	}

	public void SetTop(float value)
	{
		top = value;
	}

	public float GetWidth()
	{
		return width;
	}

	public void SetWidth(float value)
	{
		width = value;
	}

	public float GetHeight()
	{
		return height;
	}

	public void SetHeight(float value)
	{
		height = value;
	}

	public float GetLeftEdge()
	{
		return GetLeft();
	}

	public void SetLeftEdge(float value)
	{
		// Left 10, width 20, set to 15 gives width 15, so the right edge stays at 30.
		float delta = value - left;
		left = value;
		width -= delta;
	}

	public float GetTopEdge()
	{
		return GetTop();
	}

	public void SetTopEdge(float value)
	{
		float delta = value - top;
		top = value;
		height -= delta;
	}

	public float GetRight()
	{
		return GetLeft() + GetWidth();
	}

	public void SetRight(float value)
	{
		// Only width changes, so left stays put.
		float delta = value - GetRight();
		width += delta;
	}

	public float GetBottom()
	{
		return GetTop() + GetHeight();
	}

	public void SetBottom(float value)
	{
		float delta = value - GetBottom();
		height += delta;
	}

	[vUb]
	public bool IsEmpty => !(GetWidth() > 0f) || GetHeight() <= 0f;

	[vUb]
	internal bool HasPositiveArea
	{
		get
		{
			// Needs positive size and the right or bottom edge past zero: left -5, width 3, top 1,
			// height 2 qualifies because bottom is 3.
			return height > 0f && width > 0f && (left + width > 0f || top + height > 0f);
		}
	}

	public static implicit operator FloatRectangle(IntRect rect)
	{
		return new FloatRectangle(rect.GetLeft(), rect.GetTop(), rect.GetWidth(), rect.GetHeight());
	}

	public static bool operator ==(FloatRectangle first, FloatRectangle second)
	{
		if (first.GetLeft() == second.GetLeft() && first.GetTop() == second.GetTop() && first.GetWidth() == second.GetWidth())
		{
			return first.GetHeight() == second.GetHeight();
		}
		return false;
	}

	public static bool operator !=(FloatRectangle first, FloatRectangle second)
	{
		return !(first == second);
	}

	public static FloatRectangle operator *(FloatRectangle rect, float factor)
	{
		return new FloatRectangle(rect.GetLeft() * factor, rect.GetTop() * factor, rect.GetWidth() * factor, rect.GetHeight() * factor);
	}

	public static FloatRectangle operator /(FloatRectangle rect, float divisor)
	{
		// Division by zero is rejected; multiplication needs no such check.
		if (divisor == 0f)
		{
			throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596796810), ResourceCache.Lookup(596796913));
		}
		return new FloatRectangle(rect.GetLeft() / divisor, rect.GetTop() / divisor, rect.GetWidth() / divisor, rect.GetHeight() / divisor);
	}

	/// <summary>
	/// Corners in either order give a non-negative size.
	/// </summary>
	public static FloatRectangle FromCorners(ControlPoint first, ControlPoint second)
	{
		float minX = Math.Min(first.GetX(), second.GetX());
		float maxX = Math.Max(first.GetX(), second.GetX());
		float minY = Math.Min(first.v(), second.v());
		float maxY = Math.Max(first.v(), second.v());
		return FromLTRB(minX, minY, maxX, maxY);
	}

	public static FloatRectangle Inflated(FloatRectangle rect, float x, float y)
	{
		FloatRectangle result = rect;
		result.Inflate(x, y);
		return result;
	}

	public static FloatRectangle Intersect(FloatRectangle first, FloatRectangle second)
	{
		float newLeft = Math.Max(first.GetLeft(), second.GetLeft());
		float newRight = Math.Min(first.GetLeft() + first.GetWidth(), second.GetLeft() + second.GetWidth());
		float newTop = Math.Max(first.GetTop(), second.GetTop());
		float newBottom = Math.Min(first.GetTop() + first.GetHeight(), second.GetTop() + second.GetHeight());
		// Rectangles that only touch give a zero-width or zero-height result; disjoint ones give
		// the default value.
		if (newRight >= newLeft && newBottom >= newTop)
		{
			return new FloatRectangle(newLeft, newTop, newRight - newLeft, newBottom - newTop);
		}
		return empty;
	}

	/// <summary>
	/// Empty rectangles are not skipped, so a zero rectangle at the origin stretches the union to
	/// (0,0).
	/// </summary>
	public static FloatRectangle Union(FloatRectangle first, FloatRectangle second)
	{
		float newLeft = Math.Min(first.GetLeft(), second.GetLeft());
		float newRight = Math.Max(first.GetLeft() + first.GetWidth(), second.GetLeft() + second.GetWidth());
		float newTop = Math.Min(first.GetTop(), second.GetTop());
		float newBottom = Math.Max(first.GetTop() + first.GetHeight(), second.GetTop() + second.GetHeight());
		return new FloatRectangle(newLeft, newTop, newRight - newLeft, newBottom - newTop);
	}

	public static FloatRectangle FromLTRB(float left, float top, float right, float bottom)
	{
		return new FloatRectangle(left, top, right - left, bottom - top);
	}

	/// <summary>
	/// Left 10, width -4 becomes left 6, width 4.
	/// </summary>
	public void Normalize()
	{
		if (width < 0f)
		{
			left += width;
			width = 0f - width;
		}
		if (height < 0f)
		{
			top += height;
			height = 0f - height;
		}
	}

	public bool Contains(float x, float y)
	{
		// Half-open: left and top edges are inside, right and bottom are outside.
		if (GetLeft() <= x && x < GetLeft() + GetWidth() && GetTop() <= y)
		{
			return y < GetTop() + GetHeight();
		}
		return false;
	}

	public bool ContainsPoint(ControlPoint point)
	{
		return Contains(point.GetX(), point.v());
	}

	public bool ContainsRectangle(FloatRectangle rect)
	{
		// Edges may coincide, so a rectangle contains itself.
		if (GetLeft() <= rect.GetLeft() && rect.GetLeft() + rect.GetWidth() <= GetLeft() + GetWidth() && GetTop() <= rect.GetTop() && rect.GetTop() + rect.GetHeight() <= GetTop() + GetHeight())
		{
			return true;
		}
		return false;
	}

	public void Inflate(float x, float y)
	{
		SetLeft(GetLeft() - x);
		SetTop(GetTop() - y);
		SetWidth(GetWidth() + 2f * x);
		SetHeight(GetHeight() + 2f * y);
	}

	public void InflateBySize(FloatPoint size)
	{
		Inflate(size.mkw(), size.v());
	}

	public void IntersectWith(FloatRectangle rect)
	{
		// Without overlap this becomes the default all-zero value.
		FloatRectangle intersection = Intersect(rect, this);
		SetLeft(intersection.GetLeft());
		SetTop(intersection.GetTop());
		SetWidth(intersection.GetWidth());
		SetHeight(intersection.GetHeight());
	}

	public bool IntersectsWith(FloatRectangle rect)
	{
		// Strict comparisons, so rectangles sharing only an edge do not intersect, while Intersect
		// returns a zero-size result for them.
		if (rect.GetLeft() < GetLeft() + GetWidth() && GetLeft() < rect.GetLeft() + rect.GetWidth() && rect.GetTop() < GetTop() + GetHeight())
		{
			return GetTop() < rect.GetTop() + rect.GetHeight();
		}
		return false;
	}

	public void Offset(ControlPoint offset)
	{
		Offset(offset.GetX(), offset.v());
	}

	public void Offset(float x, float y)
	{
		SetLeft(GetLeft() + x);
		SetTop(GetTop() + y);
	}

	public override bool Equals(object obj)
	{
		if (!(obj is FloatRectangle other))
		{
			return false;
		}
		if (other.GetLeft() == GetLeft() && other.GetTop() == GetTop() && other.GetWidth() == GetWidth())
		{
			return other.GetHeight() == GetHeight();
		}
		return false;
	}

	public override int GetHashCode()
	{
		// Fractions are dropped by the uint casts before rotating by 13, 26 and 7 bits, so
		// rectangles differing only in fractions share a hash.
		return (int)(uint)GetLeft() ^ (int)((uint)GetTop() << 13 | (uint)GetTop() >> 19) ^ (int)((uint)GetWidth() << 26 | (uint)GetWidth() >> 6) ^ (int)((uint)GetHeight() << 7 | (uint)GetHeight() >> 25);
	}

	public override string ToString()
	{
		CultureInfo currentCulture = CultureInfo.CurrentCulture;
		string format = IntRect.ToStringFormat;
		// Uses the current culture, so the decimal separator varies with the thread's culture.
		return string.Format(currentCulture, format, left, top, width, height);
	}
}
/// <summary>
/// Reads a header record, then the count it declares minus one further records, keeping those that
/// parse.
/// </summary>
internal sealed class ArchiveReader : RecordReaderBase2
{
	internal ArchiveReader(Stream stream)
		: base(stream)
	{
	}

	internal override ImageSource ReadImage()
	{
		EmfContext context = new EmfContext();
		((ImageSource)context).d().Clear();
		context.d(new BUE());
		Record2 header = new Record2(context);
		iw headerReader = new iw();
		ChunkHandler.d(header, d());
		headerReader.QAiFd(ref header, d());
		// Records are read only when the header check passes; otherwise the empty context is
		// returned.
		if (((q6)header).d().lpo())
		{
			((ImageSource)context).d().Add(header);
			context.d((q6)header);
			// The header is part of the declared count, hence minus one.
			uint recordCount = context.d().d().c() - 1;
			for (uint index = 0u; index < recordCount; index++)
			{
				Record2 record = new Record2(context);
				long position = d().Position;
				// A record whose chunk read fails is skipped without any seek.
				if (ChunkHandler.d(record, d()))
				{
					if (BX.d(record.jve()).QAiFd(ref record, d()))
					{
						((ImageSource)context).d().Add(record);
					}
					// The stream moves to the record's declared end: size 40 with 32 consumed
					// skips 8 bytes, while reading past the size throws.
					int consumed = (int)(d().Position - position);
					int remaining = record.GetSize() - consumed;
					if (remaining > 0)
					{
						d().Seek(remaining, SeekOrigin.Current);
					}
					else if (remaining < 0)
					{
						throw new InvalidInputException(ResourceCache.Lookup(596786131));
					}
				}
			}
		}
		return context;
	}

	internal override bool CanRead()
	{
		// Reads up to 64 bytes and then seeks back, so detection does not move the stream.
		// Fewer than 44 bytes cannot hold the header, so detection returns false.
		long position = d().Position;
		byte[] header = new BinaryReader(d()).ReadBytes(64);
		d().Seek(position, SeekOrigin.Begin);
		if (header.Length < 44)
		{
			return false;
		}
		// Both a type value at offset 0 and a signature at offset 40 must match.
		if (BitConverter.ToUInt32(header, 0) == 1)
		{
			return BitConverter.ToUInt32(header, 40) == 1179469088;
		}
		return false;
	}
}
