/*
 * A grab bag of small, largely independent internal types that plug into their base classes
 * through overrides. They include a style entry that reads four three-part vectors and an opacity
 * from a float list and builds a transform, and big-endian header readers and a stream probe.
 * There is also a row writer for 16-bit samples, a stream whose position is measured from a byte
 * segment, and rectangle helpers for multipage and animated images. The rest are a lock-guarded
 * dictionary, a byte scanner that collects ASCII text, and catalogs that map strings to standard
 * property values.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using SelneNo;
using SelneNo.FileFormats.Wmf.Objects;

[TagAttribute]
internal class ImageStyle : ColorEntry
{
	/// <summary>
	/// List items 1 to 3 go here as X, Y and Z, and BuildTransform uses this as the first basis
	/// vector.
	/// </summary>
	private Vector4D outlineVector;

	private Vector4D fillVector;

	private Vector4D shadowVector;

	/// <summary>
	/// List items 10 to 12 go here, and BuildTransform uses this only as the translation.
	/// </summary>
	private Vector4D glowVector;

	private double opacity;

	public Vector4D GetOutlineVector()
	{
		return outlineVector;
	}

	public Vector4D GetFillVector()
	{
		return fillVector;
	}

	public Vector4D GetShadowVector()
	{
		return shadowVector;
	}

	public Vector4D GetGlowVector()
	{
		return glowVector;
	}

	public double GetOpacity()
	{
		return opacity;
	}

	[SpecialName]
	public override string __nd0c16804cceaaf90fd091a74()
	{
		return StringDecoder.DecodeString(312690907);
	}

	/// <summary>
	/// Runs the base parsing first, then fills fresh vectors from fixed slots, so the list needs at
	/// least 14 entries (indexes 0 to 13) or indexing throws. Index 0 is not read here, and no W
	/// component is set.
	/// </summary>
	public override void __nc1631c0bbf2beef213199b80(string name, List<int> intValues, List<float> list, List<string> stringValues)
	{
		base.__nc1631c0bbf2beef213199b80(name, intValues, list, stringValues);
		outlineVector = new Vector4D();
		outlineVector.SetX(list[1]);
		outlineVector.SetY(list[2]);
		outlineVector.SetZ(list[3]);
		fillVector = new Vector4D();
		fillVector.SetX(list[4]);
		fillVector.SetY(list[5]);
		fillVector.SetZ(list[6]);
		shadowVector = new Vector4D();
		shadowVector.SetX(list[7]);
		shadowVector.SetY(list[8]);
		shadowVector.SetZ(list[9]);
		glowVector = new Vector4D();
		glowVector.SetX(list[10]);
		glowVector.SetY(list[11]);
		glowVector.SetZ(list[12]);
		opacity = list[13];
	}

	public Matrix4 BuildTransform()
	{
		Matrix4 matrix = new Matrix4();
		// The basis multiply is skipped when outline X + fill Y + shadow Z equals exactly 3.0, as
		// with 1, 1, 1. This is an exact floating test, so 0.9999 + 1 + 1 still multiplies.
		if (outlineVector.GetX() + fillVector.GetY() + shadowVector.GetZ() != 3.0)
		{
			matrix *= Matrix4.FromBasisVectors(GetOutlineVector(), GetFillVector(), GetShadowVector());
		}
		// The translation matrix is on the left of the product, and the glow components are
		// narrowed to float for it.
		return Matrix4.Translation((float)GetGlowVector().GetX(), (float)GetGlowVector().GetY(), (float)GetGlowVector().GetZ()) * matrix;
	}

	/// <summary>
	/// Direction values get one of two strings, depending on whether they differ from the default.
	/// Every other value falls through to the base description.
	/// </summary>
	protected override string DescribeValue(object obj)
	{
		if (obj is Direction)
		{
			if ((Direction)obj != default(Direction))
			{
				return StringDecoder.DecodeString(312641409);
			}
			return StringDecoder.DecodeString(312958936);
		}
		return base.DescribeValue(obj);
	}

	/// <summary>
	/// Base equality must hold before the vectors and opacity are compared, so an object of another
	/// type fails here or at the cast.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (!base.Equals(obj))
		{
			return false;
		}
		ImageStyle other = obj as ImageStyle;
		if (other == null)
		{
			return false;
		}
		return outlineVector == other.outlineVector && fillVector == other.fillVector && shadowVector == other.shadowVector && glowVector == other.glowVector && opacity == other.opacity;
	}

	/// <summary>
	/// Hashing only the base state still gives equal hashes for objects this Equals calls equal,
	/// since it requires base equality first.
	/// </summary>
	public override int GetHashCode()
	{
		return base.GetHashCode();
	}
}
[TagAttribute]
internal sealed class HeaderReader2 : ChannelInfoBase
{
	[SpecialName]
	public int TypeCode()
	{
		return 1064;
	}

	/// <summary>
	/// Needs at least 12 bytes: a big-endian int at offset 0 and a big-endian double at offset 4.
	/// Shorter input throws, carrying the partly built block.
	/// </summary>
	public PsdResource ReadHeader(byte[] data)
	{
		ImageHeaderBlock jnd = new ImageHeaderBlock();
		if (data.Length < 12)
		{
			throw new PsdContextException(StringDecoder.DecodeString(312872222), jnd);
		}
		jnd.Version = ByteOrderConverter.ReadInt32BigEndian(data, 0);
		jnd.AspectRatio = ByteOrderConverter.ReadDoubleBigEndian(data, 4);
		return jnd;
	}
}
internal sealed class RecordProcessor : WmfRecordHandler
{
	public override void FlushRecord(WmfObject record, bool creating, IPositionable Context)
	{
		// The record and the creating flag are ignored, and only the call chain on the context
		// runs.
		Context.__n5494c4c189119ddac4bbeb55().bxzh().qbw();
	}
}
[TagAttribute("This class not in use. Remove this attribute when this class in use.")]
internal sealed class RowWriter
{
	private readonly long startPosition;

	private readonly StreamContainer stream;

	private readonly int rowSize;

	/// <summary>
	/// Reserves a table of channels times rowSize bytes at the current position, with rowSize =
	/// height * 2, and moves the stream past it. For example, height 100 and 3 channels give
	/// rowSize 200, so the stream moves to start + 600.
	/// </summary>
	public RowWriter(StreamContainer container, PsdHeader header)
	{
		stream = container;
		startPosition = stream.Position;
		rowSize = header.GetHeight() * 2;
		int num = rowSize * header.GetChannels();
		long num2 = startPosition + num;
		stream.Position = num2;
	}

	/// <summary>
	/// Seeks to start + rowSize * rowIndex, so row 2 with rowSize 200 lands at start + 400. It
	/// writes each short as two big-endian bytes and leaves the stream after the last one.
	/// </summary>
	public void WriteRow(short[] row, int rowIndex)
	{
		stream.Seek(startPosition + rowSize * rowIndex, SeekOrigin.Begin);
		short[] array = row;
		foreach (short value in array)
		{
			stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(value));
		}
	}
}
/// <summary>
/// Position is kept in whole-array coordinates, with the setter subtracting and the getter adding
/// the segment's begin index. Length is the segment's length only.
/// </summary>
internal sealed class SegmentStream : ByteArrayStream3
{
	private long offset;

	private readonly long baseOffset;

	private readonly long length;

	public override long Position
	{
		get
		{
			return baseOffset + offset;
		}
		set
		{
			offset = value - baseOffset;
		}
	}

	public override long Length
	{
		get
		{
			return length;
		}
	}

	/// <summary>
	/// The base gets the segment's whole original array. Because offset starts at 0, Position first
	/// reads as the segment's begin index.
	/// </summary>
	public SegmentStream(ByteSegment2 segment)
		: base(segment.SubArray.OriginalArray)
	{
		baseOffset = segment.SubArray.BeginIndex;
		length = segment.GetLength();
	}
}
[TagAttribute]
internal sealed class FormatDetector2 : PsdBlockReader, IStreamProbe
{
	/// <summary>
	/// Reads 8 bytes and compares two big-endian ints with fixed constants, returning false on a
	/// short read. The stream is not rewound, and eof is unused.
	/// </summary>
	public bool IsValidHeader(StreamContainer stream, int eof)
	{
		bool result = false;
		byte[] data = new byte[8];
		if (stream.Read(data) == 8)
		{
			int num = ByteOrderConverter.ReadInt32BigEndian(data, 0);
			int num2 = ByteOrderConverter.ReadInt32BigEndian(data, 4);
			result = num == 943868237 && 1282552118 == num2;
		}
		return result;
	}

	public ResourceBase ReadHeader(StreamContainer stream, int length)
	{
		return ReadBlock(stream, length);
	}
}
[ApiAttribute]
internal static class ImageBoundsHelper
{
	[ApiAttribute]
	public static Rectangle GetPagesBounds(Image image)
	{
		Rectangle rectangle = GetFrameBounds(image);
		IMultipageImage multipageImage = image as IMultipageImage;
		if (multipageImage != null)
		{
			Image[] pages = multipageImage.Pages;
			if (pages != null)
			{
				foreach (Image page in pages)
				{
					rectangle = Rectangle.Union(rectangle, GetFrameBounds(page));
				}
			}
		}
		return rectangle;
	}

	[ApiAttribute]
	public static Rectangle IntersectAndOffset(Rectangle bounds, Rectangle area)
	{
		Rectangle result = area;
		result.Intersect(bounds);
		result.Offset(-bounds.X, -bounds.Y);
		return result;
	}

	[ApiAttribute]
	public static Rectangle GetIntersectionBounds(Image image, Rectangle area)
	{
		Rectangle frameBounds = GetFrameBounds(image);
		Rectangle rectangle = Rectangle.Intersect(area, frameBounds);
		rectangle.Offset(-frameBounds.X, -frameBounds.Y);
		return rectangle;
	}

	[ApiAttribute]
	public static Rectangle GetFrameBounds(Image image)
	{
		Rectangle bounds = image.Bounds;
		IAnimationFrame animationFrame = image as IAnimationFrame;
		if (animationFrame != null)
		{
			bounds.Location = new Point(animationFrame.FrameLeft, animationFrame.FrameTop);
		}
		return bounds;
	}
}
/// <summary>
/// Every lookup and change goes through one lock. Keys, Values and enumeration hand back snapshot
/// lists, so callers iterate without holding it. The constructor is private, and the static factory
/// returns a ConcurrentDictionary rather than an instance of this class.
/// </summary>
internal sealed class SynchronizedDictionary<TKey, TValue> : IDictionary<TKey, TValue>, ICollection<KeyValuePair<TKey, TValue>>, IEnumerable<KeyValuePair<TKey, TValue>>, IEnumerable
{
	private readonly Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>();

	private readonly object syncRoot = new object();

	private SynchronizedDictionary()
	{
	}

	public ICollection<TKey> Keys
	{
		get
		{
			// Count is read outside the lock only to size the list, which still grows if entries
			// were added in between.
			List<TKey> list = new List<TKey>(Count);
			lock (syncRoot)
			{
				list.AddRange(dictionary.Keys);
			}
			return list;
		}
	}

	public ICollection<TValue> Values
	{
		get
		{
			List<TValue> list = new List<TValue>(Count);
			lock (syncRoot)
			{
				list.AddRange(dictionary.Values);
			}
			return list;
		}
	}

	public int Count
	{
		get
		{
			// Read without taking the lock, so it can differ from a snapshot taken right after.
			return dictionary.Count;
		}
	}

	public bool IsReadOnly => false;

	public TValue this[TKey key]
	{
		get
		{
			// The lock is released only if Enter actually took it. A missing key throws from the
			// indexer, and the lock is still released in finally.
			bool lockTaken = false;
			try
			{
				Monitor.Enter(syncRoot, ref lockTaken);
				return dictionary[key];
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(syncRoot);
				}
			}
		}
		set
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(syncRoot, ref lockTaken);
				// Overwrites an existing key instead of throwing, unlike Add.
				dictionary[key] = value;
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(syncRoot);
				}
			}
		}
	}

	public static IDictionary<TKey, TValue> CreateConcurrentDictionary()
	{
		return new ConcurrentDictionary<TKey, TValue>();
	}

	public void Add(TKey key, TValue value)
	{
		bool lockTaken = false;
		try
		{
			Monitor.Enter(syncRoot, ref lockTaken);
			// A duplicate key throws from the inner Add, and the finally block still releases the
			// lock.
			dictionary.Add(key, value);
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(syncRoot);
			}
		}
	}

	public void Add(KeyValuePair<TKey, TValue> item)
	{
		Add(item.Key, item.Value);
	}

	public void Clear()
	{
		bool lockTaken = false;
		try
		{
			Monitor.Enter(syncRoot, ref lockTaken);
			dictionary.Clear();
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(syncRoot);
			}
		}
	}

	public bool Contains(KeyValuePair<TKey, TValue> item)
	{
		bool lockTaken = false;
		try
		{
			Monitor.Enter(syncRoot, ref lockTaken);
			return ((ICollection<KeyValuePair<TKey, TValue>>)dictionary).Contains(item);
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(syncRoot);
			}
		}
	}

	public bool ContainsKey(TKey key)
	{
		bool lockTaken = false;
		try
		{
			Monitor.Enter(syncRoot, ref lockTaken);
			return dictionary.ContainsKey(key);
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(syncRoot);
			}
		}
	}

	public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
	{
		bool lockTaken = false;
		try
		{
			Monitor.Enter(syncRoot, ref lockTaken);
			((ICollection<KeyValuePair<TKey, TValue>>)dictionary).CopyTo(array, arrayIndex);
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(syncRoot);
			}
		}
	}

	public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
	{
		List<KeyValuePair<TKey, TValue>> list = new List<KeyValuePair<TKey, TValue>>(Count);
		lock (syncRoot)
		{
			list.AddRange(dictionary);
		}
		return list.GetEnumerator();
	}

	public bool Remove(TKey key)
	{
		bool lockTaken = false;
		try
		{
			Monitor.Enter(syncRoot, ref lockTaken);
			return dictionary.Remove(key);
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(syncRoot);
			}
		}
	}

	public bool Remove(KeyValuePair<TKey, TValue> item)
	{
		bool lockTaken = false;
		try
		{
			Monitor.Enter(syncRoot, ref lockTaken);
			return ((ICollection<KeyValuePair<TKey, TValue>>)dictionary).Remove(item);
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(syncRoot);
			}
		}
	}

	public bool TryGetValue(TKey key, out TValue value)
	{
		bool lockTaken = false;
		try
		{
			Monitor.Enter(syncRoot, ref lockTaken);
			return dictionary.TryGetValue(key, out value);
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(syncRoot);
			}
		}
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
internal sealed class IndexHelper2
{
	/// <summary>
	/// Clamps into 0 to count - 1. For count 5, index -3 gives 0 and index 9 gives 4. Count 0 gives
	/// -1.
	/// </summary>
	private static int ClampIndex(int index, int count)
	{
		index = Math.Max(index, 0);
		return Math.Min(index, count - 1);
	}
}
/// <summary>
/// The registry is built once in the static constructor with three string keys. CreateRoot returns
/// the same value registered under the first key.
/// </summary>
internal sealed class VoiceCatalog : NamedValueReader
{
	private static Registry<ValueBase> lookup;

	[SpecialName]
	public override string GetName()
	{
		return StringDecoder.DecodeString(312702473);
	}

	[SpecialName]
	public override CssProperty GetKind()
	{
		return CssProperty.Speak;
	}

	[SpecialName]
	public override bool IsEmptyAllowed()
	{
		return true;
	}

	public override ValueBase CreateRoot()
	{
		return ValueCatalog.StandardProperties.bvji;
	}

	public override Registry<ValueBase> GetLookup()
	{
		return lookup;
	}

	static VoiceCatalog()
	{
		lookup = new Registry<ValueBase>();
		lookup.ceqf(StringDecoder.DecodeString(312695121), ValueCatalog.StandardProperties.bvji);
		lookup.ceqf(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.bvjh);
		lookup.ceqf(StringDecoder.DecodeString(312699484), ValueCatalog.StandardProperties.bvso);
	}
}
internal sealed class TextScanner3 : PatternNode
{
	private string result;

	private StringBuilder builder;

	private static Regex pattern = new Regex(StringDecoder.DecodeString(312507130), RegexOptions.Compiled);

	/// <summary>
	/// The base arrays are set to an empty set and a single ASCII-encoded string, and the text
	/// buffer starts empty.
	/// </summary>
	public TextScanner3(PatternNode baseStream, byte[] eofMarker)
		: base(baseStream, eofMarker)
	{
		boow = new byte[0][];
		boov = new byte[1][] { Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312691584)) };
		builder = new StringBuilder();
	}

	public string GetResult()
	{
		return result;
	}

	public void SetResult(string value)
	{
		result = value;
	}

	/// <summary>
	/// Clears the collected text and the result before the base reset, so a reused scanner starts
	/// from nothing.
	/// </summary>
	public override void ResetState()
	{
		result = null;
		builder = new StringBuilder();
		base.ResetState();
	}

	/// <summary>
	/// Tests the single byte at position as a one-character ASCII string against the regex. On a
	/// match it reports empty output and leaves the position where it is; otherwise the base
	/// decides.
	/// </summary>
	protected override bool TryMatch(int position, out byte[] output, out int nextPosition)
	{
		byte[] bytes = new byte[1];
		bytes[0] = booy[position];
		if (pattern.IsMatch(Encoding.ASCII.GetString(bytes)))
		{
			nextPosition = position;
			output = new byte[0];
			return true;
		}
		return base.TryMatch(position, out output, out nextPosition);
	}

	protected override void Advance(int position)
	{
		// Each consumed byte is appended as one ASCII character before the base advances. Bytes
		// above 127 become '?' under Encoding.ASCII.
		builder.Append(Encoding.ASCII.GetString(new byte[1] { booy[position] }));
		base.Advance(position);
	}

	protected override void Finish()
	{
		// Publishes the collected text as the result before the base finishes.
		result = builder.ToString();
		base.Finish();
	}
}
internal sealed class StreamCursor
{
	private long position;

	private RecordHeader2 buffer;

	public long GetPosition()
	{
		return position;
	}

	public void SetPosition(long value)
	{
		position = value;
	}

	public RecordHeader2 GetBuffer()
	{
		return buffer;
	}

	public void SetBuffer(RecordHeader2 value)
	{
		buffer = value;
	}
}
/// <summary>
/// Holds one registered string, and its value is the same one GetDefaultKey returns.
/// </summary>
internal sealed class OutlineVoiceCatalog : CaseInsensitiveResolver
{
	private static Registry<ValueBase> lookupTable;

	[SpecialName]
	public override string GetName()
	{
		return StringDecoder.DecodeString(312702860);
	}

	[SpecialName]
	public override CssProperty GetRole()
	{
		return CssProperty.OutlineColor;
	}

	[SpecialName]
	public override bool IsEnabled()
	{
		return true;
	}

	public override ValueBase GetDefaultKey()
	{
		return ValueCatalog.StandardProperties.bvpe;
	}

	protected override Registry<ValueBase> GetLookupTable()
	{
		return lookupTable;
	}

	static OutlineVoiceCatalog()
	{
		lookupTable = new Registry<ValueBase>();
		lookupTable.ceqf(StringDecoder.DecodeString(312703070), ValueCatalog.StandardProperties.bvpe);
	}
}
