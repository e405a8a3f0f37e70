/*
 * Holds unrelated helper types that share no state. Record serialization runs through an abstract
 * WriteTo into a memory stream. A fixed curve over a 571-bit field builds flat coordinate tables.
 * Other types cover a brute-force nearest pair between two contours, a wrapper of one required and
 * one optional node, a font-encoding writer, a record with an ANSI and a UTF-16 string, a base for
 * spelling numbers as words, and compressor buffers. The rest are a deep-cloning container, a
 * filter that needs every member's consent, a per-recipient key-wrapping envelope builder, and a
 * hub that relays progress callbacks and enforces cancellation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;

/// <summary>
/// Subclasses supply only WriteTo; the base creates the stream and writer and turns the result into
/// bytes.
/// </summary>
internal abstract class ByteSerializer2
{
	internal abstract void WriteTo(RecordWriter5 writer);
	protected ByteSerializer2()
	{
	}

	/// <summary>
	/// The caller owns the returned stream and must dispose it; its position is wherever the writes
	/// left it, so rewind before reading it as a stream.
	/// </summary>
	internal MemoryStream SerializeToStream()
	{
		MemoryStream ms = new MemoryStream();
		RecordWriter5 writer = new RecordWriter5(ms);
		WriteTo(writer);
		return ms;
	}

	/// <summary>
	/// ToArray copies the whole buffer regardless of stream position, and the using block releases
	/// the stream afterwards.
	/// </summary>
	internal byte[] ToBytes()
	{
		using (MemoryStream ms = SerializeToStream())
		{
			return ms.ToArray();
		}
	}
}

internal sealed class BinaryCurve571 : ShapeBase4
{
	protected readonly CurvePoint2 curveState;
	/// <summary>
	/// The base receives 571 and the triple 2, 5, 10, the same values the plain getters below
	/// return. The constructor sets coefficient A to zero, B to one, the cofactor to 4 and
	/// coordinate system 6. The order comes from a hex string in the string table.
	/// </summary>
	public BinaryCurve571() : base(571, 2, 5, 10)
	{
		// The point stored here has null coordinates.
		curveState = new CurvePoint2((ExpressionContext)this, (FieldElement)null, (FieldElement)null);
		coefficientA = WrapField(BigNumber.Zero);
		coefficientB = WrapField(BigNumber.One);
		order = new BigNumber(1, NumberParser2.ParseHex(StringTable2.Lookup(-2077941210)));
		cofactor = BigNumber.ValueOf(4);
		coordinateSystem = 6;
	}

	/// <summary>
	/// Holds a single field element with the value one.
	/// </summary>
	private static readonly FieldElement[] unitElements = new FieldElement[] { new FieldElement571(BigNumber.One) };

	protected override ExpressionContext CreateInstance() { return new BinaryCurve571(); }

	/// <summary>
	/// Accepts only mode 6, the same value the constructor assigns to coordinateSystem.
	/// </summary>
	public override bool IsSupportedMode(int mode) { if (mode == 6) return true; return false; }

	protected override IShapeTransformer CreateBuilder() { return new ExpressionTransform(); }

	public override Expression3 CurveState { get { return curveState; } }

	public override int FieldSize { get { return 571; } }

	public override FieldElement WrapField(BigNumber value) { return new FieldElement571(value); }

	protected internal override Expression3 CreateContext(FieldElement x, FieldElement y) { return new CurvePoint2((ExpressionContext)this, x, y); }

	protected internal override Expression3 CreateContextWithPoints(FieldElement x, FieldElement y, FieldElement[] zs) { return new CurvePoint2((ExpressionContext)this, x, y, zs); }

	public override bool IsBinary { get { return true; } }

	public int GetFieldSize() { return 571; }

	public bool UsesNormalBasis() { return false; }

	public int GetCofactor() { return 2; }

	public int GetWindowSize() { return 5; }

	public int GetTableSize() { return 10; }

	/// <summary>
	/// Flattens the points into one ulong array, with 9 words for X followed by 9 words for Y per
	/// point. For example, count 3 allocates 54 words, and point 1 starts at index 18. Each
	/// coordinate is cast to FieldElement571, so points must come from this curve and have non-null
	/// coordinates. A point with null coordinates, like CurveState, fails on .Bits.
	/// </summary>
	public override BatchResult CreateBatch(Expression3[] points, int offset, int count)
	{
		ulong[] table = new ulong[count * 9 * 2];
		int position = 0;
		for (int i = 0; i < count; i++)
		{
			Expression3 point = points[offset + i];
			UlongArrayUtil.CopyTo(((FieldElement571)(object)point.GetXCoord()).Bits, 0, table, position);
			position += 9;
			UlongArrayUtil.CopyTo(((FieldElement571)(object)point.GetYCoord()).Bits, 0, table, position);
			position += 9;
		}

		return new PointBatch(this, table, count);
	}

	/// <summary>
	/// Keeps the curve, the flat table and the point count handed over by CreateBatch.
	/// </summary>
	private sealed class PointBatch : ItemListBase
	{
		private readonly BinaryCurve571 owner;
		private readonly ulong[] table;
		private readonly int count;
		internal PointBatch(BinaryCurve571 curve, ulong[] values, int size) { owner = curve; table = values; count = size; }
	}
}

/// <summary>
/// The search runs in the constructor, so results are ready as soon as the object exists. countA
/// and countB are only stored and returned; they play no part in the search.
/// </summary>
internal sealed class ClosestPairFinder
{
	private int myBestIndexA;
	private int myBestIndexB;
	private readonly int myCountA;
	private readonly int myCountB;
	/// <summary>
	/// Starts at float.MaxValue so the first measured pair always wins. If either contour is empty,
	/// it stays there and both indices stay 0.
	/// </summary>
	private float myBestDistance = float.MaxValue;
	internal ClosestPairFinder(Contour2 first, Contour2 second, int countA, int countB)
	{
		myCountA = countA;
		myCountB = countB;
		FindClosestPair(first, second);
	}

	/// <summary>
	/// Compares every point of first against every point of second, which costs count(first) times
	/// count(second) distance calls. The strict less-than keeps the earliest pair on ties.
	/// </summary>
	private void FindClosestPair(Contour2 first, Contour2 second)
	{
		for (int i = 0; i < first.GetCount(); i++)
		{
			for (int j = 0; j < second.GetCount(); j++)
			{
				float num = GeometryHelper3.GetDistance(first[i].GetPoint(), second[j].GetPoint());
				if (num < myBestDistance)
				{
					myBestDistance = num;
					myBestIndexA = i;
					myBestIndexB = j;
				}
			}
		}
	}

	internal float GetBestDistance()
	{
		return myBestDistance;
	}

	internal int GetBestIndexA()
	{
		return myBestIndexA;
	}

	internal int GetBestIndexB()
	{
		return myBestIndexB;
	}

	internal int GetCountA()
	{
		return myCountA;
	}

	internal int GetCountB()
	{
		return myCountB;
	}
}

internal sealed class DefaultFailure : ErrorBase
{
	internal DefaultFailure() : base(StringTable2.Lookup(-2076428534))
	{
	}
}

/// <summary>
/// Holds a required first element and an optional second one, and converts back to a collection of
/// the same one or two elements.
/// </summary>
internal class CertificateChain : NodeBase2
{
	private readonly ResourceKey2 myCertificate;
	private readonly NodeBase2 myIntermediate;
	/// <summary>
	/// Accepts exactly one or two items and throws ArgumentException for any other count, including
	/// zero. The second item becomes the intermediate only when present.
	/// </summary>
	internal CertificateChain(ArgumentList items)
	{
		int size = items.Count;
		if (size < 1 || size > 2)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077907819) + size.ToString(), StringTable2.Lookup(-2077951792));
		}

		myCertificate = ResourceKey2.GetInstance((object)items[0]);
		myIntermediate = size < 2 ? null : items[1];
	}

	public CertificateChain(ResourceKey2 certificate) : this(certificate, (NodeBase2)null)
	{
	}

	public CertificateChain(ResourceKey2 certificate, NodeBase2 intermediate)
	{
		// Only the certificate is required; a null intermediate is allowed and makes ToContentInfo
		// emit a single element.
		myCertificate = certificate ?? throw new ArgumentNullException(StringTable2.Lookup(-2077951795));
		myIntermediate = intermediate;
	}

	/// <summary>
	/// A null input gives null, and an existing instance is returned unchanged. Anything else is
	/// parsed as an argument list, so the one-or-two-item rule applies.
	/// </summary>
	public static CertificateChain Wrap(object obj)
	{
		if (obj == null)
		{
			return null;
		}

		CertificateChain instance = obj as CertificateChain;
		if (instance != null)
		{
			return instance;
		}

		return new CertificateChain(ArgumentList.GetInstance(obj));
	}

	public static CertificateChain WrapWithFlag(SourceStream taggedObj, bool declaredExplicitly)
	{
		return new CertificateChain(ArgumentList.GetInstance(taggedObj, declaredExplicitly));
	}

	/// <summary>
	/// Unlike Wrap, a null node throws. If the node can't be read as an argument list, the result
	/// is null instead of an exception.
	/// </summary>
	public static CertificateChain WrapCertificate(NodeBase2 node)
	{
		if (node == null)
			throw new ArgumentNullException(StringTable2.Lookup(-2077951750));

		CertificateChain parsedObject = node as CertificateChain;
		if (parsedObject != null)
		{
			return parsedObject;
		}

		ArgumentList items = ArgumentList.GetInstance(node);
		if (items != null)
		{
			return new CertificateChain(items);
		}

		return null;
	}

	public static CertificateChain WrapWithOptions(SourceStream taggedObj, bool declaredExplicitly)
	{
		return new CertificateChain(ArgumentList.GetInstanceExplicit(taggedObj, declaredExplicitly));
	}

	public virtual ResourceKey2 GetCertificate()
	{
		return myCertificate;
	}

	public virtual NodeBase2 GetIntermediate()
	{
		return myIntermediate;
	}

	/// <summary>
	/// Mirrors the list constructor: two elements when an intermediate exists, otherwise one.
	/// </summary>
	public override AsnObject ToContentInfo()
	{
		if (myIntermediate != null)
		{
			return new ValueCollection2((NodeBase2)myCertificate, myIntermediate);
		}

		return new ValueCollection2((NodeBase2)myCertificate);
	}
}

internal sealed class EncodedStreamWriter : IImageProvider
{
	private readonly ElementOptions myEncoder;
	private readonly LinkedNodeBase2 myOutput;
	/// <summary>
	/// Picks an encoder and output node by font kind. Single-byte fonts get a mapped encoder
	/// without mapping and a text run node. Multi-byte fonts that aren't identity-mapped map only
	/// when the host isn't vertical, and the node name follows the orientation. Identity-mapped
	/// fonts use a forward mapper with mapping on and the horizontal name.
	/// </summary>
	internal EncodedStreamWriter(FontMatch font, ElementContext context) : base(font)
	{
		if (!font.IsMultiByte())
		{
			myEncoder = new MappedElementOptions(CreateMapper(font, context, false));
			myOutput = new TextRunNode(context, myEncoder);
		}
		else if (!font.IsIdentityMapped())
		{
			bool vertical = context.GetHostInfo().IsVertical();
			myEncoder = new MappedElementOptions(CreateMapper(font, context, !vertical));
			myOutput = new NamedElement(context, vertical ? StringTable2.Lookup(-2076952255) : StringTable2.Lookup(-2076952226), myEncoder);
		}
		else
		{
			myEncoder = new ForwardMapper(CreateMapper(font, context, true));
			myOutput = new NamedElement(context, StringTable2.Lookup(-2076952226), myEncoder);
		}

		// Initialize runs before the two AddCode calls, so codes 65 and 32 are registered on a
		// ready encoder before any WriteCode call.
		myEncoder.Initialize();
		myEncoder.AddCode(65);
		myEncoder.AddCode(32);
	}

	private static GlyphMapperBase CreateMapper(FontMatch font, ElementContext context, bool useMapping)
	{
		return font.CreateMapper(context.GetHost().GetName(), useMapping, false);
	}

	internal override bool SupportsWriting { get { return true; } }

	internal LinkedNodeBase2 GetOutput()
	{
		return myOutput;
	}

	internal override void WriteCode(int code, int value)
	{
		GetEncoder().AddCode(code, value);
	}

	internal override void WriteCodes(int code, int[] values)
	{
		GetEncoder().AddCode(code, values);
	}

	/// <summary>
	/// first starts at the codec's last code and last at its first, so any mappable key narrows
	/// both toward the real minimum and maximum. For example, mappable byte codes 65 and 90 give
	/// the range 65 to 90. If no key is mappable, first ends above last. The forward map is rebuilt
	/// on each call.
	/// </summary>
	internal override CodeRange GetRange()
	{
		int first = Windows1252Codec.GetLastCode();
		int last = Windows1252Codec.GetFirstCode();
		int i, code;
		IndexedList2<int> codes = GetEncoder().BuildForwardMap();
		for (i = 0; i < codes.GetCount(); i++)
		{
			int key = codes.GetAt(i);
			if (Windows1252Codec.IsMappableCode(key))
			{
				code = Windows1252Codec.ToByteCode(key);
				first = first > code ? code : first;
				last = last < code ? code : last;
			}
		}

		return new CodeRange(first, last, CreateWidths(first, last));
	}

	/// <summary>
	/// Rebuilds the forward map on every call; callers testing many symbols pay that cost each
	/// time.
	/// </summary>
	protected override bool ContainsSymbol(int symbol)
	{
		return GetEncoder().BuildForwardMap().ContainsKey(symbol);
	}

	internal override void WriteTo(IBinaryWriter writer)
	{
		// The output node is cast to BlockWriter, so every node chosen in the constructor must
		// also be a BlockWriter.
		writer.WriteBlock(GetOutput().GetDisplayName(), (BlockWriter)GetOutput());
	}

	internal ElementOptions GetEncoder()
	{
		return myEncoder;
	}
}

/// <summary>
/// Can be placed only on methods, and derived overrides don't inherit it.
/// </summary>
[AttributeUsage(AttributeTargets.Method, Inherited = false)]
internal sealed class MethodMarkerAttribute : Attribute
{
	public MethodMarkerAttribute()
	{
	}
}

internal sealed class NakCollection : IConsumer<PrintSession>
{
	public NakCollection()
	{
	}
}

/// <summary>
/// Reads and writes a record with an ANSI string, a fixed 24-byte filler block and a
/// length-prefixed UTF-16 string. ReadRecord skips exactly the fields WriteRecord emits, so both
/// must change together.
/// </summary>
internal sealed class StringPairRecord : RecordBase
{
	private string myAnsiText;
	private string myUnicodeText;
	public StringPairRecord()
	{
	}

	/// <summary>
	/// Reads back the layout of WriteRecord: a skipped short, a length and the ANSI text, then two
	/// ushorts, 16 and 4 bytes, all discarded. An outer size follows; when it is positive, an inner
	/// length, a skipped ushort and the UTF-16 bytes come after it. A zero or negative size leaves
	/// the Unicode text empty.
	/// </summary>
	internal override void ReadRecord(BinaryReader reader)
	{
		reader.ReadInt16();

		int length = reader.ReadInt32();
		myAnsiText = BinaryStringReader.ReadAnsiString(reader, length);

		reader.ReadUInt16();
		reader.ReadUInt16();
		reader.ReadBytes(16);
		reader.ReadBytes(4);

		myUnicodeText = string.Empty;
		if (reader.ReadInt32() > 0)
		{
			int textLength = reader.ReadInt32();
			reader.ReadInt16();
			byte[] textBytes = reader.ReadBytes(textLength);
			myUnicodeText = Encoding.Unicode.GetString(textBytes);
		}
	}

	/// <summary>
	/// myUnicodeText must be set before writing, since it stays null after construction and
	/// Encoding.GetBytes throws on a null string. An empty or invalid ANSI text writes a zero
	/// length and no characters.
	/// </summary>
	internal override void WriteRecord(BinaryWriter writer)
	{
		writer.Write((short)0);

		if (StringHelper.IsValid(myAnsiText))
		{
			writer.Write(myAnsiText.Length + 1); // Length of title string + null char
			// Encodes the ANSI text with code page 1251.
			BinaryStringWriter.WriteCodePageString(writer, myAnsiText, 1251, false);
		}
		else
		{
			writer.Write(0);
		}

		writer.Write((ushort)0xffff);
		writer.Write((ushort)0xdead);
		writer.Write(new byte[16]);
		writer.Write(new byte[4]);

		byte[] textBytes = Encoding.Unicode.GetBytes(myUnicodeText);
		// The outer size counts the 4-byte inner length, the 2-byte marker and the text. For
		// example, "Hi" is 4 UTF-16 bytes, so the record writes 10, then 4, then 3, then the
		// bytes. Because this is always at least 6, a read-back record always takes the Unicode
		// branch.
		writer.Write(textBytes.Length + 6);
		writer.Write(textBytes.Length);
		writer.Write((ushort)3);
		writer.Write(textBytes);
	}

	internal override Guid RecordGuid { get { return RecordBase.DefaultGuid; } }

	internal string GetAnsiText()
	{
		return myAnsiText;
	}

	internal string GetUnicodeText()
	{
		return myUnicodeText;
	}

	internal void SetUnicodeText(string value)
	{
		myUnicodeText = value;
	}
}

/// <summary>
/// Subclasses supply the word tables and separators per language, and the base assembles numbers
/// below 100. Unit tables start at one and tens tables at twenty.
/// </summary>
internal abstract class NumberWordFormatter
{
	internal abstract void AppendNumber(StringBuilder strBuilder, int number, bool alternate, bool hyphenate, bool explicitOne, bool ordinal, bool isLast, List<int> counter, int level);
	protected abstract string GetConjunction();
	internal abstract bool HasSpecialForm();
	internal abstract string GetNegativeWord();
	internal abstract string GetSignWord(bool positive);
	internal abstract string FormatGroup(int group, bool alternate, int level, List<int> counter);
	protected abstract string[] GetUnitWords();
	protected abstract string[] GetAlternateUnitWords();
	protected abstract string[] GetTensWords();
	protected abstract string[] GetAlternateTensWords();
	protected NumberWordFormatter()
	{
	}

	/// <summary>
	/// Handles values below 100. 1 to 19 use the unit word, and 0 or negative values append
	/// nothing. From 20 the value is split: 40 becomes tens 4 and units 0, so only the tens word is
	/// written. 47 becomes tens 4 and units 7, which produces a compound.
	/// </summary>
	internal virtual void AppendNumberSplit(StringBuilder strBuilder, int number, int group, bool alternate, bool hyphenate, bool explicitOne, bool ordinal, List<int> counter, int level)
	{
		if (number < 20)
		{
			if (number > 0)
			{
				AppendSmallNumber(strBuilder, number, group, alternate, hyphenate, explicitOne, ordinal, counter, level);
				return;
			}
		}
		else
		{
			int tens = number / 10;
			number -= 10 * tens;
			if (number == 0)
			{
				AppendTensWord(strBuilder, tens, group, alternate, hyphenate, explicitOne, ordinal, counter, level);
				return;
			}

			AppendCompound(strBuilder, tens, number, group, alternate, hyphenate, explicitOne, ordinal, counter, level);
		}
	}

	protected virtual void AppendSmallNumber(StringBuilder strBuilder, int number, int group, bool alternate, bool hyphenate, bool explicitOne, bool ordinal, List<int> counter, int level)
	{
		bool useHyphen = UseAlternateSeparator(alternate, hyphenate);
		// The special string replaces the unit word only when all four conditions hold: the number
		// is 1, the language separates by space, alternate is set, and explicitOne is not. The
		// single & binds tighter than &&, so the first three combine before !explicitOne.
		string text = (number == 1 && UsesSpaceSeparator()) & alternate && !explicitOne ? StringTable2.Lookup(-2076925653) : GetUnitWord(number, alternate);
		AppendWordWithSeparator(strBuilder, text, true, useHyphen ? GetHyphen() : GetSeparator());
	}

	protected virtual void AppendTensWord(StringBuilder strBuilder, int tens, int group, bool alternate, bool hyphenate, bool explicitOne, bool ordinal, List<int> counter, int level)
	{
		AppendWord(strBuilder, GetTensWord(tens, alternate), true);
	}

	/// <summary>
	/// Word order depends on the language. Without space separation the result is tens, joiner,
	/// units; with it, units in alternate form come first, then the joiner, then tens. The joiner
	/// is a hyphen when alternate or space separation applies. The separator before the pair
	/// becomes the final separator only in the hyphenated alternate case.
	/// </summary>
	protected virtual void AppendCompound(StringBuilder strBuilder, int tens, int units, int group, bool alternate, bool hyphenate, bool explicitOne, bool ordinal, List<int> counter, int level)
	{
		bool useFinal = UseAlternateSeparator(alternate, hyphenate);
		string joiner = alternate || UsesSpaceSeparator() ? GetHyphen() : GetSeparator();
		string text = !UsesSpaceSeparator() ? GetTensWord(tens, alternate) + joiner + GetUnitWord(units, alternate) : GetUnitWord(units, true) + joiner + GetTensWord(tens, alternate);
		AppendWordWithSeparator(strBuilder, text, true, useFinal ? GetFinalSeparator() : GetSeparator());
	}

	/// <summary>
	/// True only for hyphenated alternate output in languages that don't separate by space.
	/// </summary>
	private bool UseAlternateSeparator(bool alternate, bool hyphenate)
	{
		return hyphenate & alternate && !UsesSpaceSeparator();
	}

	internal virtual void AppendConjunction(StringBuilder strBuilder)
	{
		strBuilder.Append(GetConjunction());
	}

	internal void AppendWord(StringBuilder strBuilder, string text, bool addSeparator)
	{
		AppendWordWithSeparator(strBuilder, text, addSeparator, GetSeparator());
	}

	/// <summary>
	/// Skips the separator when the builder is empty, so the first word never gets a leading
	/// separator.
	/// </summary>
	protected static void AppendWordWithSeparator(StringBuilder strBuilder, string text, bool addSeparator, string separator)
	{
		if (addSeparator && strBuilder.Length != 0)
		{
			strBuilder.Append(separator);
		}

		strBuilder.Append(text);
	}

	/// <summary>
	/// Indexes from one: number 1 reads element 0 of the chosen table.
	/// </summary>
	protected string GetUnitWord(int number, bool alternate)
	{
		int index = number - 1;
		if (!alternate)
		{
			return GetUnitWords()[index];
		}

		return GetAlternateUnitWords()[index];
	}

	/// <summary>
	/// Indexes from twenty: tens 2 reads element 0 and tens 9 reads element 7.
	/// </summary>
	protected string GetTensWord(int tens, bool alternate)
	{
		int index = tens - 2;
		if (!alternate)
		{
			return GetTensWords()[index];
		}

		return GetAlternateTensWords()[index];
	}

	protected virtual bool IsSpecialCase(int group)
	{
		return false;
	}

	/// <summary>
	/// With the base IsSpecialCase always false, this returns true for every group; only subclasses
	/// that flag special groups can make it false.
	/// </summary>
	internal virtual bool IsOmitted(bool force, int group, List<int> counter, int level)
	{
		return force || !IsSpecialCase(group);
	}

	protected virtual bool UsesSpaceSeparator()
	{
		return false;
	}

	protected virtual string GetSeparator()
	{
		return StringTable2.Lookup(-2076895500);
	}

	protected virtual string GetHyphen()
	{
		return StringTable2.Lookup(-2076875419);
	}

	/// <summary>
	/// The base returns the same string as GetSeparator; subclasses can override the two
	/// separately.
	/// </summary>
	protected virtual string GetFinalSeparator()
	{
		return StringTable2.Lookup(-2076895500);
	}

	internal virtual bool IsSupported(long number)
	{
		return true;
	}

	internal virtual bool HasFeminineForm()
	{
		return false;
	}

	internal virtual string FormatLong(long number, bool alternate)
	{
		return string.Empty;
	}

	internal virtual string FormatLongAlternate(long number, bool alternate)
	{
		return string.Empty;
	}

	/// <summary>
	/// Checks only the first count entries, and count must not exceed counter's length. Count 0
	/// returns true.
	/// </summary>
	protected static bool IsAllZero(List<int> counter, int count)
	{
		for (int i = 0; i < count; i++)
		{
			if (counter[i] != 0)
			{
				return false;
			}
		}

		return true;
	}
}

/// <summary>
/// The constructor sizes the symbol and code tables and the header from the binding. outputBuffer
/// and literalBuffer are not allocated here. blockStates starts as an array of nulls, so each
/// BlockState must be created before use.
/// </summary>
internal sealed class CompressionState
{
	internal byte[] headerBuffer;
	internal byte[] outputBuffer;
	internal int bufferPosition;
	internal byte[] literalBuffer;
	internal int literalCount;
	internal byte[] symbolLengths;
	internal uint[] symbolCodes;
	internal uint[] symbolFreqs;
	internal CompressionState.BlockState[] blockStates;
	internal CompressionState(CodecBinding binding)
	{
		symbolLengths = new byte[binding.MaxSymbols];
		headerBuffer = new byte[CodecBinding.HeaderSize];
		symbolCodes = new uint[binding.MaxCodes];
		symbolFreqs = new uint[binding.MaxCodes];
		blockStates = new CompressionState.BlockState[binding.MaxBlocks];
	}

	internal sealed class BlockState
	{
		internal byte[] dataBuffer;
		internal int dataLength;
		internal byte[] offsets;
		internal byte[] symbolBuffer;
		internal byte[] distanceBuffer;
		internal byte[] extraBuffer;
		/// <summary>
		/// dataBuffer starts null with length 0 until a data block is attached. offsets and
		/// extraBuffer are both sized to MaxExtras.
		/// </summary>
		internal BlockState(CodecBinding binding)
		{
			dataBuffer = null;
			dataLength = 0;
			symbolBuffer = new byte[binding.MaxSymbols];
			distanceBuffer = new byte[binding.MaxDistances];
			offsets = new byte[binding.MaxExtras];
			extraBuffer = new byte[binding.MaxExtras];
		}
	}
}

internal sealed class ContainerElement : BaseNode
{
	private string title;
	private string sourceName;
	private FlagSet03 properties;
	private string description;
	private List<BaseNode> children;
	public ContainerElement()
	{ }

	internal override void Accept(IElementVisitor visitor)
	{
		visitor.Visit(this);
	}

	internal override ItemKind2 NodeKind { get { return ItemKind2.Container; } }

	internal string GetTitle()
	{
		return title;
	}

	internal void SetTitle(string value)
	{
		title = value;
	}

	internal string GetSourceName()
	{
		return sourceName;
	}

	internal void SetSourceName(string value)
	{
		sourceName = value;
	}

	internal FlagSet03 GetProperties()
	{
		return properties;
	}

	internal void SetProperties(FlagSet03 value)
	{
		properties = value;
	}

	internal string GetDescription()
	{
		return description;
	}

	internal void SetDescription(string value)
	{
		description = value;
	}

	internal List<BaseNode> GetChildren()
	{
		return children;
	}

	internal void SetChildren(List<BaseNode> value)
	{
		children = value;
	}

	/// <summary>
	/// MemberwiseClone copies every other field as is, and only the child list is rebuilt with a
	/// clone of each child. Children must be non-null, or the Count read throws.
	/// </summary>
	internal override BaseNode Clone()
	{
		ContainerElement clone = (ContainerElement)MemberwiseClone();
		clone.SetChildren(new List<BaseNode>(GetChildren().Count));
		foreach (BaseNode child in GetChildren())
		{
			clone.GetChildren().Add(child.Clone());
		}

		return clone;
	}
}

internal sealed class CompositeFilter : IAccessController
{
	private readonly List<IAccessController> filters;
	internal CompositeFilter()
	{
		filters = new List<IAccessController>();
	}

	/// <summary>
	/// Every filter must allow the item, and the loop stops at the first refusal. An empty filter
	/// list allows everything.
	/// </summary>
	public bool CanAccess(FilterItem2 item)
	{
		foreach (IAccessController filter in filters)
		{
			if (!filter.CanAccess(item))
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Grants on every filter in the order they were added, without checking CanAccess first.
	/// </summary>
	public void Grant(FilterItem2 item)
	{
		foreach (IAccessController filter in filters)
		{
			filter.Grant(item);
		}
	}

	internal void Add(IAccessController filter)
	{
		filters.Add(filter);
	}
}

internal sealed class EnvelopeBuilder : IConverter2
{
	private ResourceKey2 mySignerCertificate;
	private ResourceKey2 myRecipientCertificate;
	private QueryPair myKeyInfo;
	/// <summary>
	/// Recipient ids and public keys are added in pairs, so index i of one list matches index i of
	/// the other; Convert relies on that pairing.
	/// </summary>
	private readonly List<RecipientId> myRecipientIds = new List<RecipientId>();
	private readonly List<CipherBase4> myPublicKeys = new List<CipherBase4>();
	internal EnvelopeBuilder(IEnumerable<ContentItem2> items)
	{
		foreach (ContentItem2 item in items)
		{
			myRecipientIds.Add(new RecipientId(DocumentConversionHelpers.ConvertPoint(item)));
			myPublicKeys.Add(item.GetPublicKey());
		}
	}

	internal EnvelopeBuilder(byte[] keyId, CipherBase4 publicKey)
	{
		myRecipientIds.Add(new RecipientId(new KeyIdentifier(keyId)));
		myPublicKeys.Add(publicKey);
	}

	internal void SetSignerCertificate(ResourceKey2 value)
	{
		mySignerCertificate = value;
	}

	internal void SetRecipientCertificate(ResourceKey2 value)
	{
		myRecipientCertificate = value;
	}

	internal void SetKeyInfo(QueryPair value)
	{
		myKeyInfo = value;
	}

	/// <summary>
	/// SetKeyInfo, SetSignerCertificate and SetRecipientCertificate must be called first, since
	/// Convert dereferences all three. The originator key is built from the key-info primary, and
	/// its IOException is rethrown as CryptoException2. For each recipient an agreement is bound to
	/// the agreement key and evaluated against that recipient's public key. The result is sized,
	/// turned into a wrap key, and used to wrap the content key into one entry.
	/// </summary>
	public EncryptionResult Convert(KeyParameter key, RandomSource3 random)
	{
		byte[] keyBytes = key.GetKey();
		CipherBase4 originator = myKeyInfo.GetPrimary();
		ICipherParameters agreementKey = myKeyInfo.GetSecondary();

		AlternativeName2 originatorKey;
		try
		{
			originatorKey = new AlternativeName2(CreateOriginatorKey(originator));
		}
		catch (IOException ex)
		{
			throw new CryptoException2(StringTable2.Lookup(-2077992900) + ex);
		}

		ByteSource2 keyingMaterial = null;
		// Only in this case is a new key pair generated from the originator. Its public half
		// becomes the keying material, and the agreement key is replaced by a combination of the
		// old and new keys. Otherwise keyingMaterial stays null.
		if (DocumentConversionHelpers.IsSectionType(mySignerCertificate))
		{
			try
			{
				IValueHolder4 generator = NameRegistry2.CreateAlternateFromDescriptor(mySignerCertificate);
				generator.SetValue((CountedItem)((ScopedIdentity)(object)originator).CreateKeyPair(random));
				QueryPair ephemeral = generator.GetValue();
				keyingMaterial = new ByteSequence((NodeBase2)new ValuePair3(CreateOriginatorKey(ephemeral.GetPrimary()), (ByteSource2)null));
				agreementKey = new FieldContext3((ValueKey)(object)agreementKey, (ValueKey)(object)ephemeral.GetSecondary(), (ScopedIdentity)(object)ephemeral.GetPrimary());
			}
			catch (IOException ex)
			{
				throw new CryptoException2(StringTable2.Lookup(-2077992881) + ex);
			}
			catch (RenderException2 ex)
			{
				throw new CryptoException2(StringTable2.Lookup(-2077992801) + ex);
			}
		}

		ValueCollection2 wrapAlgorithm = new ValueCollection2((NodeBase2)myRecipientCertificate, (NodeBase2)EmptyBufferFactory.Instance);
		CertificateChain algorithm = new CertificateChain(mySignerCertificate, (NodeBase2)wrapAlgorithm);
		ItemList5 recipientKeys = new ItemList5(myRecipientIds.Count);
		for (int i = 0; i < myRecipientIds.Count; i++)
		{
			RecipientId recipientId = myRecipientIds[i];
			ICipherParameters publicKey = myPublicKeys[i];
			// When the signer id equals CombinedKeyId, the recipient key is paired with itself to
			// match the combined agreement key built above.
			if (mySignerCertificate.GetId().Equals(DocumentSaverBase.CombinedKeyId))
			{
				publicKey = new FieldOperandPair((ScopedIdentity)(object)publicKey, (ScopedIdentity)(object)publicKey);
			}

			IRecordHandler agreement = AlgorithmRegistry2.CreateFromKindAndLocale(mySignerCertificate, myRecipientCertificate);
			agreement.Bind((ICipherParameters)new CipherParameters2(agreementKey, random));
			BigNumber secret = agreement.Evaluate(publicKey);
			// The descriptor code is divided by 8 to get bytes: a code of 256 gives 32 bytes. The
			// secret is then written as exactly that many unsigned bytes.
			int keySize = NameRegistry2.GetCodeFromDescriptor(myRecipientCertificate) / 8;
			byte[] secretBytes = BigNumberBytes.ToUnsignedBytes(secret, keySize);
			KeyParameter wrapKey = ByteDecoder.CreateKey(myRecipientCertificate, secretBytes);
			IStreamCodec2 wrapper = CryptoFactory.CreateWrapper(myRecipientCertificate.GetId());
			wrapper.Init(true, (ICipherParameters)new CipherParameters2((ICipherParameters)wrapKey, random));
			ByteSource2 encryptedKey = new ByteSequence(wrapper.Wrap(keyBytes, 0, keyBytes.Length));
			recipientKeys.Add((NodeBase2)new RecipientKeyEntry(recipientId, encryptedKey));
		}

		return new EncryptionResult(new CertificateRecord(originatorKey, keyingMaterial, algorithm, (ArgumentList)new ValueCollection2(recipientKeys)));
	}

	private static OriginatorPublicKey CreateOriginatorKey(CipherBase4 key)
	{
		return CreateOriginatorKey(GuidBuilder.BuildPair(key));
	}

	private static OriginatorPublicKey CreateOriginatorKey(PairRecord pair)
	{
		return new OriginatorPublicKey(pair.GetFirst(), pair.GetSecond());
	}
}

internal class ProcessingException4 : InvalidOperationException
{
	public ProcessingException4() : base()
	{ }
	public ProcessingException4(string message) : base(message)
	{ }
	public ProcessingException4(string message, Exception innerException) : base(message, innerException)
	{ }
	protected ProcessingException4(SerializationInfo info, StreamingContext context)
	: base(info, context)
	{}

	/// <summary>
	/// Returns the formatted exception without throwing it; the caller must throw the result.
	/// </summary>
	internal static ProcessingException4 Format(IRangeCounter counter, string format, string message)
	{
		message = MessageFormatter.Format(counter, format, message);
		return new ProcessingException4(message);
	}
}

/// <summary>
/// Chains the user's progress callbacks and stops time-consuming operations when cancellation is requested.
/// </summary>
internal sealed class CallbackHub : ZenbeMex.Loading.IDocumentLoadingCallback, ZenbeMex.Saving.IDocumentSavingCallback, ZenbeMex.Layout.IPageLayoutCallback, ZenbeMex.Fields.IFieldUpdatingProgressCallback, ZenbeMex.Loading.IResourceLoadingCallback
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ZenbeMex.Loading.IDocumentLoadingCallback documentLoadingCallback;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ZenbeMex.Saving.IDocumentSavingCallback documentSavingCallback;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ZenbeMex.Layout.IPageLayoutCallback pageLayoutCallback;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ZenbeMex.Fields.IFieldUpdatingProgressCallback fieldUpdatingProgressCallback;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ZenbeMex.Loading.IResourceLoadingCallback resourceLoadingCallback;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.Threading.CancellationToken cancellationToken;
	public CallbackHub(System.Threading.CancellationToken cancellationToken)
	{
		this.cancellationToken = cancellationToken;
	}
	/// <inheritdoc />
	void ZenbeMex.Loading.IDocumentLoadingCallback.Notify(ZenbeMex.Loading.DocumentLoadingArgs loadingArgs)
	{
		ThrowIfCancelled(StringTable2.Lookup(-2076969297));
		if (documentLoadingCallback != null)
		{
			documentLoadingCallback.Notify(loadingArgs);
		}
	}
	/// <inheritdoc />
	void ZenbeMex.Saving.IDocumentSavingCallback.Notify(ZenbeMex.Saving.DocumentSavingArgs savingArgs)
	{
		ThrowIfCancelled(StringTable2.Lookup(-2076969246));
		if (documentSavingCallback != null)
		{
			documentSavingCallback.Notify(savingArgs);
		}
	}
	/// <inheritdoc />
	void ZenbeMex.Layout.IPageLayoutCallback.Notify(ZenbeMex.Layout.PageLayoutCallbackArgs layoutArgs)
	{
		ThrowIfCancelled(StringTable2.Lookup(-2076972762));
		if (pageLayoutCallback != null)
		{
			pageLayoutCallback.Notify(layoutArgs);
		}
	}
	/// <inheritdoc />
	void ZenbeMex.Fields.IFieldUpdatingProgressCallback.Notify(ZenbeMex.Fields.FieldUpdatingProgressArgs updatingArgs)
	{
		ThrowIfCancelled(StringTable2.Lookup(-2076972655));
		if (fieldUpdatingProgressCallback != null)
		{
			fieldUpdatingProgressCallback.Notify(updatingArgs);
		}
	}
	/// <inheritdoc />
	ZenbeMex.Loading.ResourceLoadingAction ZenbeMex.Loading.IResourceLoadingCallback.ResourceLoading(ZenbeMex.Loading.ResourceLoadingArgs processArgs)
	{
		try
		{
			if (cancellationToken.IsCancellationRequested)
			{
				return ZenbeMex.Loading.ResourceLoadingAction.Skip;
			}
		}
		finally
		{
			ThrowIfCancelled(StringTable2.Lookup(-2076972586));
		}

		if (resourceLoadingCallback != null)
		{
			return resourceLoadingCallback.ResourceLoading(processArgs);
		}

		return ZenbeMex.Loading.ResourceLoadingAction.Default;
	}

	/// <summary>
	/// Saves the user's callbacks before installing this hub so that notifications still reach
	/// them. This must run before loading starts, or earlier progress goes unchecked.
	/// </summary>
	public void AttachLoadCallbacks(ZenbeMex.Loading.LoadOptions loadOptions)
	{
		documentLoadingCallback = loadOptions.ProgressCallback;
		resourceLoadingCallback = loadOptions.ResourceLoadingCallback;
		loadOptions.ProgressCallback = this;
		loadOptions.ResourceLoadingCallback = this;
	}

	public void AttachSaveCallbacks(ZenbeMex.Saving.SaveOptions saveOptions)
	{
		documentSavingCallback = saveOptions.ProgressCallback;
		saveOptions.ProgressCallback = this;
	}

	/// <summary>
	/// Same swap as for loading, applied to the document's layout and field-update callbacks.
	/// </summary>
	public void AttachLayoutCallbacks(ZenbeMex.Document document)
	{
		pageLayoutCallback = document.LayoutOptions.Callback;
		fieldUpdatingProgressCallback = document.FieldOptions.FieldUpdatingProgressCallback;

		document.LayoutOptions.Callback = this;
		document.FieldOptions.FieldUpdatingProgressCallback = this;
	}
	/// <summary>
	/// Checks if operation is cancelled
	/// </summary>
	private void ThrowIfCancelled(string messageForError)
	{
		if (cancellationToken.IsCancellationRequested)
		{
			throw new OperationCanceledException(messageForError, cancellationToken);
		}
	}
}
