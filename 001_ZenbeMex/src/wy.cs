/// <summary>
/// Decodes image component rows from bit-packed streams, and supplies small, mostly independent
/// helpers for token parsing, string ordering, sector indexing, name lookup and password-based key
/// derivation. The component reader is configured through its setters and then bound to streams
/// with UseFloatSource or UseIntSource. After that, each chunk call reads one row under its own
/// semaphore and pairs it with a running index. The token buffer keeps raw bytes and decoded text
/// side by side, and caches its string and integer views until it is reset. Key derivation checks
/// its cost parameters and then runs the scrypt construction: a PBKDF2 expansion, a memory-hard mix
/// of each block, and a final PBKDF2 over the mixed output.
/// </summary>
internal sealed class ComponentReader : System.IDisposable
{
	/// <summary>
	/// Serialises ReadFloatChunk so that the float index and the stream position advance together.
	/// The int path has its own lock, so int reads do not wait on float reads.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly System.Threading.SemaphoreSlim floatLock;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly System.Threading.SemaphoreSlim intLock;

	/// <summary>
	/// Bounds only a single wait. The chunk readers retry until they get the lock, so a caller can
	/// still block indefinitely.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly System.TimeSpan waitTimeout;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.IO.Stream floatStream;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.IO.Stream intStream;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private byte intBitDepth;

	/// <summary>
	/// Maps a value of intBitDepth bits onto 0..255. It is set by UseIntSource.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private double intScale;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int floatIndex;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int intIndex;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private byte bitDepth;

	/// <summary>
	/// Its ComponentCount is multiplied by the image width to give the values in each float row, so
	/// it must be set before ReadFloatChunk is called.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ArrayMapper colorSpace;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.Drawing.Size imageSize;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.Drawing.Size tileSize;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.Drawing.Size cropSize;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Collection2 filter;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool intEnabled;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool scaled;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool flipped;

	internal ComponentReader()
	{
		// Both semaphores start with one free slot, so each one works as a mutex.
		floatLock = new System.Threading.SemaphoreSlim(1, 1);
		intLock = new System.Threading.SemaphoreSlim(1, 1);
		waitTimeout = System.TimeSpan.FromSeconds(1.0);
	}

	internal byte GetBitDepth()
	{
		return bitDepth;
	}

	internal void SetBitDepth(byte value)
	{
		bitDepth = value;
	}

	internal ArrayMapper GetColorSpace()
	{
		return colorSpace;
	}

	internal void SetColorSpace(ArrayMapper value)
	{
		colorSpace = value;
	}

	internal System.Drawing.Size GetImageSize()
	{
		return imageSize;
	}

	internal void SetImageSize(System.Drawing.Size value)
	{
		imageSize = value;
	}

	internal System.Drawing.Size GetTileSize()
	{
		return tileSize;
	}

	internal void SetTileSize(System.Drawing.Size value)
	{
		tileSize = value;
	}

	internal System.Drawing.Size GetCropSize()
	{
		return cropSize;
	}

	internal void SetCropSize(System.Drawing.Size value)
	{
		cropSize = value;
	}

	internal Collection2 GetFilter()
	{
		return filter;
	}

	internal void SetFilter(Collection2 value)
	{
		filter = value;
	}

	internal bool IsIntEnabled()
	{
		return intEnabled;
	}

	internal void SetIntEnabled(bool value)
	{
		intEnabled = value;
	}

	internal bool IsScaled()
	{
		return scaled;
	}

	internal void SetScaled(bool value)
	{
		scaled = value;
	}

	internal bool IsFlipped()
	{
		return flipped;
	}

	internal void SetFlipped(bool value)
	{
		flipped = value;
	}

	public void Dispose()
	{
		// Only the locks are released here; the streams taken from the sources are not disposed.
		floatLock?.Dispose();
		intLock?.Dispose();
	}

	/// <summary>
	/// Rewinds the stream to its start and restarts the chunk index at zero. Until this is called,
	/// ReadFloatChunk returns empty rows.
	/// </summary>
	internal void UseFloatSource(DocumentNode2 source)
	{
		floatStream = source.GetStream();
		floatStream.Position = 0L;
		floatIndex = 0;
	}

