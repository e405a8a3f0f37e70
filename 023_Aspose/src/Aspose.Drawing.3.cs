/*
 * Supplies small parts of an image decoding and rendering pipeline: readers for records and framed
 * payloads, a 16-bit delta decoder, conversion of CMYK rows, JPEG format registration, pixel value
 * filters, a parallel copy that mirrors tiles, a flattening enumerator and an RGB value class.
 * Each type works only on the streams, buffers or records passed to it, so none depends on another
 * here. Delta16Predictor is the one with state between calls: its running sum carries from one
 * Decode or Accumulate call to the next until Reset clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

internal sealed class EmptyPlaceholder
{
	public EmptyPlaceholder()
	{
	}
}
internal sealed class IntegerRecordReader : ChunkHandler
{
	public IntegerRecordReader()
	{
	}

	/// <summary>
	/// Reads a 32-bit unsigned value, which BinaryReader reads little-endian, and casts it to
	/// ClipObject. The incoming record is wrapped in a new DecodeState that replaces the caller's
	/// reference. It returns true whenever the read does not throw.
	/// </summary>
	internal override bool ReadRecord(ref Record2 record, Stream stream)
	{
		DecodeState result = new DecodeState(record);
		BinaryReader binaryReader = new BinaryReader(stream);
		result.d((ClipObject)(int)binaryReader.ReadUInt32());
		record = result;
		return true;
	}
}
/// <summary>
/// Undoes horizontal differencing on 16-bit samples, so that each stored value becomes the running
/// sum of all deltas before it.
/// </summary>
internal sealed class Delta16Predictor : ArrayTransformBase
{
	private readonly bool littleEndian;

	/// <summary>
	/// Running sum carried across calls, so a row split over several Decode calls keeps adding up
	/// correctly.
	/// </summary>
	private ushort accumulator;

	public Delta16Predictor(int width, int height, int bitsPerSample, IntRect area, ByteOrder byteOrder)
		: base(width, height, bitsPerSample, area)
	{
		this.littleEndian = byteOrder == ByteOrder.LittleEndian;
	}

	/// <summary>
	/// Each sample takes two bytes, so offset moves by 2 per sample while position counts samples.
	/// Sums wrap modulo 65536. For example, the deltas 100, 5 and 65533 (which is -3) decode to
	/// 100, 105 and 102.
	/// </summary>
	protected override void Decode(ref int position, byte[] buffer, int offset, int length, int count)
	{
		ushort num = this.accumulator;
		if (this.littleEndian)
		{
			for (int i = 0; i < count; i++)
			{
				num = (ushort)(num + (ushort)(buffer[offset] | (buffer[offset + 1] << 8)));
				buffer[offset] = (byte)num;
				buffer[offset + 1] = (byte)(num >> 8);
				offset += 2;
			}
		}
		else
		{
			// This is the big-endian form of the loop: the high byte comes first, so the byte
			// order of the writes is reversed.
			for (int j = 0; j < count; j++)
			{
				num = (ushort)(num + (ushort)(buffer[offset + 1] | (buffer[offset] << 8)));
				buffer[offset + 1] = (byte)num;
				buffer[offset] = (byte)(num >> 8);
				offset += 2;
			}
		}
		position += count;
		this.accumulator = num;
	}

	protected override void Reset()
	{
		this.accumulator = 0;
	}

	/// <summary>
	/// Moves the running sum forward over count samples but leaves the buffer unchanged. This lets
	/// samples that are not written out still feed the samples that follow them.
	/// </summary>
	protected override void Accumulate(byte[] buffer, int offset, int length, int count)
	{
		ushort num = this.accumulator;
		for (int i = 0; i < count; i++)
		{
			num = (ushort)(num + (ushort)(this.littleEndian
				? buffer[offset] | (buffer[offset + 1] << 8)
				: buffer[offset + 1] | (buffer[offset] << 8)));
			offset += 2;
		}
		this.accumulator = num;
	}
}
internal sealed class PayloadCodec : BlockCodec
{
	public PayloadCodec()
	{
	}

	/// <summary>
	/// The first value read is kept and later used as the absolute seek position. The next value
	/// must be 3, and the one after it must be 1. The method then reads two bytes, seeks back to
	/// the saved position, reads num2 + 1 (so 4) bytes, and requires the value after them to be 0.
	/// </summary>
	public byte[] ReadPayload(ByteBuffer buffer)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(ResourceCache.Lookup(596687831));
		}
		long num = buffer.sziFd();
		int num2 = buffer.sziFd();
		byte[] array = new byte[num2 + 1];
		if (num2 != 3)
		{
			throw new ArgumentException(ResourceCache.Lookup(596687834));
		}
		if (buffer.sziFd() != 1)
		{
			throw new ArgumentException(ResourceCache.Lookup(596687620));
		}
		byte[] array2 = new byte[2];
		buffer.sziFd(array2, 0, array2.Length);
		BitConverter.ToUInt16(array2, 0);
		buffer.sziFd(num, SeekMode.Begin);
		buffer.sziFd(array, 0, array.Length);
		if (buffer.sziFd() != 0)
		{
			throw new DecodingException(ResourceCache.Lookup(596687690));
		}
		return array;
	}

	/// <summary>
	/// Writes the payload bytes as they are, followed by one zero byte.
	/// </summary>
	public void WritePayload(byte[] payload, Stream stream)
	{
		if (payload == null)
		{
			throw new ArgumentNullException(ResourceCache.Lookup(596687568));
		}
		if (stream == null)
		{
			throw new ArgumentNullException(ResourceCache.Lookup(596687559));
		}
		stream.Write(payload, 0, payload.Length);
		stream.WriteByte(0);
	}
}
internal sealed class ParallelTransform : TileSourceBase
{
	public ParallelTransform(int width, int height)
		: base(new DataSource2(width, height))
	{
	}

	/// <summary>
	/// Copies a tile into the image while flipping it both left to right and top to bottom. When a
	/// list is returned, it is written directly. Otherwise each pixel goes as 4 bytes through the
	/// fallback buffer. The pixels array stays pinned until every row has finished.
	/// </summary>
	public override unsafe void Render(IntRect area, int[] pixels, PackedPoint origin, PackedPoint offset)
	{
		WorkState state = new WorkState();
		state.owner = this;
		state.rowCount = GetSource().v();
		state.rowLength = GetSource().GetWidth();
		state.columnCount = area.GetWidth();
		int height = area.GetHeight();
		state.offsetY = area.Top();
		state.offsetX = area.Left();
		state.output = IsDisposed();
		using (PinnedArray<int> pinned = new PinnedArray<int>(pixels))
		{
			state.source = pinned.d();
			if (state.output != null)
			{
				Parallel.For(0, height, new Action<int>(state.ProcessRow));
				return;
			}
			Parallel.For(0, height, new Action<int>(state.ProcessRowLocked));
		}
	}

	private sealed class WorkState
	{
		public int columnCount;

		public int rowLength;

		public int offsetX;

		public int rowCount;

		public int offsetY;

		public IList<int> output;

		public ParallelTransform owner;

		public unsafe int* source;

		public WorkState()
		{
		}

		/// <summary>
		/// Example: with rowLength 4, offsetX 0, rowCount 3, offsetY 0 and row 0, pixel i = 0 lands
		/// at index 3 in row 2, which is element 11.
		/// </summary>
		internal unsafe void ProcessRow(int row)
		{
			int start = row * columnCount;
			for (int i = 0; i < columnCount; i++)
			{
				int index = rowLength - (i + offsetX) - 1;
				int rowOffset = (rowCount - (row + offsetY) - 1) * rowLength;
				output[index + rowOffset] = source[start + i];
			}
		}

		/// <summary>
		/// The seek and the write must stay inside one lock. Otherwise another row's thread could
		/// move the shared position between them. The position is in bytes, so the element index is
		/// multiplied by 4.
		/// </summary>
		internal unsafe void ProcessRowLocked(int row)
		{
			int start = row * columnCount;
			for (int i = 0; i < columnCount; i++)
			{
				int index = rowLength - (i + offsetX) - 1;
				int rowOffset = (rowCount - (row + offsetY) - 1) * rowLength;
				int position = (index + rowOffset) * 4;
				lock (owner.GetFallbackBuffer().XziFOpA56jOExLI92y0cACAWmu0T5M4())
				{
					owner.GetFallbackBuffer().sziFd((long)position, SeekMode.Begin);
					owner.GetFallbackBuffer().sziFd(BitConverter.GetBytes(source[start + i]), 0, 4);
				}
			}
		}
	}
}
internal sealed class CodecException3 : CodecException4
{
	public CodecException3()
	{
	}

	public CodecException3(string message)
		: base(message)
	{
	}

	public CodecException3(string message, Exception innerException)
		: base(message, innerException)
	{
	}
}
/// <summary>
/// Flattens each source element's sub-sequence into one stream, in order. The object is its own
/// enumerator, so GetEnumerator hands back the same state each time it is called.
/// </summary>
internal sealed class FlattenEnumerator<TSource, TResult> : IEnumerable<TResult>, IEnumerable, IEnumerator<TResult>, IEnumerator, IDisposable
{
	private readonly Converter2<TSource, IEnumerable<TResult>> selector;

	private readonly IEnumerator<TSource> outer;

	private IEnumerator<TResult> inner;

	public TResult Current
	{
		get
		{
			// Throws until MoveNext has returned true, and again after enumeration has finished.
			if (inner == null)
			{
				throw new IndexOutOfRangeException(ResourceCache.Lookup(596789912));
			}
			return inner.Current;
		}
	}

	object IEnumerator.Current => Current;

	public FlattenEnumerator(IEnumerable<TSource> source, Converter2<TSource, IEnumerable<TResult>> selector)
	{
		this.selector = selector;
		this.outer = source.GetEnumerator();
	}

	public bool MoveNext()
	{
		while (true)
		{
			if (inner == null)
			{
				if (!outer.MoveNext())
				{
					return false;
				}
				inner = selector(outer.Current).GetEnumerator();
			}
			if (inner.MoveNext())
			{
				return true;
			}
			inner.Dispose();
			inner = null;
			// Each empty inner sequence is skipped in a loop before the next element is found.
		}
	}

	public void Reset()
	{
		outer.Reset();
		if (inner != null)
		{
			inner.Dispose();
			inner = null;
		}
	}

	public IEnumerator<TResult> GetEnumerator()
	{
		return this;
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public void Dispose()
	{
		outer.Dispose();
		if (inner != null)
		{
			inner.Dispose();
		}
	}
}
internal class RgbColor
{
	private byte red;

	private byte green;

	private byte blue;

	public RgbColor(Color color)
	{
		red = color.R;
		green = color.G;
		blue = color.B;
	}

	public RgbColor(byte red, byte green, byte blue)
	{
		this.red = red;
		this.green = green;
		this.blue = blue;
	}

	public byte GetRed()
	{
		return red;
	}

	public void SetRed(byte value)
	{
		red = value;
	}

	public byte GetGreen()
	{
		return green;
	}

	public void SetGreen(byte value)
	{
		green = value;
	}

	public byte GetBlue()
	{
		return blue;
	}

	public void SetBlue(byte value)
	{
		blue = value;
	}

	/// <summary>
	/// Alpha is always fully opaque, since this class stores no alpha value.
	/// </summary>
	public virtual Color ToColor()
	{
		return Color.FromArgb(255, red, green, blue);
	}

	protected bool EqualsComponents(RgbColor other)
	{
		if (red == other.red && green == other.green)
		{
			return blue == other.blue;
		}
		return false;
	}

	/// <summary>
	/// Equal only when the runtime types match exactly, so a subclass instance never equals a base
	/// instance that has the same components.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (this == obj)
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return EqualsComponents((RgbColor)obj);
	}
}
internal sealed class CmykToRgbConverter : YCbCrTables
{
	public CmykToRgbConverter()
	{
	}

	/// <summary>
	/// Each source byte is inverted and then inverted again, so every channel works out to source ×
	/// key / 255. For example, 255 with key 128 gives 128. The three results feed fixed-point sums
	/// of table entries at 256-entry offsets, and each sum is shifted right by 16 to give one
	/// output byte. Source row and pixel offsets come from base-class members.
	/// </summary>
	protected override void ConvertCmykRows(byte[] source, int sourceOffset, int sourceSize, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int num = default(int);
		for (int i = 0; i < height; i++)
		{
			int num2 = sourceOffset + this.u * i;
			int num3 = i * destinationStride + destinationOffset;
			for (int j = 0; j < width; j++)
			{
				num = j * this.e.kju() + num2;
				double num4 = 1.0 - (double)(int)source[num++] / 255.0;
				double num5 = 1.0 - (double)(int)source[num++] / 255.0;
				double num6 = 1.0 - (double)(int)source[num++] / 255.0;
				double num7 = 1.0 - (double)(int)source[num] / 255.0;
				// The clamp keeps the value within 0..255 before the byte cast, so it can index
				// the 256-wide table slices.
				byte num8 = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - num4) * (1.0 - num7)));
				byte b2 = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - num5) * (1.0 - num7)));
				byte c2 = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - num6) * (1.0 - num7)));
				destination[num3++] = (byte)(lookupTable[num8] + lookupTable[b2 + 256] + lookupTable[c2 + 512] >> 16);
				destination[num3++] = (byte)(lookupTable[num8 + 768] + lookupTable[b2 + 1024] + lookupTable[c2 + 1280] >> 16);
				destination[num3++] = (byte)(lookupTable[num8 + 1280] + lookupTable[b2 + 1536] + lookupTable[c2 + 1792] >> 16);
			}
		}
	}
}
internal sealed class JpegFormatHandler : IFormatHandler, IImageFormat
{
	/// <summary>
	/// Registers the JPEG extensions with the codec registry as soon as this handler is built.
	/// </summary>
	internal JpegFormatHandler()
	{
		CodecRegistry.RegisterExtensions(ResourceCache.Lookup(596825412), new JpegCodec(), ImageFormat2.Jpeg);
	}

	[SpecialName]
	public ImageFormat2 GetFormat()
	{
		return ImageFormat2.Jpeg;
	}

	public bool CanHandle(ImageBase image, IImageData data)
	{
		// Returns true only when the data is a JpegCodec and an image is present.
		if (data is JpegCodec)
		{
			return image != null;
		}
		return false;
	}

	public ICodecSession CreateSession()
	{
		return new ImageEncoder();
	}
}
internal sealed class ValueReplacer : IArrayFilter, CopyStepBase, ISummable
{
	private readonly int replacement;

	private readonly IArrayFilter inner;

	private readonly int target;

	internal ValueReplacer(int target, int replacement, IArrayFilter inner)
	{
		this.target = target;
		this.replacement = replacement;
		this.inner = inner;
	}

	/// <summary>
	/// Passes the work to a RangeBase built from the same target, replacement and inner filter.
	/// </summary>
	public void Apply(IntRect area, int[] values, PackedPoint origin, PackedPoint offset)
	{
		RangeBase rangeBase = new RangeBase(this.target, this.replacement, this.inner);
		rangeBase.vEiFd(area, values, origin, offset);
	}

	public void ReplaceValues(IntRect area, long[] values, PackedPoint origin, PackedPoint offset)
	{
		// If both target and replacement are zero, the values pass through unchanged. Otherwise
		// both are expanded to the 16-bit packing, and entries equal to the target or equal to
		// zero become the replacement. The inner filter always runs afterward.
		if (this.target != 0 || this.replacement != 0)
		{
			long target64 = ColorPacking.ExpandTo16(this.target);
			long replacement64 = ColorPacking.ExpandTo16(this.replacement);
			for (int i = 0; i < values.Length; i++)
			{
				if (values[i] == target64 || values[i] == 0)
				{
					values[i] = replacement64;
				}
			}
		}
		this.inner.ReplaceValues(area, values, origin, offset);
	}

	/// <summary>
	/// Returns 0 when the inner filter is not ISummable. Otherwise it returns the inner filter's
	/// sum unchanged.
	/// </summary>
	public long SumInner(long value)
	{
		long num = 0L;
		if (this.inner is ISummable summable)
		{
			num += summable.SumInner(value);
		}
		return num;
	}
}
