/*
 * Gathers several unrelated internal types. Among them are a bit-stream decompressor, a ZIP reader
 * that lists entries and rewrites the archive comment in place, an ASN.1 four-element sequence, a
 * presentation loader and validator, a linked chain node and a CSS combinator value. The
 * decompressor is the most involved: it reads an optional flag bit and a 24-bit output length,
 * then rebuilds bytes from literals and back-references against a preloaded window. When the flag
 * bit is set, it passes the result to CompressionHelper.Decode. The types share no state with one
 * another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Archive;
using GalnoRas.Metadata.Options;

/// <summary>
/// Reports the Indexer service type and builds IndexingNode instances from its own service index
/// and storage path together with the network node it is given.
/// </summary>
internal sealed class SearchNodeFactory : SearchService
{
	[System.Runtime.CompilerServices.SpecialName]
	public override GalnoRas.Search.Scaling.Configuring.ServiceType GetServiceType()
	{ return GalnoRas.Search.Scaling.Configuring.ServiceType.Indexer; }

	public override NodeContext CreateNode(GalnoRas.Search.Scaling.SearchNetworkNode node)
	{
		int b1 = this.GetServiceIndex();
		string s1 = this.GetStoragePath();
		GalnoRas.Search.Scaling.SearchNetworkNode e1 = node;
		IndexingNode r1 = new IndexingNode(b1, s1, e1);
		return r1;
	}
}
/// <summary>
/// Decodes a stream in which codes below 256 are literal bytes and three dynamic codes repeat one
/// earlier byte. Every other code packs a copy length and a distance that refer back into the
/// output or into the dictionary window in front of it.
/// </summary>
internal sealed class Decompressor
{
	/// <summary>
	/// Size of the dictionary raw buffer that sits logically before output position 0; a
	/// back-reference may reach at most this many bytes before the output start.
	/// </summary>
	private const long WindowSize = 7168;
	private const int LiteralLimit = 256;
	/// <summary>
	/// Copies whose distance is at or above this value get one extra byte of length in ExtractData.
	/// </summary>
	private const int DistanceOffsetLimit = 512;

	internal static byte[] Decompress(byte[] bytes)
	{
		byte[] r1 = Decompress(bytes, DecodeFlags.None);
		return r1;
	}

	/// <summary>
	/// Only DecodeFlags.None reads the leading flag bit, so for any other flag the post-decoding
	/// step is skipped. Null or empty input throws ArgumentNullException.
	/// </summary>
	private static byte[] Decompress(byte[] bytes, DecodeFlags flags)
	{
		if (bytes == null || bytes.Length == 0)
			throw new ArgumentNullException("data");
		using (var iStream = new MemoryStream(bytes))
		{
			var reader = new BitStreamReader2(iStream, true);
			bool wasCompressed = false;
			if (flags == DecodeFlags.None)
				wasCompressed = reader.ReadBit();
			// The 24-bit field is the decoded output size, so at most 16,777,215 bytes can be
			// described.
			int length = (int)reader.ReadBits(24);
			var temp = ExtractData(reader, length);
			var r1 = wasCompressed ? CompressionHelper.Decode(temp) : temp;
			return r1;
		}
	}

	private static byte[] ExtractData(BitStreamReader2 reader, int length)
	{
		// A zero length returns ArrayComparer.auwx without building a dictionary or reading
		// further bits.
		if (length == 0)
			return ArrayComparer.auwx;

		using (var oStream = new MemoryStream(length))
		{
			// The dictionary is built from the same reader, so it consumes its tables from the bit
			// stream before any codes are decoded.
			var dictionary = new CompressionDictionary(length, reader);
			while (oStream.Position < length)
			{
				int temp = dictionary.GetCodeTable().cbqi();

				if (temp < LiteralLimit)
				{
					oStream.WriteByte((byte)temp);
				}
				else if (temp == dictionary.GetFirstDynamicCode())
				{
					byte literal = CopyData(dictionary, oStream, 2);
					oStream.WriteByte(literal);
				}
				else if (temp == dictionary.GetSecondDynamicCode())
				{
					byte literal = CopyData(dictionary, oStream, 4);
					oStream.WriteByte(literal);
				}
				else if (temp == dictionary.GetThirdDynamicCode())
				{
					byte literal = CopyData(dictionary, oStream, 6);
					oStream.WriteByte(literal);
				}
				else
				{
					// Example: temp = 256 + 8 + 3 gives length 3 + 2 = 5 from GetLen, and two
					// first-table symbols for the distance in GetDistance; a distance of 512 or
					// more raises the length to 6.
					int lenWithMin = GetLen(dictionary, temp);
					int distance = GetDistance(dictionary, temp);
					if (distance >= DistanceOffsetLimit)
						lenWithMin++;

					// The offset handed to CopyData is distance + length - 1, which is never
					// smaller than the length because distance is at least 1, so the length check
					// there passes for these copies.
					var cData = CopyData(dictionary, oStream, distance + lenWithMin - 1, lenWithMin);
					oStream.Write(cData, 0, cData.Length);
				}
			}

			return oStream.ToArray();
		}
	}

	private static byte CopyData(CompressionDictionary dictionary, Stream oStream, int distance)
	{
		var result = CopyData(dictionary, oStream, distance, 1)[0];
		return result;
	}

	/// <summary>
	/// Returns length bytes that start distance bytes behind the current output position. Bytes
	/// before output position 0 come from the tail of the dictionary window, and the rest come from
	/// output already written. It throws if the start lies more than WindowSize before position 0,
	/// or if the length exceeds the distance.
	/// </summary>
	private static byte[] CopyData(CompressionDictionary dictionary, Stream oStream, int distance, int length)
	{
		if (oStream.Position - distance < -WindowSize)
			throw new InvalidOperationException("Invalid copy item offset.");
		if (length > distance)
			throw new InvalidOperationException("Invalid copy item length.");

		var result = new byte[length];
		long position = oStream.Position - distance;
		// resulting array contains two items: dictionary[part1] and o[part2] 
		if (position < 0)
		{
			var part1Pos = WindowSize + position;
			var part1Length = Math.Min(WindowSize - part1Pos, length);
			Array.Copy(dictionary.GetRawBuffer(), part1Pos, result, 0, part1Length);
		}
		if (position + length > 0)
		{
			var part2Pos = Math.Max(0, position);
			var part2Length = (int)(position + length - part2Pos);
			Array.Copy(Data(oStream, part2Pos, part2Length), 0, result, length - part2Length, part2Length);
		}
		return result;
	}

	/// <summary>
	/// Reads count bytes at offset and restores the previous position, so later writes in
	/// ExtractData still append at the end of the output.
	/// </summary>
	private static byte[] Data(Stream oStream, long offset, int count)
	{
		long srcPos = oStream.Position;
		var data = new byte[count];

		oStream.Position = offset;
		oStream.Read(data, 0, count);
		oStream.Position = srcPos;

		return data;
	}

	/// <summary>
	/// Takes the low three bits of (input - 256). Bits 0 and 1 add two bits of length, and bit 2
	/// set means another symbol from the second table follows. The final +2 makes 2 the shortest
	/// length. Example: seed 6 adds 2 and continues; next symbol 1 gives (2 &lt;&lt; 2) + 1 = 9,
	/// which stops, so the result is 11.
	/// </summary>
	private static int GetLen(CompressionDictionary dictionary, int input)
	{
		var len = (input - LiteralLimit) % 8;
		int lenWithMin = 0;
		while (true)
		{
			lenWithMin = (lenWithMin << 2) + (len & 3);
			if ((len & 4) == 0) // check one more bit for 0
				break;
			len = dictionary.GetSecondTable().cbqi();
		}
		lenWithMin += 2;
		return lenWithMin;
	}

	/// <summary>
	/// (input - 256) / 8 + 1 symbols are read from the first table, each shifted in three bits at a
	/// time. Example: input 264 reads two symbols, 5 and 2, giving (5 &lt;&lt; 3) + 2 = 42, plus 1
	/// = 43.
	/// </summary>
	private static int GetDistance(CompressionDictionary dictionary, int input)
	{
		var distanceValue = (input - LiteralLimit) / 8 + 1;
		int distance = 0;
		for (int i = 0; i < distanceValue; i++)
		{
			int n = dictionary.GetFirstTable().cbqi();

			distance = distance << 3;
			distance = distance + n;
		}
		distance++;
		return distance;
	}
}
/// <summary>
/// Holds four doubles; Opacity, Rotation, OffsetX and OffsetY read and write left, top, width and
/// height respectively.
/// </summary>
internal sealed class Vector4Value : IGeometry, IPositionable, ChartTitleStyle
{
	private double left;
	private double top;
	private double width;
	private double height;

	/// <summary>
	/// x is stored through SetOpacity into left, y through SetRotation into top, and width and
	/// height through the offset setters.
	/// </summary>
	public Vector4Value(double x, double y, double width, double height)
	{
		SetOpacity(x);
		SetRotation(y);
		SetOffsetX(width);
		SetOffsetY(height);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetOpacity(double _left)
	{ left = _left; }

	[System.Runtime.CompilerServices.SpecialName]
	public double Opacity()
	{
		var r1 = left;
		return r1;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetRotation(double _top)
	{ top = _top; }

	[System.Runtime.CompilerServices.SpecialName]
	public double Rotation()
	{
		var r1 = top;
		return r1;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public double OffsetX()
	{
		var r1 = width;
		return r1;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetOffsetX(double _width)
	{ width = _width; }

	[System.Runtime.CompilerServices.SpecialName]
	public double OffsetY()
	{
		var r1 = height;
		return r1;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetOffsetY(double _height)
	{ height = _height; }
}
internal sealed class PresentationPackageLoader : MetadataPackageLoader
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override FileFormat GetFileFormat()
	{ return FileFormat.Presentation; }

	/// <summary>
	/// Detects the format with Aspose.Slides. When it maps to PresentationFormat.Unknown the method
	/// returns null instead of a package, and otherwise the same stream goes to
	/// PresentationRootPackage.
	/// </summary>
	protected override RootMetadataPackage LoadPackage(Stream stream, LoadOptions loadOptions)
	{
		var presentationInfo = Aspose.Slides.PresentationFactory.Instance.GetPresentationInfo(stream);
		var info = new PresentationLoadInfo(presentationInfo.LoadFormat, presentationInfo.IsEncrypted);
		var r1 = info.ToPresentationFormat() != GalnoRas.Metadata.Formats.Document.PresentationFormat.Unknown ? new GalnoRas.Metadata.Formats.Document.PresentationRootPackage(stream, info, loadOptions) : null;
		return r1;
	}
}
/// <summary>
/// Four-element ASN.1 sequence; GetContent encodes the fields as a DerSequence in the same order
/// the constructors take them.
/// </summary>
internal sealed class QuadrupleSequence : AsnEncodable
{
	private readonly CssValueTerm first;

	private readonly DerOctets2 second;

	private readonly DerOctets2 third;

	private readonly OctetStringWrapper fourth;
	public QuadrupleSequence(CssValueTerm first, DerOctets2 second, DerOctets2 third, OctetStringWrapper fourth)
	{
		this.first = first;
		this.second = second;
		this.third = third;
		this.fourth = fourth;
	}

	/// <summary>
	/// Requires exactly four elements and converts each one by its position.
	/// </summary>
	private QuadrupleSequence(EncodableSequence seq)
	{
		if (seq.GetCount() != 4)
		{
			throw new System.ArgumentException("Wrong number of elements in sequence", "seq");
		}
		else
		{
			this.first = CssValueTerm.CreateFromObject(seq[0]);
			this.second = DerOctets2.GetInstance(seq[1]);
			this.third = DerOctets2.GetInstance(seq[2]);
			this.fourth = OctetStringWrapper.FromObject(seq[3]);
		}
	}

	/// <summary>
	/// The explicitly flag goes to EncodableSequence.FromParser, and the parsed sequence then
	/// passes through FromObject.
	/// </summary>
	public static QuadrupleSequence FromSource(Asn1TaggedObject obj, bool explicitly)
	{
		var r1 = FromObject(EncodableSequence.FromParser(obj, explicitly));
		return r1;
	}

	/// <summary>
	/// Null yields null and an existing instance is returned unchanged. An EncodableSequence is
	/// parsed, and any other type throws ArgumentException naming that type.
	/// </summary>
	public static QuadrupleSequence FromObject(object obj)
	{
		if (obj == null)
		{
			QuadrupleSequence r1 = null;
			return r1;
		}
		else if (obj is QuadrupleSequence)
		{
			var r2 = (QuadrupleSequence)obj;
			return r2;
		}
		else if (obj is EncodableSequence)
		{
			var r3 = new QuadrupleSequence((EncodableSequence)obj);
			return r3;
		}
		else
		{
			throw new System.ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
		}
	}

	public CssValueTerm First()
	{
		var r1 = this.first;
		return r1;
	}

	public DerOctets2 Second()
	{
		var r1 = this.second;
		return r1;
	}

	public DerOctets2 Third()
	{
		var r1 = this.third;
		return r1;
	}

	public OctetStringWrapper Fourth()
	{
		var r1 = this.fourth;
		return r1;
	}

	public override PdfObject GetContent()
	{
		PdfObject r1 = new DerSequence(new AsnEncodable[] {first, second, third, fourth});
		return r1;
	}
}
/// <summary>
/// Validate and ValidateNamed wrap a single value and name into one-element arrays and route them
/// to ValidateAll, which hands the work to the shared MergeContext2.
/// </summary>
internal sealed class PresentationValidator
{
	private readonly MergeContext2 mergeContext;
	private readonly TypeRegistry registry;
	public PresentationValidator()
	{
		this.mergeContext = new MergeContext2();
		this.registry = new TypeRegistry(mergeContext);
	}

	/// <summary>
	/// Three packed pairs used by GetMode and SetMode to translate between ExportMode and the
	/// option value held by mergeContext.
	/// </summary>
	private static readonly long[] modeMasks = new long[]{ BitPacker.PackInts(1, 1), BitPacker.PackInts(2, 2), BitPacker.PackInts(4, 4) };

	public bool Validate(Aspose.Slides.IPresentation presentation, object value)
	{
		var r1 = this.ValidateNamed(presentation, value, null);
		return r1;
	}

	public bool ValidateNamed(Aspose.Slides.IPresentation presentation, object value, string name)
	{
		var r1 = this.ValidateAll(presentation, new[] {value}, new[] {name});
		return r1;
	}

	[MarkerAttribute2(true)]
	public bool ValidateAll(Aspose.Slides.IPresentation presentation, object[] values, string[] names)
	{
		ArgumentGuard.alts(presentation, "presentation");
		// A fresh ContextStore is made per call and given to both the cursor and the adapter, so
		// they share state within one validation but not across calls.
		var context = new ContextStore();
		var r1 = mergeContext.bvbm(names, values, new SlideContentCursor(presentation, context), new SlidesContentAdapter(presentation, context));
		return r1;
	}

	public sealed override int GetHashCode()
	{
		var r1 = base.GetHashCode();
		return r1;
	}

	/// <summary>
	/// An object[] argument is first passed to mergeContext.bvbn; the result still comes from
	/// reference equality, so an array is never reported equal to this validator.
	/// </summary>
	public sealed override bool Equals(object obj)
	{ 
		if (obj is object[])
			mergeContext.bvbn((object[])obj);
		var r1 = base.Equals(obj);
		return r1;
	}

	public ExportMode GetMode()
	{
		// Reads the option value from mergeContext and maps it through BitPacker.ReadLowBits with
		// modeMasks; SetMode maps the other way with ReadHighBits.
		var r1 = (ExportMode)BitPacker.ReadLowBits((int)this.mergeContext.bvbm(), modeMasks);
		return r1;
	}

	public void SetMode(ExportMode value)
	{ mergeContext.bvbm((OptionValue)BitPacker.ReadHighBits((int)value, modeMasks)); }

	public TypeRegistry GetCache()
	{
		var r1 = this.registry;
		return r1;
	}

	/// <summary>
	/// Both members are static and go to MergeContext2 static state, so they affect every validator
	/// instance.
	/// </summary>
	public static bool IsEnabled()
	{ return MergeContext2.bvbo(); }
	public static void SetEnabled(bool value)
	{ MergeContext2.bvbm(value); }
}
internal abstract class ChainNode
{
	private CompositeNode2 next;

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsEmpty()
	{ return (next == null); }

	[System.Runtime.CompilerServices.SpecialName]
	public CompositeNode2 Next()
	{ return next; }

	[System.Runtime.CompilerServices.SpecialName]
	public void SetNext(CompositeNode2 value)
	{ next = value; }

	/// <summary>
	/// Counts this node plus every node reached through Next. A node with no successor gives 1, and
	/// one successor whose Next is null gives 2.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public int CountLinks()
	{
		int level = 1;
		for (CompositeNode2 node = next; (node != null); node = node.Next())
			level++;

		return level;
	}
}
internal class ZipArchiveReader : ByteOrderedReader
{
	/// <summary>
	/// 22-byte end-of-central-directory record plus the largest possible 65,535-byte comment, so
	/// the record must lie within this many bytes of the end.
	/// </summary>
	private const long MaxSearchSize = 65557;
	private const int EndOfCentralDirectorySize = 22;

	public static readonly byte[] LocalHeaderSignature;
	private readonly byte[] sequence;
	/// <summary>
	/// Rewinds to the start and compares the first bytes with LocalHeaderSignature, leaving the
	/// stream just past them.
	/// </summary>
	public virtual bool IsZipFile()
	{
		this.ActiveStream().Seek(0, SeekOrigin.Begin);
		var r1 = MatchesSignature(LocalHeaderSignature);
		return r1;
	}

	public ZipPackage ReadPackage()
	{
		// Any failure while listing entries becomes an InvalidFormatException that is logged and
		// thrown; the original exception is not attached.
		try
		{
			var archiveFiles = new List<ZipFile>();
			this.ActiveStream().Seek(0, SeekOrigin.Begin);
			using (var archive = DocumentSource.ahlz(this.ActiveStream()))
			{
				foreach (ChangeScope entry in archive.ahnt())
					archiveFiles.Add(new ZipFile(DecodeString(entry.arda()), entry.arda(), (ZipCompressionMethod)entry.ardj(), (ulong)entry.ardl(), (ulong)entry.ardm(), entry.ardi(), entry.arcm()));

				// Entry names and the archive comment are decoded with the reader's encoding,
				// while the raw name bytes are kept beside the decoded name.
				var result = new ZipPackage(archiveFiles.ToArray()) { Comment = DecodeString(archive.ahmt()) };
				result.SetTotalEntries((ulong)(archiveFiles.Count));
				result.CommitStore();

				return result;
			}
		}
		catch
		{
			var error = new GalnoRas.Metadata.Exceptions.InvalidFormatException("Couldn't read the archive metadata");
			GalnoRas.Metadata.Logging.Logging.LogError("Metadata reading error", error);
			throw error;
		}
	}

	/// <summary>
	/// Finds the current comment length first, because WriteComment needs it to locate both the
	/// length field and the start of the old comment.
	/// </summary>
	public void Write(ZipPackage value)
	{
		var commentSize = FindCommentSize();
		this.WriteComment(commentSize, value);
	}

	private int FindCommentSize()
	{
		var bufferSize = (int)Math.Min(MaxSearchSize, this.ActiveStream().Length);

		// Read the tail Of the file.
		byte[] readBuffer = new byte[bufferSize];
		this.ActiveStream().Seek(-readBuffer.Length, SeekOrigin.End);
		this.ActiveStream().Read(readBuffer, 0, readBuffer.Length);

		// Search Of the buffer to find the signature Of the End Of Central Directory, in the reverse Order.
		for (int scan = readBuffer.Length - EndOfCentralDirectorySize; scan >= 0; scan--)
		{
			bool found = true;
			for (int i = 0; i < this.sequence.Length; i++)
			{
				if (readBuffer[scan + i] != this.sequence[i])
					found = false;
			}
			if (found)
			{
				int commentSize = readBuffer.Length - scan - EndOfCentralDirectorySize;
				int commentLenPosition = scan + EndOfCentralDirectorySize - sizeof(short);
				// The comment length field is the last two bytes of the fixed record, read
				// little-endian.
				int bufferCommentSize = readBuffer[commentLenPosition + 1] << 8 | readBuffer[commentLenPosition];
				if (commentSize == bufferCommentSize) // 22 is the size Of the End Of Central Directory structure without comment content
					return bufferCommentSize;
			}
		}
		throw new InvalidOperationException("End of central directory record is missing");
	}

	/// <summary>
	/// Seeks to the two-byte length field just before the old comment and stores the new byte
	/// count. The old comment begins at cdirOffset, and the new one is written from there, so the
	/// archive is meant to end at cdirOffset + resultSize, the value passed to MoveRangeDefault.
	/// </summary>
	private void WriteComment(int commentSize, ZipPackage value)
	{
		var comment = value.Comment ?? String.Empty;
		int resultSize = this.GetEncoding().GetByteCount(comment);
		// The limit is on the encoded byte count, 32,767 bytes, not on characters.
		if (resultSize > 0x7fff)
			throw new InvalidOperationException("The archive comment is too long");

		this.ActiveStream().Seek(-commentSize - sizeof(short), SeekOrigin.End);
		this.GetConverter().WriteUInt16(this.ActiveStream(), (ushort)resultSize);
		var cdirOffset = this.ActiveStream().Length - commentSize;
		this.GetConverter().MoveRangeDefault(this.ActiveStream(), this.ActiveStream().Length, cdirOffset + resultSize);
		this.ActiveStream().Seek(cdirOffset, SeekOrigin.Begin);
		if (resultSize > 0)
			this.GetConverter().WriteString(this.ActiveStream(), comment);
	}

	private bool MatchesSignature(byte[] buffer)
	{
		var r1 = ByteArrayUtilities.ccgk(this.GetConverter().ReadBytes(this.ActiveStream(), buffer.Length), buffer);
		return r1;
	}

	private string DecodeString(byte[] bytes)
	{
		if (bytes == null)
		{
			var r1 = string.Empty;
			return r1;
		}
		else
		{
			var r2 = this.GetEncoding().GetString(bytes);
			return r2;
		}
	}
}
/// <summary>
/// One-byte value type whose only instances come from the four statics with values 0 to 3.
/// default(SelectorCombinator) also holds 0 and so equals Descendant.
/// </summary>
internal struct SelectorCombinator : IEquatable<SelectorCombinator>
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly byte value;

	private SelectorCombinator(byte t)
	{
		this.value = t;
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly SelectorCombinator Descendant = new SelectorCombinator(0);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly SelectorCombinator Child = new SelectorCombinator(1);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly SelectorCombinator NextSibling = new SelectorCombinator(2);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly SelectorCombinator SubsequentSibling = new SelectorCombinator(3);

	public string Describe()
	{
		switch (this.value)
		{
			case 0: return "Descendant";
			case 1: return "Child";
			case 2: return "Next-sibling";
			case 3: return "Subsequent-sibling";
		}
		// Reached only for values outside 0 to 3, which the private constructor and the four
		// statics never produce.
		throw new InvalidOperationException( string.Format("Unexpected value '{0}' has occurred", this.value));
	}

	public char ToSymbol()
	{
		switch (this.value)
		{
			case 0: return ' ';
			case 1: return '>';
			case 2: return '+';
			case 3: return '~';
		}
		throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.value));
	}
	public bool Equals(SelectorCombinator other)
	{
		var r1 = this.value == other.value;
		return r1;
	}

	public override bool Equals(object obj)
	{
		// A boxed SelectorCombinator compares by its byte value; any other object, including null,
		// gives false.
		if (obj is SelectorCombinator)
			return (((SelectorCombinator)(obj)).Equals(this));
		else
			return false;
	}

	public override int GetHashCode()
	{
		var r1 = this.value.GetHashCode();
		return r1;
	}
	 
	public static bool operator == (SelectorCombinator left, SelectorCombinator right)
	{
		var r1 = left.Equals(right);
		return r1;
	}

	public static bool operator != (SelectorCombinator left, SelectorCombinator right)
	{
		var r1 = !left.Equals(right);
		return r1;
	}

	/// <summary>
	/// Both an ordinary space and the no-break space U+00A0 map to Descendant, while ToSymbol
	/// always returns the ordinary space, so the no-break form does not survive a round trip.
	/// </summary>
	public static SelectorCombinator FromSymbol(char c)
	{
		switch (c)
		{
			case ' ':
			case '\u00A0': return SelectorCombinator.Descendant;
			case '>': return SelectorCombinator.Child;
			case '+': return SelectorCombinator.NextSibling;
			case '~': return SelectorCombinator.SubsequentSibling;
		}
		throw new ArgumentOutOfRangeException("c", c, "Invalid character is specified as CSS combinator");
	}
}