	internal void UseIntSource(DocumentNode2 source, byte depth)
	{
		intStream = source.GetStream();
		intStream.Position = 0L;
		intIndex = 0;
		SetIntEnabled(true);
		intBitDepth = depth;
		// Example: depth 4 gives 255 / 15 = 17, so a raw 15 becomes 255 and a raw 7 becomes 119;
		// depth 8 gives a scale of 1. Depth 0 gives an infinite scale, but ReadIntComponents
		// returns empty before using it.
		intScale = 255.0 / (System.Math.Pow(2.0, intBitDepth) - 1.0);
	}

	[return: ElementNames(new string[] { "Index", "Components" })]
	internal EndpointPair<int, PooledArray<float>> ReadFloatChunk()
	{
		// Waits in one-second slices until the lock is free. The index is taken and the row is
		// read inside the lock, so each index stays matched to the row read with it.
		do
		{
		}
		while (!floatLock.Wait(waitTimeout));
		try
		{
			return new EndpointPair<int, PooledArray<float>>(floatIndex++, ReadFloatComponents());
		}
		finally
		{
			floatLock.Release();
		}
	}

	[return: ElementNames(new string[] { "Index", "Components" })]
	internal EndpointPair<int, PooledArray<int>> ReadIntChunk()
	{
		// Uses the same retry pattern on the int lock.
		do
		{
		}
		while (!intLock.Wait(waitTimeout));
		try
		{
			return new EndpointPair<int, PooledArray<int>>(intIndex++, ReadIntComponents());
		}
		finally
		{
			intLock.Release();
		}
	}

	private static PooledArray<float> ReadComponents(System.IO.Stream stream, byte depth, int count)
	{
		// Computes the bytes needed for count values of depth bits, rounded up. For example, 30
		// values at 12 bits are 360 bits, which is 45 bytes.
		int byteCount = (int)System.Math.Ceiling((decimal)count * (decimal)depth / new decimal(8));
		using (PooledArray<byte> buffer = PooledArray<byte>.Rent(byteCount))
		{
			int read = StreamHelper2.ReadBlock(stream, buffer.GetItems(), 0, byteCount);
			// A short read leaves the tail zeroed, so missing data unpacks as zero values rather
			// than whatever the rented buffer held.
			System.Array.Clear(buffer.GetItems(), read, byteCount - read);
			// The result has room for every whole value those bytes can carry (45 bytes at 12 bits
			// give 30), which is at least count. The unpacker is given count. The caller owns the
			// returned array and must dispose it.
			PooledArray<float> result = PooledArray<float>.Rent((int)System.Math.Ceiling((decimal)byteCount * new decimal(8) / (decimal)depth));
			BitUnpacker.GetUnpacker(depth).Invoke(buffer.GetItems(), result.GetItems(), count);
			return result;
		}
	}

	/// <summary>
	/// One row is ComponentCount values per pixel across the full image width, read at the shared
	/// bit depth. With no stream bound, it returns the shared empty array.
	/// </summary>
	private PooledArray<float> ReadFloatComponents()
	{
		if (floatStream == null)
		{
			return PooledArray<float>.Empty;
		}
		byte componentCount = GetColorSpace().ComponentCount;
		System.Drawing.Size size = GetImageSize();
		int count = componentCount * size.Width;
		return ReadComponents(floatStream, GetBitDepth(), count);
	}

	private PooledArray<int> ReadIntComponents()
	{
		// Returns empty unless UseIntSource has enabled the int path with a non-zero depth.
		if (!IsIntEnabled() || intBitDepth == 0)
		{
			return PooledArray<int>.Empty;
		}
		// Int rows span the tile width with one value per column, not the image width times the
		// component count.
		using (PooledArray<float> values = ReadComponents(intStream, intBitDepth, GetTileSize().Width))
		{
			ArrayRange<float> range = values.Segment();
			ArraySlice<float> slice = range.AsSlice();
			int start = 0;
			System.Drawing.Size size = GetTileSize();
			ArraySlice<float> source = slice.Slice(start, size.Width);
			size = GetTileSize();
			PooledArray<int> result = PooledArray<int>.Rent(size.Width);
			ArrayRange<int> targetRange = result.Segment();
			ArraySlice<int> targetSlice = targetRange.AsSlice();
			int targetStart = 0;
			size = GetTileSize();
			ArraySlice<int> target = targetSlice.Slice(targetStart, size.Width);
			// Each raw value is scaled and truncated toward zero: at depth 4, a raw 10 becomes
			// 170.
			for (int i = 0; i < source.GetCount(); i++)
			{
				target[i] = (int)(source[i] * intScale);
			}
			return result;
		}
	}
}
/// <summary>
/// Holds one token in two forms: the raw bytes written by the reader, and a text buffer that is
/// filled separately. trailingBytes marks a suffix of the raw bytes that ParseInt and
/// HasNonZeroTail read and GetAsString leaves out.
/// </summary>
internal sealed class ValueBuffer
{
	private TokenKind kind;

