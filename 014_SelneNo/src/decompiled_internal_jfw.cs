/*
 * Parses and resolves a style content value, turning keyword, string, attribute and counter tokens
 * into a list and later into literal text from a document's counters. Nearby types test namespace
 * prefixes, map five enum members to strings and back, and read style values. The binary readers
 * fill glyph-to-index tables from single or range records, read a table directory, check it and
 * decompress entries whose stored size is below their full size. PartialRawDataStream works out
 * byte counts for rectangles of a raster image and hands default raw data to a loader. FillShape
 * turns its colour into a GDI colour and leaves the drawing to subclasses.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SelneNo;
using SelneNo.Extensions;

/// <summary>
/// Exposes an IndexTable3 and a 16-bit index through getters; its name override returns one fixed
/// decoded string.
/// </summary>
internal sealed class ValueHolder5 : NamedRecord
{
	private IndexTable3 innerKey;

	private ushort innerIndex;

	public IndexTable3 GetInnerKey()
	{
		return innerKey;
	}

	public ushort GetInnerIndex()
	{
		return innerIndex;
	}

	internal override string __nd0c16804cceaaf90fd091a74()
	{
		return StringDecoder.DecodeString(312505773);
	}
}

internal class NamespaceNodeTest : TwoPartItem
{
	public override int GetKindId()
	{
		return 1;
	}

	/// <summary>
	/// With a prefix, formats it into a decoded pattern; with none, returns the same decoded string
	/// that the match test accepts as a match-all prefix.
	/// </summary>
	public override string GetName()
	{
		string prefix = GetPrimary();
		return (prefix != null) ? string.Format(StringDecoder.DecodeString(312677270), prefix) : StringDecoder.DecodeString(312690867);
	}

	public override int GetOrder()
	{
		return 0;
	}

	/// <summary>
	/// A null prefix matches every store. An empty prefix matches only stores whose namespace value
	/// is null or empty, and the match-all string matches everything. Any other prefix is resolved
	/// through the stylesheet's namespace lookup and compared with case-sensitive Equals. If there
	/// is no style or stylesheet, or the prefix is unbound, the result is false.
	/// </summary>
	public override bool __n0f2baddbce88d6ea26cd440a(IDocumentStore store, string name)
	{
		if (GetPrimary() != null)
		{
			if (GetPrimary().Length == 0)
			{
				return string.IsNullOrEmpty(store.__n80430bd9447d6ffd7b8a6421());
			}
			if (GetPrimary() == StringDecoder.DecodeString(312690867))
			{
				return true;
			}
			if (GetStyle() != null && GetStyle().GetStyleSheet() != null)
			{
				string namespaceUri = GetStyle().GetStyleSheet().aafp().LookupNamespace(GetPrimary());
				if (namespaceUri != null)
				{
					return namespaceUri.Equals(store.__n80430bd9447d6ffd7b8a6421());
				}
			}
			return false;
		}
		return true;
	}
}

/// <summary>
/// Encode and TryParse use the same five decoded constants, so an encoded value parses back to the
/// same member.
/// </summary>
internal sealed class ModeConverter2 : ValueConverter<kbh>
{
	public override string Encode(kbh value)
	{
		switch (value)
		{
		case kbh.bjrf:
			return StringDecoder.DecodeString(312695084);
		case kbh.bjrg:
			return StringDecoder.DecodeString(312700075);
		case kbh.bjrh:
			return StringDecoder.DecodeString(312700093);
		case kbh.bjri:
			return StringDecoder.DecodeString(312699982);
		case kbh.bjrj:
			return StringDecoder.DecodeString(312699972);
		default:
			throw new ArgumentException(StringDecoder.DecodeString(312690325));
		}
	}

	/// <summary>
	/// Lower-cases with culture-sensitive ToLower, so null input throws NullReferenceException. It
	/// never returns false: unmatched text throws ArgumentException, just as Encode does for an
	/// unknown member.
	/// </summary>
	public override bool TryParse(string value, out kbh result)
	{
		string text = value.ToLower();
		if (text == StringDecoder.DecodeString(312695084))
		{
			result = kbh.bjrf;
			return true;
		}
		if (text == StringDecoder.DecodeString(312700075))
		{
			result = kbh.bjrg;
			return true;
		}
		if (text == StringDecoder.DecodeString(312700093))
		{
			result = kbh.bjrh;
			return true;
		}
		if (text == StringDecoder.DecodeString(312699982))
		{
			result = kbh.bjri;
			return true;
		}
		if (text == StringDecoder.DecodeString(312699972))
		{
			result = kbh.bjrj;
			return true;
		}
		throw new ArgumentException(StringDecoder.DecodeString(312690325));
	}
}

internal sealed partial class RestStyle : StyleSourceBase
{
	internal static RestStyle Create(StyleSource source)
	{
		return new RestStyle(source);
	}

	/// <summary>
	/// Wraps the raw property value with ExportState.Create; GetRestBefore does the same for the
	/// other property.
	/// </summary>
	public ExportState GetRestAfter()
	{
		return ExportState.Create(GetValue(CssProperty.RestAfter));
	}

	public ExportState GetRestBefore()
	{
		return ExportState.Create(GetValue(CssProperty.RestBefore));
	}
}

internal sealed partial class FlexStyle : StyleSourceBase
{
	internal static FlexStyle Create(StyleSource source)
	{
		return new FlexStyle(source);
	}

	public CssLength GetFlexBasis()
	{
		return GetMetric(CssProperty.FlexBasis);
	}

	/// <summary>
	/// Keeps only the numeric size of the metric and drops any unit; shrink works the same way.
	/// </summary>
	public float GetFlexGrow()
	{
		return GetMetric(CssProperty.FlexGrow).GetSize();
	}

	public float GetFlexShrink()
	{
		return GetMetric(CssProperty.FlexShrink).GetSize();
	}
}

/// <summary>
/// Both setters are private and only the constructor calls them, so a pair cannot change after it
/// is built; the virtual getters can still be overridden.
/// </summary>
internal class Pair2<T0, T1>
{
	private T0 first;

	private T1 second;

	internal Pair2(T0 firstValue, T1 secondValue)
	{
		SetFirst(firstValue);
		SetSecond(secondValue);
	}

	internal virtual T0 First()
	{
		return first;
	}

	private void SetFirst(T0 value)
	{
		first = value;
	}

	internal virtual T1 Second()
	{
		return second;
	}

	private void SetSecond(T1 value)
	{
		second = value;
	}
}

internal sealed class ValueParser : NamedValueReader
{
	/// <summary>
	/// Static and filled once by the static constructor, so all parser instances share these six
	/// keyword entries.
	/// </summary>
	private static Registry<ValueBase> keywords;

	static ValueParser()
	{
		keywords = new Registry<ValueBase>();
		keywords.ceqf(StringDecoder.DecodeString(312695121), ValueCatalog.StandardProperties.bvji);
		keywords.ceqf(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.bvjh);
		keywords.ceqf(StringDecoder.DecodeString(312703059), ValueCatalog.StandardProperties.bvsj);
		keywords.ceqf(StringDecoder.DecodeString(312703072), ValueCatalog.StandardProperties.bvsk);
		keywords.ceqf(StringDecoder.DecodeString(312702990), ValueCatalog.StandardProperties.bvsl);
		keywords.ceqf(StringDecoder.DecodeString(312703002), ValueCatalog.StandardProperties.bvsm);
	}

	public override string GetName()
	{
		return StringDecoder.DecodeString(312694704);
	}

	public override CssProperty GetKind()
	{
		return CssProperty.Content;
	}

	public override bool IsEmptyAllowed()
	{
		return false;
	}

	/// <summary>
	/// The default value is one of the two keywords that CreateExpression accepts on its own.
	/// </summary>
	public override ValueBase CreateRoot()
	{
		return ValueCatalog.StandardProperties.bvji;
	}

	public override Registry<ValueBase> GetLookup()
	{
		return keywords;
	}

	/// <summary>
	/// Tokens form a linked chain walked through the same next-token call. A first token of type
	/// 12, or a first keyword that is one of two set values, is returned alone, and any later
	/// tokens are ignored. Otherwise each token is turned into an item of an OptionList, and an
	/// unknown token type or a malformed function throws.
	/// </summary>
	public override ValueBase CreateExpression(Context2 token, ParseContext context)
	{
		switch (token.__n80708e398471d57e748d29e4())
		{
		case 12:
			return ValueCatalog.StandardProperties.bvie;
		case 35:
		{
			ValueBase keyword = GetLookup().ceqg(token.__n2393e26fae07065b2624cb26().ToLowerInvariant());
			if (keyword != null && (keyword == ValueCatalog.StandardProperties.bvjh || keyword == ValueCatalog.StandardProperties.bvji))
			{
				return keyword;
			}
			break;
		}
		}
		OptionList list = new OptionList();
		while (token != null)
		{
			switch (token.__n80708e398471d57e748d29e4())
			{
			default:
				throw ErrorFactory.CreateShortError(token.__n80708e398471d57e748d29e4());
			case 24:
				list.Add(new NamedValueType(token.__n2393e26fae07065b2624cb26()));
				break;
			case 35:
			{
				// Inside the list any registered keyword is allowed, including the two that stand
				// alone at the start; an unregistered identifier throws with its text.
				ValueBase value = GetLookup().ceqg(token.__n2393e26fae07065b2624cb26().ToLowerInvariant());
				if (value == null)
				{
					throw CreateFontByName(token.__n2393e26fae07065b2624cb26());
				}
				list.Add(value);
				break;
			}
			case 36:
				list.Add(new TextToken(token.__n2393e26fae07065b2624cb26()));
				break;
			case 41:
			{
				string functionName = token.__n0e93095aeb7b2b555cb1dc01().ToLowerInvariant();
				// This function needs exactly one argument: a missing argument, or one followed by
				// another token, throws.
				if (functionName == StringDecoder.DecodeString(312674956))
				{
					if (token.__ne544d9c5930a9ad20a280b4a() == null || token.__ne544d9c5930a9ad20a280b4a().__n3e50055970a61cd72dff2346() != null)
					{
						throw CreateFontFromKey(token.__n0e93095aeb7b2b555cb1dc01());
					}
					// The argument text is stored with code 24, the code ResolveFont looks up
					// through the document store.
					list.Add(new TextToken(token.__ne544d9c5930a9ad20a280b4a().__n2393e26fae07065b2624cb26(), 24));
				}
				else if (functionName == StringDecoder.DecodeString(312674944))
				{
					// The argument shape is identifier, then optionally a type-0 token and a
					// second identifier for the style. For example, tokens (ident a)(type 0)(ident
					// b) give name a and style b, and (ident a) alone leaves the style null.
					Context2 argument = token.__ne544d9c5930a9ad20a280b4a();
					if (argument == null)
					{
						throw CreateFontFromKey(token.__n0e93095aeb7b2b555cb1dc01());
					}
					if (argument.__n80708e398471d57e748d29e4() != 35)
					{
						throw CreateFontFromKey(token.__n0e93095aeb7b2b555cb1dc01());
					}
					TextToken counterName = TextToken.CreateAlternate(argument.__n2393e26fae07065b2624cb26());
					TextToken counterStyle = null;
					argument = argument.__n3e50055970a61cd72dff2346();
					if (argument != null)
					{
						if (argument.__n80708e398471d57e748d29e4() != 0)
						{
							throw CreateFontFromKey(token.__n0e93095aeb7b2b555cb1dc01());
						}
						argument = argument.__n3e50055970a61cd72dff2346();
						if (argument == null || argument.__n80708e398471d57e748d29e4() != 35)
						{
							throw CreateFontFromKey(token.__n0e93095aeb7b2b555cb1dc01());
						}
						counterStyle = TextToken.CreateAlternate(argument.__n2393e26fae07065b2624cb26());
						argument = argument.__n3e50055970a61cd72dff2346();
						// A token after the style is an error. An identifier or string reports its
						// own text, and any other token reports the function token's type.
						if (argument != null)
						{
							if (argument.__n80708e398471d57e748d29e4() == 35 || argument.__n80708e398471d57e748d29e4() == 36)
							{
								throw CreateFontByName(argument.__n2393e26fae07065b2624cb26());
							}
							throw CreateFontByCode(token.__n80708e398471d57e748d29e4());
						}
					}
					list.Add(new LabeledOperandPair(counterName, counterStyle));
				}
				else if (functionName == StringDecoder.DecodeString(312674963))
				{
					// Here the shape is identifier, type 0, string separator, then an optional
					// type-0 token and identifier style, so the separator is required and the
					// style is not.
					Context2 argument = token.__ne544d9c5930a9ad20a280b4a();
					if (argument == null)
					{
						throw CreateFontFromKey(token.__n0e93095aeb7b2b555cb1dc01());
					}
					if (argument.__n80708e398471d57e748d29e4() != 35)
					{
						throw CreateFontFromKey(token.__n0e93095aeb7b2b555cb1dc01());
					}
					TextToken counterName = TextToken.CreateAlternate(argument.__n2393e26fae07065b2624cb26());
					argument = argument.__n3e50055970a61cd72dff2346();
					if (argument == null || argument.__n80708e398471d57e748d29e4() != 0)
					{
						throw CreateFontFromKey(token.__n0e93095aeb7b2b555cb1dc01());
					}
					argument = argument.__n3e50055970a61cd72dff2346();
					if (argument == null || argument.__n80708e398471d57e748d29e4() != 36)
					{
						throw CreateFontFromKey(token.__n0e93095aeb7b2b555cb1dc01());
					}
					TextToken separator = TextToken.CreateAlternate(argument.__n2393e26fae07065b2624cb26());
					TextToken counterStyle = null;
					argument = argument.__n3e50055970a61cd72dff2346();
					if (argument != null)
					{
						if (argument.__n80708e398471d57e748d29e4() != 0)
						{
							throw CreateFontFromKey(token.__n0e93095aeb7b2b555cb1dc01());
						}
						argument = argument.__n3e50055970a61cd72dff2346();
						if (argument == null || argument.__n80708e398471d57e748d29e4() != 35)
						{
							throw CreateFontFromKey(token.__n0e93095aeb7b2b555cb1dc01());
						}
						counterStyle = TextToken.CreateAlternate(argument.__n2393e26fae07065b2624cb26());
						argument = argument.__n3e50055970a61cd72dff2346();
						if (argument != null)
						{
							if (argument.__n80708e398471d57e748d29e4() == 35 || argument.__n80708e398471d57e748d29e4() == 36)
							{
								throw CreateFontByName(argument.__n2393e26fae07065b2624cb26());
							}
							throw CreateFontByCode(token.__n80708e398471d57e748d29e4());
						}
					}
					// Arguments are passed as name, style, separator, which is not the order they
					// were parsed in.
					list.Add(new ArgumentListExpression(counterName, counterStyle, separator));
				}
				else
				{
					throw CreateFontByCode(token.__n80708e398471d57e748d29e4());
				}
				break;
			}
			}
			token = token.__n3e50055970a61cd72dff2346();
		}
		return list;
	}

	/// <summary>
	/// Only OptionList values are resolved here; any other value goes to the base implementation.
	/// Items are copied into a new list, and the stored keys of counter and attribute items are
	/// replaced with literal text built from the container's state.
	/// </summary>
	public override ValueBase ResolveFont(IDocumentContainer container, ParseContext context, string scope, ItemTable items, ValueBase value, int depth)
	{
		OptionList options = value as OptionList;
		if (options != null)
		{
			OptionList resolved = new OptionList();
			foreach (LineStyleBase current in options)
			{
				// Code 24 items are looked up by their stored key. If the container is not an
				// IDocumentStore, the whole result is a single empty TextToken and items already
				// resolved are discarded. A null lookup result becomes empty text.
				if (current.GetCode2() == 24)
				{
					IDocumentStore store = container as IDocumentStore;
					if (store == null)
					{
						return TextToken.Create(string.Empty);
					}
					string text = store.__n40c31deb3ebe8211a99a6e8a(current.GetStringValue());
					resolved.Add(new TextToken(text ?? string.Empty, 24));
				}
				else if (current.GetCode2() != 25)
				{
					// Code 21 items with empty text are dropped; other items whose code is not 25
					// are copied unchanged.
					if (current.GetCode2() == 21)
					{
						if (!string.IsNullOrEmpty(current.GetStringValue()))
						{
							resolved.Add(current);
						}
					}
					else
					{
						resolved.Add(current);
					}
				}
				else if (current is LabeledOperandPair)
				{
					// Single counter: the value for the counter name in this scope is formatted
					// with the style found by the descriptor's secondary key.
					LocalizedText counter = current.GetDescriptor();
					int number = container.__n42dc2c31b84818ea840f319a().Lookup(counter.GetPrimary(), scope);
					CachedObject format = context.__n8b29cb55e2c3d9805c2e1cca()[counter.GetSecondary()];
					resolved.Add(new TextToken(format.cdmw().__n6693202bac9c7bbf9cf67bfe(number), 25));
				}
				else
				{
					// Nested counters: the innermost value goes in first, then the loop climbs
					// through ancestor registries and inserts each count found, plus the
					// separator, at the front. With counts 1, 2 and 3 from outer to inner and
					// separator ".", the text ends as "1.2.3". Climbing stops at the node whose
					// name equals a decoded constant.
					LocalizedText counters = current.GetDescriptor();
					CachedObject format = context.__n8b29cb55e2c3d9805c2e1cca()[counters.GetSecondary()];
					StringBuilder stringBuilder = new StringBuilder();
					int number = container.__n42dc2c31b84818ea840f319a().Lookup(counters.GetPrimary(), scope);
					stringBuilder.Insert(0, format.cdmw().__n6693202bac9c7bbf9cf67bfe(number));
					// The casts throw InvalidCastException if a registry is not a MetricRegistry,
					// and each node reached must be an IDocumentContainer.
					MetricRegistry registry = (MetricRegistry)container.__n42dc2c31b84818ea840f319a();
					registry = registry.GetChild(counters.GetPrimary());
					BaseNode node;
					int count;
					do
					{
						node = registry.GetRoot().__n168544f25bfbf12245078c99();
						registry = (MetricRegistry)(node as IDocumentContainer).__n42dc2c31b84818ea840f319a();
						if (registry.TryGetCount(counters.GetPrimary(), out count))
						{
							stringBuilder.Insert(0, counters.GetTertiary());
							stringBuilder.Insert(0, format.cdmw().__n6693202bac9c7bbf9cf67bfe(count));
							registry = registry.GetChild(counters.GetPrimary());
						}
					}
					while (node.__na78af494edecc66dde0e340c() != StringDecoder.DecodeString(312674979));
					resolved.Add(new TextToken(stringBuilder.ToString(), 25));
				}
			}
			return resolved;
		}
		return base.ResolveFont(container, context, scope, items, value, depth);
	}
}

/// <summary>
/// Serves a raster image's rectangles by building default raw data for them and passing it to the
/// loader, and reports byte sizes for those rectangles.
/// </summary>
internal sealed class PartialRawDataStream : IPixelRowSink, IRegionInvalidator, IPixelSource
{
	private readonly IPartialRawDataLoader loader;

	private readonly RasterImage image;

	private readonly RawDataSettings settings;

	public PartialRawDataStream(RasterImage image, IPartialRawDataLoader loader, RawDataSettings settings)
	{
		this.image = image;
		this.loader = loader;
		this.settings = settings;
	}

	/// <summary>
	/// Memory comes from the image, so assigning this property throws NotSupportedException.
	/// </summary>
	public BufferPool2 MemoryMgr
	{
		get
		{
			return image.cwen();
		}
		set
		{
			throw new NotSupportedException();
		}
	}

	/// <summary>
	/// The loader gets the area, its default data, the top-left corner and the exclusive
	/// bottom-right corner.
	/// </summary>
	public void __ncde202f9ef21f9d6f31775b1(Rectangle area)
	{
		byte[] defaultRawData = image.GetDefaultRawData(area, settings);
		loader.Process(area, defaultRawData, area.Location, new Point(area.Right, area.Bottom));
	}

	/// <summary>
	/// Line size times height, multiplied in long. For example, a 4-byte line over 10 rows gives
	/// 40.
	/// </summary>
	public ulong GetRegionSize(Rectangle area)
	{
		return (ulong)((long)GetLineSize(area) * area.Height);
	}

	/// <summary>
	/// A full-width area uses the configured line size. A partial span counts the bytes from
	/// floor(bpp*left/8) up to ceil(bpp*right/8). For example, at 4 bpp, left 3 and right 10 give 5
	/// - 1 = 4 bytes, covering bits 12 to 39.
	/// </summary>
	public ulong GetLineSize(Rectangle area)
	{
		int left = area.Left;
		int right = area.Right;
		long num;
		if (left == 0 && right == image.Width)
		{
			num = (long)settings.LineSize;
		}
		else
		{
			int bitsPerPixel = settings.PixelDataFormat.BitsPerPixel;
			int num2 = bitsPerPixel * left / 8;
			num = (bitsPerPixel * right + 7) / 8 - num2;
		}
		return (ulong)num;
	}

	public ulong GetElementSize()
	{
		return SizeCalculator.SizeOf<byte>(4);
	}
}

/// <summary>
/// Maps glyphs to indices. Both constructors install the same two record readers, one for
/// single-entry records and one for range records.
/// </summary>
internal sealed class IndexTable3 : SortedEntryTable
{
	internal IndexTable3(long offset, long length) : base(offset, length, StringDecoder.DecodeString(312506070))
	{
		RegisterHandlers();
	}

	internal IndexTable3(long offset) : base(offset, StringDecoder.DecodeString(312506070))
	{
		RegisterHandlers();
	}

	/// <summary>
	/// Returns the base class's stage value.
	/// </summary>
	public int GetVersion()
	{
		return stage;
	}

	protected override string GetOwnerName()
	{
		return StringDecoder.DecodeString(312506070);
	}

	public bool HasEntry(GlyphBase glyph)
	{
		return entries.ContainsKey(glyph);
	}

	public int GetIndex(GlyphBase glyph)
	{
		return FindEntryIndex(glyph);
	}

	public int CountEntries()
	{
		return entries.Keys.Count;
	}

	private void RegisterHandlers()
	{
		SetFirstHandler(ReadSingleEntries);
		SetSecondHandler(ReadRangeEntries);
	}

	/// <summary>
	/// Reads a 16-bit count, then that many 16-bit ids; each id is mapped to its position in the
	/// list, starting at 0.
	/// </summary>
	private void ReadSingleEntries(BinaryStreamReader reader)
	{
		int num = reader.ReadUInt16();
		for (int i = 0; i < num; i++)
		{
			ushort value = reader.ReadUInt16();
			AddEntry(new PackedColor(value), i);
		}
	}

	/// <summary>
	/// Each record is start, end and start index, and ids start..end map to startIndex + (id -
	/// start). For example, 10, 12, 5 gives 10→5, 11→6, 12→7. The loop variable is uint, so an end
	/// of 65535 still stops, and a start above end adds nothing.
	/// </summary>
	private void ReadRangeEntries(BinaryStreamReader reader)
	{
		int num = reader.ReadUInt16();
		for (int i = 0; i < num; i++)
		{
			uint num2 = reader.ReadUInt16();
			uint num3 = reader.ReadUInt16();
			uint num4 = reader.ReadUInt16();
			uint num5;
			for (num5 = num2; num5 <= num3; num5 += 1u)
			{
				AddEntry(new PackedColor(num5), (int)(num4 + num5 - num2));
			}
		}
	}
}

internal sealed class IndexedValues : BinaryRecord
{
	private GlyphBase key;

	private ushort count;

	private List<ushort> values = new List<ushort>();

	internal IndexedValues(long offset, long length) : base(offset, length)
	{
	}

	public int GetCount()
	{
		return count;
	}

	/// <summary>
	/// ToArray returns a new copy on each call, so callers cannot change the stored list.
	/// </summary>
	public ushort[] GetValues()
	{
		return values.ToArray();
	}

	public GlyphBase GetKey()
	{
		return key;
	}

	/// <summary>
	/// Seeks to the record start, then reads the key, a count and count - 1 values. With count 3,
	/// two values are read; with count 0 the bound works out to int -1, so none are read.
	/// </summary>
	internal override void Read(BinaryStreamReader reader)
	{
		reader.Seek(cjbp);
		key = new PackedColor(reader.ReadUInt16());
		count = reader.ReadUInt16();
		for (int i = 0; i < (int)(count - 1); i++)
		{
			values.Add(reader.ReadUInt16());
		}
	}
}

internal abstract class TableReader
{
	/// <summary>
	/// One directory entry is 20 bytes: a 4-character ASCII tag, then four 32-bit fields for
	/// offset, stored size, full size and flags.
	/// </summary>
	protected TableEntry ReadEntry(BinaryStreamReader reader)
	{
		TableEntry entry = new TableEntry();
		entry.SetName(reader.ReadAscii(4));
		entry.SetOffset(reader.ReadUInt32());
		entry.SetSize(reader.ReadUInt32());
		entry.SetUncompressedSize(reader.ReadUInt32());
		entry.SetFlags(reader.ReadUInt32());
		return entry;
	}

	/// <summary>
	/// Checks the first GetSlot4() entries, so the array must hold at least that many. Each stored
	/// size must not exceed its full size, and each offset plus size must stay within GetSlot3().
	/// Every pair of entries is compared once for overlap.
	/// </summary>
	protected void ValidateEntries(TableEntry[] entries, SlotStore header)
	{
		for (int i = 0; i < header.GetSlot4(); i++)
		{
			if (entries[i].GetSize() > entries[i].GetUncompressedSize())
			{
				throw new ContainerException(string.Format(StringDecoder.DecodeString(312484512), entries[i].GetName()));
			}
			uint num = entries[i].GetOffset() + entries[i].GetSize();
			if (num > header.GetSlot3())
			{
				throw new ContainerException(string.Format(StringDecoder.DecodeString(312484388), entries[i].GetName()));
			}
			for (int j = i + 1; j < header.GetSlot4(); j++)
			{
				uint num2 = entries[i].GetOffset();
				// The ranges are inclusive, so an entry at offset 100 with size 20 covers
				// 100..119, and an entry starting at 119 overlaps it.
				uint num3 = entries[i].GetOffset() + entries[i].GetSize() - 1u;
				uint num4 = entries[j].GetOffset();
				uint num5 = entries[j].GetOffset() + entries[j].GetSize() - 1u;
				if (RangesOverlap(num2, num3, num4, num5))
				{
					throw new ContainerException(string.Format(StringDecoder.DecodeString(312485267), entries[i].GetName(), entries[j].GetName()));
				}
			}
		}
	}

	/// <summary>
	/// Equal stored and full sizes mean the bytes are read as they are; otherwise the stored bytes
	/// are decompressed. The recorded length comes from the resulting array, not from the
	/// directory.
	/// </summary>
	protected FontTableWriter2.TableEntry ReadEntryData(BinaryStreamReader reader, TableEntry entry)
	{
		FontTableWriter2.TableEntry result = new FontTableWriter2.TableEntry();
		result.abaf = entry.GetName();
		result.abah = entry.GetFlags();
		reader.Seek(entry.GetOffset());
		if (entry.GetSize() == entry.GetUncompressedSize())
		{
			result.abag = reader.ReadBytes((int)entry.GetUncompressedSize());
		}
		else
		{
			byte[] data = reader.ReadBytes((int)entry.GetSize());
			result.abag = Decompress(data);
		}
		result.abai = (uint)result.abag.Length;
		return result;
	}

	/// <summary>
	/// Header fields are read in this fixed order and width; the 16-bit fourth slot is the entry
	/// count and the 32-bit third slot is the bound used for entry ends.
	/// </summary>
	protected void ReadHeader(BinaryStreamReader reader, SlotStore header)
	{
		header.SetSlot2(reader.ReadUInt32());
		header.SetSlot3(reader.ReadUInt32());
		header.SetSlot4(reader.ReadUInt16());
		header.SetSlot5(reader.ReadUInt16());
		header.SetSlot6(reader.ReadUInt32());
		header.SetSlot7(reader.ReadUInt16());
		header.SetSlot8(reader.ReadUInt16());
		header.SetSlot9(reader.ReadUInt32());
		header.SetSlot10(reader.ReadUInt32());
		header.SetSlot11(reader.ReadUInt32());
		header.SetSlot12(reader.ReadUInt32());
		header.SetSlot13(reader.ReadUInt32());
	}

	/// <summary>
	/// Closed intervals overlap when each one starts no later than the other ends; ranges that only
	/// touch at one shared end value count as overlapping.
	/// </summary>
	protected bool RangesOverlap(uint firstStart, uint firstEnd, uint secondStart, uint secondEnd)
	{
		if (firstStart <= secondEnd && secondStart <= firstEnd)
		{
			return true;
		}
		return false;
	}

	protected byte[] Decompress(byte[] data)
	{
		return dmk.apxd(data);
	}

	protected sealed class TableEntry
	{
		private string name;

		private uint offset;

		private uint size;

		private uint uncompressedSize;

		private uint flags;

		public string GetName()
		{
			return name;
		}

		public void SetName(string value)
		{
			name = value;
		}

		public uint GetOffset()
		{
			return offset;
		}

		public void SetOffset(uint value)
		{
			offset = value;
		}

		public uint GetSize()
		{
			return size;
		}

		public void SetSize(uint value)
		{
			size = value;
		}

		public uint GetUncompressedSize()
		{
			return uncompressedSize;
		}

		public void SetUncompressedSize(uint value)
		{
			uncompressedSize = value;
		}

		public uint GetFlags()
		{
			return flags;
		}

		public void SetFlags(uint value)
		{
			flags = value;
		}
	}
}

/// <summary>
/// Stores a colour. The render step is sealed, so subclasses change only how the background is
/// filled, given the colour already converted to a GDI colour.
/// </summary>
internal abstract class FillShape : RenderSurfaceBase
{
	private Color color;

	protected abstract void FillBackground(System.Drawing.Graphics graphics, System.Drawing.Color fillColor);

	public Color GetColor()
	{
		return color;
	}

	public void SetColor(Color value)
	{
		color = value;
	}

	protected sealed override void RenderCore(RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics)
	{
		System.Drawing.Color gdiColor = color.ToGdiColor();
		FillBackground(graphics, gdiColor);
	}
}