	private readonly System.IO.MemoryStream bytes = new System.IO.MemoryStream();

	private int trailingBytes;

	/// <summary>
	/// Filled by GetAsString. WriteByte and WriteBytes do not clear it; only Reset and ResetString
	/// do.
	/// </summary>
	private string cachedString;

	private readonly System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

	/// <summary>
	/// Guards intValue, so ParseInt decodes the tail only once per Reset.
	/// </summary>
	private bool intParsed;

	private int intValue;

	private bool marked;

	/// <summary>
	/// Decoded text, filled by WriteChar, DecodeWith or AppendText. It is independent of the raw
	/// bytes.
	/// </summary>
	private readonly System.Text.StringBuilder text = new System.Text.StringBuilder();

	private byte[] cachedBytes;

	internal ValueBuffer()
	{
	}

	internal ValueBuffer(TokenKind kind)
	{
		this.kind = kind;
	}

	internal TokenKind GetKind()
	{
		return kind;
	}

	internal int GetLength()
	{
		return (int)bytes.Length;
	}

	internal int GetTrailingBytes()
	{
		return trailingBytes;
	}

	internal void SetTrailingBytes(int value)
	{
		trailingBytes = value;
	}

	internal byte[] GetCachedBytes()
	{
		return cachedBytes;
	}

	internal void SetCachedBytes(byte[] value)
	{
		cachedBytes = value;
	}

	/// <summary>
	/// Clears only the string cache and the marked flag. The parsed integer and the bytes are kept.
	/// </summary>
	internal void ResetString()
	{
		cachedString = null;
		SetMarked(false);
	}

	/// <summary>
	/// Empties the buffer for a new token of the given kind and drops every cached view.
	/// </summary>
	internal void Reset(TokenKind value)
	{
		kind = value;
		bytes.SetLength(0L);
		trailingBytes = 0;
		cachedString = null;
		intParsed = false;
		intValue = 0;
		text.Length = 0;
		cachedBytes = null;
		SetMarked(false);
	}

	internal void WriteByte(int value)
	{
		bytes.WriteByte((byte)value);
	}

	internal void WriteBytes(byte[] buffer, int count)
	{
		bytes.Write(buffer, 0, count);
	}

	/// <summary>
	/// Only names have a string view. Each byte becomes the char with the same code (0..255), and
	/// the trailing suffix is left out: the bytes of 'Ab12' with trailingBytes 2 give 'Ab'.
	/// </summary>
	internal string GetAsString()
	{
		if (kind != TokenKind.Name)
		{
			return string.Empty;
		}
		if (cachedString != null)
		{
			return cachedString;
		}
		bytes.Position = 0L;
		stringBuilder.Length = 0;
		int count = (int)bytes.Length - trailingBytes;
		for (int i = 0; i < count; i++)
		{
			stringBuilder.Append((char)bytes.ReadByte());
		}
		cachedString = stringBuilder.ToString();
		return cachedString;
	}

	internal byte[] GetTextBytes()
	{
		return StringHelper.ToBytes(GetText());
	}

	internal byte[] GetTextBytesRange(int start, int length)
	{
		return StringHelper.ToBytes(GetTextRange(start, length));
	}

	/// <summary>
	/// BitConverter reads the first four bytes of the converted range, in the machine's byte order.
	/// </summary>
	internal int ReadInt32At(int start)
	{
		return System.BitConverter.ToInt32(GetTextBytesRange(start, 8), 0);
	}

	/// <summary>
	/// With a one-byte tail, this is false only when that byte is ASCII '0'. Any other tail length,
	/// including none, gives true.
	/// </summary>
	internal bool HasNonZeroTail()
	{
		if (trailingBytes == 1)
		{
			bytes.Position = bytes.Length - 1;
			return bytes.ReadByte() != 48;
		}
		return true;
	}

	internal BoolValue GetBoolValue()
	{
		return BoolValue.FromBoolean(HasNonZeroTail());
	}

	/// <summary>
	/// Drops one final character when the text ends with the marker string.
	/// </summary>
	internal string GetTextWithoutTerminator()
	{
		string value = GetText();
		if (EndsWithMarker())
		{
			return value.Substring(0, value.Length - 1);
		}
		return value;
	}

	internal bool IsNullMarker()
	{
		return GetText() == StringTable.GetString(1247030391);
	}

	internal bool IsName()
	{
		return kind == TokenKind.Name;
	}

	internal bool EndsWithMarker()
	{
		return GetText().EndsWith(StringTable.GetString(1247030391), System.StringComparison.Ordinal);
	}

	internal int GetTextLength()
	{
		return text.Length;
	}

	/// <summary>
	/// Starts a single-character token; the raw bytes stay empty.
	/// </summary>
	internal void WriteChar(char value)
	{
		Reset(TokenKind.Character);
		SetText(value);
	}

	/// <summary>
	/// Starts a name token that stores the low eight bits of each char as a byte. The text stays
	/// empty until DecodeWith is called.
	/// </summary>
	internal void WriteString(string value)
	{
		Reset(TokenKind.Name);
		for (int i = 0; i < value.Length; i++)
		{
			bytes.WriteByte((byte)value[i]);
		}
	}

	/// <summary>
	/// Decodes every raw byte, including the trailing suffix, and replaces the text with the
	/// result.
	/// </summary>
	internal void DecodeWith(System.Text.Encoding encoding)
	{
		SetText(encoding.GetString(bytes.ToArray()));
	}

	internal void AppendText(string value)
	{
		text.Append(value);
	}

	private void SetText(char value)
	{
		text.Length = 0;
		text.Append(value);
	}

	private void SetText(string value)
	{
		text.Length = 0;
		text.Append(value);
	}

	internal string GetText()
	{
		return text.ToString();
	}

	internal string GetTextRange(int start, int length)
	{
		return text.ToString(start, length);
	}

	/// <summary>
	/// Reads the trailingBytes suffix as a signed decimal, most significant digit first, and stops
	/// at a '.' byte. Example: the three-byte suffix '-12' sets negative, leaves two digits, and
	/// yields -12; '3.9' yields 3. With no suffix, the result is 0.
	/// </summary>
	internal int ParseInt()
	{
		if (intParsed)
		{
			return intValue;
		}
		intParsed = true;
		intValue = 0;
		if (trailingBytes == 0)
		{
			return intValue;
		}
		// Reads the first suffix byte to test for '-' (byte 45). If it is not a sign, the position
		// steps back so that the loop reads it as a digit.
		bytes.Position = bytes.Length - trailingBytes;
		int current = bytes.ReadByte();
		bool negative = current == 45;
		int digitCount;
		if (negative)
		{
			digitCount = trailingBytes - 1;
		}
		else
		{
			digitCount = trailingBytes;
			bytes.Position--;
		}
		for (int i = digitCount - 1; i >= 0; i--)
		{
			current = bytes.ReadByte();
			// Byte 46 is '.', which ends the integer part.
			if (current == 46)
			{
				break;
			}
			int digit = current - 48;
			// 214748364 is int.MaxValue / 10. Past that value, another digit would overflow, so
			// parsing stops and keeps the digits read so far.
			if (intValue > 214748364)
			{
				break;
			}
			intValue *= 10;
			// Stops when adding the digit would pass int.MaxValue. For example, '2147483648' stops
			// at 2147483640, after the multiply and before the add.
			if (digit > 0 && intValue > int.MaxValue - digit)
			{
				break;
			}
			intValue += digit;
		}
		if (negative)
		{
			intValue = -intValue;
		}
		return intValue;
	}

	internal bool IsMarked()
	{
		return marked;
	}

	internal void SetMarked(bool value)
	{
		marked = value;
	}
}
/// <summary>
/// Carries reader failures. The protected constructor lets the exception be rebuilt from serialized
/// data.
/// </summary>
[System.Serializable]
internal class ReaderException : System.Exception
{
	public ReaderException()
	{
	}

	public ReaderException(string message)
		: base(message)
	{
	}

	public ReaderException(string message, System.Exception innerException)
		: base(message, innerException)
	{
	}

	protected ReaderException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		: base(info, context)
	{
	}
}
internal static class ReaderExtensions
{
	public static BufferedResourceReader ToBufferedReader(this ManagedResource resource, bool ownsResource)
	{
		return new BufferedResourceReader(resource, ownsResource);
	}

	/// <summary>
	/// Wraps the source with no cancellation token, passing flag through as the second argument.
	/// </summary>
	public static ConfiguredAsyncStream<T> ToBufferedEnumerable<T>(this IAsyncSource<T> source, bool flag)
	{
		return new ConfiguredAsyncStream<T>(source, flag, default(System.Threading.CancellationToken));
	}

	/// <summary>
	/// Builds the same wrapper with true for that argument and the given token.
	/// </summary>
	public static ConfiguredAsyncStream<T> ToCancellable<T>(this IAsyncSource<T> source, System.Threading.CancellationToken cancellationToken)
	{
		return new ConfiguredAsyncStream<T>(source, true, cancellationToken);
	}
}
/// <summary>
/// Orders strings by length first, so 'b' sorts before 'aa'. Strings of equal length are compared
/// char by char after invariant upper-casing, so strings that differ only in case compare as equal.
/// A null argument throws when its Length is read.
/// </summary>
internal sealed class LengthThenCaseComparer : System.Collections.Generic.IComparer<string>
{
	public LengthThenCaseComparer()
	{
	}

	int System.Collections.Generic.IComparer<string>.Compare(string left, string right)
	{
		int length = left.Length;
		int result = length.CompareTo(right.Length);
		if (result == 0)
		{
			result = CompareIgnoreCase(left, right);
		}
		return result;
	}

	private static int CompareIgnoreCase(string left, string right)
	{
		int length = left.Length;
		int length2 = right.Length;
		int remaining = System.Math.Min(length, length2);
		int index = 0;
		while (remaining-- != 0)
		{
			char leftChar = char.ToUpperInvariant(left[index]);
			char rightChar = char.ToUpperInvariant(right[index]);
			if (leftChar != rightChar)
			{
				// The difference of the upper-cased chars gives the sign: 'ab' against 'AC' yields
				// 'B' - 'C' = -1.
				return leftChar - rightChar;
			}
			index++;
		}
		// Reached only when the whole common prefix matches. When called from Compare the lengths
		// are equal, so this returns 0.
		return length - length2;
	}
}
internal sealed class CompactIndexTable : ElementList<SectorEntry>
{
	private readonly ModuleContext context;

	/// <summary>
	/// Passes 2 to the base when the context uses short indices and 4 otherwise, which matches the
	/// width ReadEntry reads for each entry.
	/// </summary>
	internal CompactIndexTable(ModuleContext context)
		: base((!DocumentContext6.UsesShortIndices(context)) ? 4 : 2)
	{
		this.context = context;
	}

	internal int GetSectorOffset(int index)
	{
		// Sectors are 512 bytes, so sector 3 starts at byte 1536.
		return GetItem(index).GetSectorNumber() * 512;
	}

	protected override ISerializable2 ReadEntry(System.IO.BinaryReader reader)
	{
		// Short indices are read unsigned, giving 0..65535; long ones are read as signed 32-bit
		// values.
		return new SectorEntry((!DocumentContext6.UsesShortIndices(context)) ? reader.ReadInt32() : reader.ReadUInt16());
	}
}
internal sealed class ScopedNode : CompositeNode4
{
	/// <summary>
	/// Can be changed through SetOwner, unlike the name and context.
	/// </summary>
	private FrameLayout owner;

	private readonly ScopeName name;

	private readonly ScopeContext context;

	public ScopedNode(ScopeName name, FrameLayout owner, ScopeContext context)
	{
		this.name = name;
		this.owner = owner;
		this.context = context;
	}

	/// <summary>
	/// Brackets the traversal of the children with start and end callbacks, so a visitor can track
	/// entering and leaving this scope.
	/// </summary>
	public override void Visit(NodeVisitor2 visitor)
	{
		visitor.VisitScopedNodeStart(this);
		base.Visit(visitor);
		visitor.VisitScopedNodeEnd(this);
	}

	public ScopeName GetName()
	{
		return name;
	}

	public FrameLayout GetOwner()
	{
		return owner;
	}

	public void SetOwner(FrameLayout value)
	{
		owner = value;
	}

	public ScopeContext GetContext()
	{
		return context;
	}
}
internal sealed class NumberParser
{
	public NumberParser()
	{
	}

	/// <summary>
	/// A NaN from the flexible parser is treated as failure, and the measurer's value for the text
	/// is returned instead. Example: '12.5' parses to 12.5 and is returned directly.
	/// </summary>
	public static double ParseOrFallback(string text, IMeasurer measurer)
	{
		double value = FormatHelper.ParseDoubleFlexible(text);
		if (!double.IsNaN(value))
		{
			return value;
		}
		return measurer.MeasureText(text);
	}
}
/// <summary>
/// Base for stream factories. Every Open, OpenShared, Create, Reserve and Attach overload here
/// throws ErrorCodeException with code 80, so subclasses override only the overloads they support.
/// </summary>
internal abstract class OperatorBase : IStreamFactory
{
	protected OperatorBase()
	{
	}

	public virtual IStreamBuffer Open(int id)
	{
		throw new ErrorCodeException((short)80);
	}

	public virtual IStreamBuffer Open(int id, ITokenValidator validator)
	{
		throw new ErrorCodeException((short)80);
	}

	public virtual IStreamBuffer Open(int id, SeriesRef series)
	{
		throw new ErrorCodeException((short)80);
	}

	public virtual IStreamBuffer OpenShared(int id, ITokenValidator validator)
	{
		throw new ErrorCodeException((short)80);
	}

	public virtual IStreamBuffer OpenShared(int id, SeriesRef series)
	{
		throw new ErrorCodeException((short)80);
	}

	public virtual IStreamBuffer OpenShared(int id)
	{
		throw new ErrorCodeException((short)80);
	}

	public virtual IStreamBuffer Create(int id)
	{
		throw new ErrorCodeException((short)80);
	}

	public virtual IStreamBuffer Open(int id, Identifier identifier)
	{
		throw new ErrorCodeException((short)80);
	}

	public virtual IStreamBuffer Reserve(int id)
	{
		throw new ErrorCodeException((short)80);
	}

	public virtual IStreamBuffer OpenShared(int id, Identifier identifier)
	{
		throw new ErrorCodeException((short)80);
	}

	public virtual IStreamBuffer Open(int id, IBlobStore store, ITokenValidator validator)
	{
		throw new ErrorCodeException((short)80);
	}

	public virtual IStreamBuffer Open(int id, ResourceDescriptor descriptor, SeriesRef series, Identifier identifier)
	{
		throw new ErrorCodeException((short)80);
	}

	public virtual IStreamBuffer Attach(int id)
	{
		throw new ErrorCodeException((short)80);
	}

	public virtual IStreamBuffer Open(int id, IDigestPair digests, IPredicate predicate)
	{
		throw new ErrorCodeException((short)80);
	}

	public virtual IStreamBuffer Open(int id, KeyMaterial4 keyMaterial)
	{
		throw new ErrorCodeException((short)80);
	}
}
internal static class EmbeddedResourceLoader
{
	public static System.IO.Stream OpenEmbeddedStream(string name)
	{
		// Delegates to CultureCatalog, passing ZenbeMex.Document as the type argument.
		return CultureCatalog.OpenResourceStream(name, typeof(ZenbeMex.Document));
	}
}
internal abstract class LabelledItem
{
	private bool labelSet;

	internal abstract string Label { get; }

	protected abstract void ApplyLabel(string value);

	protected LabelledItem()
	{
	}

	/// <summary>
	/// The flag is set only after ApplyLabel returns, so if ApplyLabel throws, IsLabelSet stays
	/// false. Nothing clears the flag later.
	/// </summary>
	internal void SetLabel(string value)
	{
		ApplyLabel(value);
		labelSet = true;
	}

	internal bool IsLabelSet()
	{
		return labelSet;
	}
}
/// <summary>
/// Two-way map between names and integer ids, with int.MinValue as the missing value for ids.
/// </summary>
internal sealed class SymbolTable
{
	private readonly StringIntDictionary idsByName;

	private readonly NodeList2<string> namesById;

	public SymbolTable()
		: this(true)
	{
	}

	public SymbolTable(bool flag)
	{
		// flag is handed to the name dictionary unchanged.
		idsByName = new StringIntDictionary(flag);
		namesById = new NodeList2<string>();
	}

	/// <summary>
	/// Writes both maps, so lookups by name and by id stay in step.
	/// </summary>
	public void Add(string name, int id)
	{
		idsByName.Add(name, id);
		namesById.Set(id, name);
	}

	public void AddReversed(int id, string name)
	{
		Add(name, id);
	}

	public int GetId(string name)
	{
		return GetIdOrDefault(name, int.MinValue);
	}

	public int GetIdOrDefault(string name, int defaultValue)
	{
		return IntMath.OrDefault(FindId(name), defaultValue);
	}

	/// <summary>
	/// A null name and a name the dictionary reports as missing both give int.MinValue.
	/// </summary>
	public int FindId(string name)
	{
		if (name == null)
		{
			return int.MinValue;
		}
		int id = idsByName[name];
		if (!StringIntDictionary.IsMissingValue(id))
		{
			return id;
		}
		return int.MinValue;
	}

	public string GetName(int id)
	{
		return GetNameOrDefault(id, null);
	}

	public string GetNameOrDefault(int id, string defaultValue)
	{
		return IntMath.OrDefault(FindName(id), defaultValue);
	}

	/// <summary>
	/// Rejects the sentinel before looking in the list; an unknown id gives null.
	/// </summary>
	public string FindName(int id)
	{
		if (IsMissing(id))
		{
			return null;
		}
		if (!namesById.ContainsKey(id))
		{
			return null;
		}
		return namesById[id];
	}

	public static bool IsMissing(int id)
	{
		return id == int.MinValue;
	}

	public int Count()
	{
		return idsByName.GetCount();
	}

	/// <summary>
	/// Searches the values of the name map, not the id list.
	/// </summary>
	public bool ContainsId(int id)
	{
		return idsByName.ContainsValue(id);
	}
}
internal sealed class KeyDerivation
{
	public KeyDerivation()
	{
	}

	/// <summary>
	/// Checks the parameters and then computes the key. cost must be a power of two above 1,
	/// blockSize at least 1, parallelism from 1 to int.MaxValue / (1024 * blockSize) (blockSize 8
	/// allows up to 262143), and keyLength at least 1. A blockSize of 1 with cost 65536 or more is
	/// rejected.
	/// </summary>
	public static byte[] DeriveKey(byte[] password, byte[] salt, int cost, int blockSize, int parallelism, int keyLength)
	{
		if (password == null)
		{
			throw new System.ArgumentNullException(StringTable.GetString(1246160536));
		}
		if (salt == null)
		{
			throw new System.ArgumentNullException(StringTable.GetString(1246160499));
		}
		// IsPowerOfTwo(0) is true, so it is the cost <= 1 test that excludes zero.
		if (cost <= 1 || !IsPowerOfTwo(cost))
		{
			throw new System.ArgumentException(StringTable.GetString(1246160476));
		}
		if (blockSize == 1 && cost >= 65536)
		{
			throw new System.ArgumentException(StringTable.GetString(1246160423));
		}
		if (blockSize < 1)
		{
			throw new System.ArgumentException(StringTable.GetString(1246160375));
		}
		int maxParallelism = int.MaxValue / (128 * blockSize * 8);
		if (parallelism < 1 || parallelism > maxParallelism)
		{
			throw new System.ArgumentException(StringTable.GetString(1246160342) + maxParallelism + StringTable.GetString(1246160287) + blockSize + StringTable.GetString(1247083896));
		}
		if (keyLength < 1)
		{
			throw new System.ArgumentException(StringTable.GetString(1246160253));
		}
		return Compute(password, salt, cost, blockSize, parallelism, keyLength);
	}

	/// <summary>
	/// Expands the password into parallelism blocks of 128 * blockSize bytes and mixes each block
	/// on its own with SMix. It then derives the final key by PBKDF2, using the mixed bytes as the
	/// salt. Both intermediate buffers are zeroed in finally, even on failure.
	/// </summary>
	private static byte[] Compute(byte[] password, byte[] salt, int cost, int blockSize, int parallelism, int keyLength)
	{
		byte[] bytes = null;
		uint[] words = null;
		try
		{
			int blockBytes = blockSize * 128;
			byte[] buffer = (bytes = Pbkdf2(password, salt, parallelism * blockBytes));
			int wordCount = buffer.Length >> 2;
			uint[] state = (words = new uint[wordCount]);
			ByteWordConverter.ToUInt32(buffer, 0, state);
			int tableShift = 0;
			// Decides how many times to halve the SMix lookup table: the shift grows while cost *
			// blockSize, halved at each step, stays above 1024 and cost minus the shift is above
			// 2. Example: cost 16384 with blockSize 8 starts at 131072 and stops after 7 halvings,
			// giving 128 tables of 128 rows each.
			for (int work = cost * blockSize; cost - tableShift > 2 && work > 1024; tableShift++, work >>= 1)
			{
			}
			int blockWords = blockBytes >> 2;
			// Each block is blockSize * 32 words, so the loop runs once for each unit of
			// parallelism.
			for (int i = 0; i < wordCount; i += blockWords)
			{
				SMix(state, i, cost, tableShift, blockSize);
			}
			ByteWordConverter.ToBytes(state, buffer, 0);
			return Pbkdf2(password, buffer, keyLength);
		}
		finally
		{
			ClearAll(new System.Array[2] { bytes, words });
		}
	}

	private static byte[] Pbkdf2(byte[] password, byte[] salt, int length)
	{
		KeyStretcher generator = new KeyStretcher(new CipherVariantThree());
		generator.Init(password, salt, 1);
		// Uses an iteration count of 1. GenerateKey takes a size in bits, hence length * 8.
		return ((KeyMaterial6)generator.GenerateKey(length * 8)).GetKey();
	}

	/// <summary>
	/// Runs the memory-hard step on one block. It first stores cost successive BlockMix states in
	/// the tables. It then makes cost data-dependent reads, XORing each chosen row into the state
	/// and mixing again, and finally writes the block back.
	/// </summary>
	private static void SMix(uint[] data, int offset, int cost, int tableShift, int blockSize)
	{
		int log2Cost = BitOperations.TrailingZeroCount(cost);
		int blockWords = blockSize * 32;
		uint[] scratch = new uint[16];
		uint[] next = new uint[blockWords];
		uint[] current = new uint[blockWords];
		int rowsPerTable = cost >> tableShift;
		uint[][] tables = new uint[1 << tableShift][];
		try
		{
			for (int i = 0; i < blockWords; i++)
			{
				current[i] = data[offset + i];
			}
			for (int j = 0; j < tables.Length; j++)
			{
				uint[] table = new uint[rowsPerTable * blockWords];
				tables[j] = table;
				int position = 0;
				// Rows are produced in pairs, with current and next taking turns as source and
				// destination, so no copy back is needed between mixes.
				for (int k = 0; k < rowsPerTable; k += 2)
				{
					System.Array.Copy(current, 0, table, position, blockWords);
					position += blockWords;
					BlockMix(current, scratch, next, blockSize);
					System.Array.Copy(next, 0, table, position, blockWords);
					position += blockWords;
					BlockMix(next, scratch, current, blockSize);
				}
			}
			uint mask = (uint)(cost - 1);
			for (int l = 0; l < cost; l++)
			{
				// The row index is the first word of the last 16-word sub-block, masked to
				// 0..cost-1.
				int index = (int)(current[blockWords - 16] & mask);
				// Subtraction binds tighter than the shift, so the high bits pick the table and
				// the low bits pick the row. With cost 16384 and tableShift 7, index 5000 is table
				// 39, row 8.
				uint[] source = tables[index >> log2Cost - tableShift];
				int sourceOffset = (index & (rowsPerTable - 1)) * blockWords;
				ArrayOps.Xor(blockWords, source, sourceOffset, current, 0, next, 0);
				BlockMix(next, scratch, current, blockSize);
			}
			System.Array.Copy(current, 0, data, offset, blockWords);
		}
		finally
		{
			// Zeroes each table array. Clear skips any entry left null by an allocation that
			// failed partway.
			ClearAll(tables);
			ClearAll(new System.Array[3] { current, scratch, next });
		}
	}

	/// <summary>
	/// Mixes 2 * blockSize sub-blocks of 16 words, chaining each one through the 8-round Salsa
	/// core, starting from the last input sub-block. The outputs are interleaved: even sub-blocks
	/// fill the first half and odd ones the second half.
	/// </summary>
	private static void BlockMix(uint[] input, uint[] scratch, uint[] output, int blockSize)
	{
		System.Array.Copy(input, input.Length - 16, scratch, 0, 16);
		int inputOffset = 0;
		int outputOffset = 0;
		int half = input.Length >> 1;
		for (int i = 2 * blockSize; i > 0; i--)
		{
			BlockOps.XorInto(input, inputOffset, scratch, 0);
			SalsaCore.Transform(8, scratch, scratch);
			System.Array.Copy(scratch, 0, output, outputOffset, 16);
			// Moves the write position back and forth between the two halves: with blockSize 2
			// (half is 32), the outputs land at words 0, 32, 16 and 48.
			outputOffset = half + inputOffset - outputOffset;
			inputOffset += 16;
		}
	}

	private static void Clear(System.Array array)
	{
		if (array != null)
		{
			System.Array.Clear(array, 0, array.Length);
		}
	}

	private static void ClearAll(System.Array[] arrays)
	{
		foreach (System.Array array in arrays)
		{
			Clear(array);
		}
	}

	private static bool IsPowerOfTwo(int value)
	{
		return (value & (value - 1)) == 0;
	}
}
