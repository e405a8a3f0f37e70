/*
 * Holds several small, independent types. ConfigNode is a tree node with ordered children, an
 * optional string value and named values, plus an optional owner and a shared store.
 * HeightPropertyHandler and two format handlers fill in fixed answers for their base classes.
 * FormatDetector6 sorts a string into a character class and maps that class to the first candidate
 * entry name that exists in the session.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class ConfigNode : IDisposable
{
	private List<NamedValue> values = new List<NamedValue>();

	private string name;

	private TiffTagWriter2 owner;

	private List<ConfigNode> children = new List<ConfigNode>();

	private NamedItemRegistry store;

	private string value;

	/// <summary>
	/// Runs the two-argument constructor first and then sets the owner; nodes made without it keep
	/// a null owner, so HasOwner returns false.
	/// </summary>
	public ConfigNode(string name, TiffTagWriter2 owner, NamedItemRegistry store)
		: this(name, store)
	{
		this.owner = owner;
	}

	public ConfigNode(string name, NamedItemRegistry store)
	{
		this.name = name;
		this.store = store;
	}

	public string GetName()
	{
		return name;
	}

	public TiffTagWriter2 GetOwner()
	{
		return owner;
	}

	public bool HasOwner()
	{
		return owner != null;
	}

	public NamedItemRegistry GetStore()
	{
		return store;
	}

	/// <summary>
	/// Hands the lookup straight to the store given at construction; this node adds no caching or
	/// fallback.
	/// </summary>
	public string LookupValue(string rawStr)
	{
		return store.FindName(rawStr);
	}

	public bool HasStoreValues()
	{
		// The store may be null, so this reports false instead of failing.
		if (store != null)
		{
			return store.GetCount() != 0;
		}
		return false;
	}

	public void AddChild(ConfigNode child)
	{
		children.Add(child);
	}

	public bool HasChildren()
	{
		// After Dispose the list is null, so this returns false rather than throwing.
		if (children != null)
		{
			return children.Count != 0;
		}
		return false;
	}

	/// <summary>
	/// An index past the end gives null, but a negative index still reaches the List indexer, which
	/// throws ArgumentOutOfRangeException.
	/// </summary>
	public ConfigNode GetChild(int index)
	{
		if (index >= children.Count)
		{
			return null;
		}
		return children[index];
	}

	/// <summary>
	/// Names are compared with ordinal string equality, and duplicate names are allowed, so only
	/// the first child in insertion order is returned; with no match the result is null.
	/// </summary>
	public ConfigNode FindChild(string childName)
	{
		ConfigNode found = null;
		foreach (ConfigNode item in children)
		{
			if (!(item.GetName() == childName))
			{
				continue;
			}
			found = item;
			break;
		}
		return found;
	}

	public IEnumerable<ConfigNode> GetChildren()
	{
		return children;
	}

	/// <summary>
	/// A lazy iterator: it reads the list only while being enumerated, so adding a child
	/// mid-enumeration makes the List enumerator throw InvalidOperationException.
	/// </summary>
	public IEnumerable<ConfigNode> EnumerateChildrenNamed(string childName)
	{
		foreach (ConfigNode item in children)
		{
			if (item.GetName() == childName)
			{
				yield return item;
			}
		}
	}

	public string GetValue()
	{
		return value;
	}

	public void SetValue(string newValue)
	{
		value = newValue;
	}

	/// <summary>
	/// Names are not checked for uniqueness; a repeated name is appended and hidden from
	/// GetNamedValue by the earlier entry.
	/// </summary>
	public void AddNamedValue(string valueName, NodeBase5 node)
	{
		values.Add(new NamedValue(valueName, node));
	}

	public NodeBase5 GetNamedValue(string valueName)
	{
		NodeBase5 found = null;
		foreach (NamedValue item in values)
		{
			if (!(valueName == item.GetName()))
			{
				continue;
			}
			found = item.GetValue();
			break;
		}
		return found;
	}

	public bool HasNamedValues()
	{
		return values.Count != 0;
	}

	public IEnumerable<NodeBase5> EnumerateValues()
	{
		foreach (NamedValue item in values)
		{
			yield return item.GetValue();
		}
	}

	/// <summary>
	/// Returns the earliest added value, or null when no value has been added.
	/// </summary>
	public NodeBase5 GetFirstValue()
	{
		if (values.Count != 0)
		{
			return values[0].GetValue();
		}
		return null;
	}

	/// <summary>
	/// Drops both lists and both references so the node no longer holds the subtree; child nodes
	/// are not disposed here.
	/// </summary>
	public void Dispose()
	{
		if (children != null)
		{
			children.Clear();
			children = null;
		}
		if (values != null)
		{
			values.Clear();
			values = null;
		}
		owner = null;
		store = null;
	}

	public sealed class NamedValue
	{
		private string name;

		private NodeBase5 value;

		public NamedValue(string name, NodeBase5 value)
		{
			this.name = name;
			this.value = value;
		}

		public string GetName()
		{
			return name;
		}

		public NodeBase5 GetValue()
		{
			return value;
		}
	}
}
internal sealed class HeightPropertyHandler : SymbolReferenceReader
{
	/// <summary>
	/// Built once per process in the static constructor, and every CreateLookup call returns this
	/// same shared instance.
	/// </summary>
	private static Registry2<CodedValue> lookup;

	static HeightPropertyHandler()
	{
		lookup = new Registry2<CodedValue>();
		// Registers the same default value that CreateDefault returns under one keyword.
		lookup.droj(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.fjss);
	}

	[SpecialName]
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923301044);
	}

	[SpecialName]
	public override CssProperty GetValueType()
	{
		return CssProperty.Height;
	}

	[SpecialName]
	public override bool IsConstant()
	{
		return false;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.fjss;
	}

	public override Registry2<CodedValue> CreateLookup()
	{
		return lookup;
	}

	/// <summary>
	/// Takes the base result and rejects one case: when it is a UnitDimension or LengthValue and
	/// the float that __n8139752b8cdeda437e5428d6 computes from GetCode2 is below zero, an error
	/// built from the record's name is thrown. Every other result, including null, passes through
	/// unchanged.
	/// </summary>
	public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
	{
		CodedValue result = base.CreateExpression(accessor, resolver);
		UnsupportedRecordBase record = result as UnsupportedRecordBase;
		if (record != null && (record is UnitDimension || record is LengthValue) && record.__n8139752b8cdeda437e5428d6(record.GetCode2()) < 0f)
		{
			throw CharTables.CreateValueError(record.BuildName());
		}
		return result;
	}
}
internal sealed class DracoFormatHandler : ImageHandlerBase
{
	/// <summary>
	/// A new single-entry list is built on each call, so callers can change it without affecting
	/// later calls.
	/// </summary>
	[SpecialName]
	public List<ZenviNor.FileFormat> GetSupportedFormats()
	{
		return new List<ZenviNor.FileFormat>
		{
			ZenviNor.FileFormat.Draco
		};
	}

	public bool CanDecode(ZenviNor.Image image)
	{
		return image is ZenviNor.FileFormats.Draco.DracoImage;
	}

	/// <summary>
	/// The cast throws InvalidCastException for any image that is not a DracoImage, so CanDecode
	/// should succeed first.
	/// </summary>
	public IRangeSet Convert(ZenviNor.Image image, int index)
	{
		return new DracoImageBounds((ZenviNor.FileFormats.Draco.DracoImage)image, index);
	}
}
internal sealed class DefaultNameProvider : ValueNode
{
	[SpecialName]
	public override string GetTypeName()
	{
		return ResourceStrings2.GetString(-923309544);
	}
}
internal sealed class PltFormatHandler : FormatLoaderBase
{
	[SpecialName]
	public override ProductEdition[] GetSegments()
	{
		return new ProductEdition[1] { ProductEdition.PLT };
	}

	[SpecialName]
	public override List<ZenviNor.FileFormat> GetFormats()
	{
		return new List<ZenviNor.FileFormat>
		{
			ZenviNor.FileFormat.Plt
		};
	}

	/// <summary>
	/// Returns a new loader on each call rather than sharing one.
	/// </summary>
	public override IImageLoader2 GetProbe()
	{
		return new PltImageLoader();
	}
}
internal static partial class FormatDetector6
{
	/// <summary>
	/// An inclusive range of UTF-16 code units, tagged with the character class it stands for.
	/// </summary>
	internal sealed class CharRange
	{
		public int minCode;

		public int maxCode;

		public CharClass charClass;

		/// <summary>
		/// The -1 bounds make Contains false for every char, so under this range only ASCII passes
		/// IsCharAllowed.
		/// </summary>
		public static CharRange Unknown = new CharRange(-1, -1, CharClass.Unknown);

		public static CharRange Ascii = new CharRange(0, 127, CharClass.BasicLatin);

		public static CharRange Latin1Supplement = new CharRange(128, 255, CharClass.Latin1Supplement);

		public static CharRange LatinExtendedA = new CharRange(256, 383, CharClass.LatinExtendedA);

		public static CharRange LatinExtendedB = new CharRange(384, 591, CharClass.LatinExtendedB);

		public static CharRange Devanagari = new CharRange(2304, 2431, CharClass.Devanagari);

		public static CharRange Telugu = new CharRange(3072, 3199, CharClass.Telugu);

		/// <summary>
		/// The ranges do not overlap, so their order only changes how soon RangeForChar finds a
		/// hit.
		/// </summary>
		public static readonly CharRange[] AllRanges = new CharRange[6] { Ascii, Latin1Supplement, LatinExtendedA, LatinExtendedB, Devanagari, Telugu };

		public CharRange(int minCode, int maxCode, CharClass charClass)
		{
			this.minCode = minCode;
			this.maxCode = maxCode;
			this.charClass = charClass;
		}

		public bool Contains(char c)
		{
			if (c >= minCode)
			{
				return c <= maxCode;
			}
			return false;
		}

		public bool IsUndefined()
		{
			if (minCode == -1)
			{
				return true;
			}
			return maxCode == -1;
		}
	}

	public static string DetectCharset(DocumentSession session, EntityHandle2 handle, string text)
	{
		CharClass charClass = default(CharClass);
		return DetectCharsetDetailed(session, handle, text, out charClass);
	}

	/// <summary>
	/// With Unknown, any Latin class or an unlisted class, one name is tried; Devanagari and Telugu
	/// each try two names in the order given. The result is null if none of them exists.
	/// </summary>
	public static string DetectCharsetDetailed(DocumentSession session, EntityHandle2 handle, string text, out CharClass charClass)
	{
		charClass = FindCharClass(session, text);
		switch (charClass)
		{
		case CharClass.Unknown:
			return FirstExisting(session, handle, ResourceStrings2.GetString(-923711408));
		case CharClass.BasicLatin:
		case CharClass.Latin1Supplement:
		case CharClass.LatinExtendedA:
		case CharClass.LatinExtendedB:
			return FirstExisting(session, handle, ResourceStrings2.GetString(-923710909));
		case CharClass.Devanagari:
			return FirstExisting(session, handle, ResourceStrings2.GetString(-923710904), ResourceStrings2.GetString(-923710883));
		case CharClass.Telugu:
			return FirstExisting(session, handle, ResourceStrings2.GetString(-923710942), ResourceStrings2.GetString(-923710921));
		default:
			return FirstExisting(session, handle, ResourceStrings2.GetString(-923711408));
		}
	}

	private static bool HasEntry(DocumentSession session, EntityHandle2 handle, string entryName)
	{
		// The table is chosen by comparing the handle with EntityHandle2.dkso; an entry counts as
		// existing only when the indexer gives non-null.
		NamedEntryTable2 entry = ((handle == EntityHandle2.dkso) ? session.Core().anhb().eyfp()[entryName] : session.Core().angz().eyfp()[entryName]);
		if (entry == null)
		{
			return false;
		}
		return true;
	}

	private static string FirstExisting(DocumentSession session, EntityHandle2 handle, params string[] names)
	{
		string[] array = names;
		foreach (string text in array)
		{
			if (HasEntry(session, handle, text))
			{
				return text;
			}
		}
		return null;
	}

	public static CharClass FindCharClass(DocumentSession session, string text)
	{
		// With no data to read, detection stops at Unknown and skips the first-character fallback
		// as well.
		if (session.Core().anil() == null)
		{
			return CharClass.Unknown;
		}
		List<CharClass> supported = new List<CharClass>();
		// Reads a bitmask kept in 32-bit words: index i uses word i/32 and bit i mod 32, so i = 70
		// reads word 2, bit 6. Only indices 0 to 122 are checked, and every set bit is added as a
		// class.
		for (int i = 0; i < 123; i++)
		{
			int word = ((i >= 32) ? ((i >= 64) ? ((i >= 96) ? 3 : 2) : 1) : 0);
			if (MathHelpers.IsBitSet(session.Core().anil().aqql()[word], (ushort)(i - word * 32)))
			{
				supported.Add((CharClass)i);
			}
		}
		CharClass found = CharClass.Unknown;
		if (supported.Count > 0)
		{
			// Supported classes are tried in ascending order, and the first one that covers the
			// whole text wins, even if a later class would also fit.
			foreach (CharClass item in supported)
			{
				if (MatchesClass(text, item))
				{
					found = item;
					break;
				}
			}
		}
		if (found != CharClass.Unknown)
		{
			return found;
		}
		// Reached when nothing is supported or no supported class matched; the first character
		// then decides the class.
		return ClassifyByFirstChar(text);
	}

	public static CharClass ResolveCharClass(string text)
	{
		return ClassifyByFirstChar(text);
	}

	internal static CharClass ClassFromName(string charsetName)
	{
		// The two Devanagari names and the two Telugu names are the candidates
		// DetectCharsetDetailed uses; any other name becomes Unknown.
		if (!(charsetName == ResourceStrings2.GetString(-923710883)) && !(charsetName == ResourceStrings2.GetString(-923710904)))
		{
			if (charsetName == ResourceStrings2.GetString(-923710942) || charsetName == ResourceStrings2.GetString(-923710921))
			{
				return CharClass.Telugu;
			}
			if (charsetName == ResourceStrings2.GetString(-923710909))
			{
				return CharClass.BasicLatin;
			}
			return CharClass.Unknown;
		}
		return CharClass.Devanagari;
	}

	/// <summary>
	/// An empty string never matches, which sends empty text on to the fallback, where it also
	/// becomes Unknown.
	/// </summary>
	private static bool MatchesClass(string text, CharClass charClass)
	{
		if (text.Length == 0)
		{
			return false;
		}
		CharRange range = RangeForClass(charClass);
		if (!IsCharAllowed(text[0], range))
		{
			return false;
		}
		return RestInRange(text, range);
	}

	private static bool RestInRange(string text, CharRange range)
	{
		// Starts at index 1 because each caller has already checked or chosen the range from the
		// first character.
		for (int i = 1; i < text.Length; i++)
		{
			if (!IsCharAllowed(text[i], range))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// ASCII is always allowed besides the range itself, so Latin or Indic text may contain digits,
	/// spaces and punctuation.
	/// </summary>
	private static bool IsCharAllowed(char c, CharRange range)
	{
		if (range.Contains(c))
		{
			return true;
		}
		return IsAscii(c);
	}

	private static CharRange RangeForClass(CharClass charClass)
	{
		switch (charClass)
		{
		case CharClass.BasicLatin:
			return CharRange.Ascii;
		case CharClass.Latin1Supplement:
			return CharRange.Latin1Supplement;
		case CharClass.LatinExtendedA:
			return CharRange.LatinExtendedA;
		case CharClass.LatinExtendedB:
			return CharRange.LatinExtendedB;
		case CharClass.Devanagari:
			return CharRange.Devanagari;
		case CharClass.Telugu:
			return CharRange.Telugu;
		default:
			return CharRange.Unknown;
		}
	}

	/// <summary>
	/// Example: for "éa", 'é' (233) picks Latin1Supplement and the ASCII 'a' is allowed, so the
	/// class is Latin1Supplement. For "aé", 'a' picks the ASCII range, 233 lies outside it and is
	/// not ASCII, so the result is Unknown.
	/// </summary>
	private static CharClass ClassifyByFirstChar(string text)
	{
		if (text.Length == 0)
		{
			return CharClass.Unknown;
		}
		CharRange range = RangeForChar(text[0]);
		if (!RestInRange(text, range))
		{
			return CharClass.Unknown;
		}
		return range.charClass;
	}

	/// <summary>
	/// A char outside all six ranges returns Unknown, whose class is Unknown.
	/// </summary>
	private static CharRange RangeForChar(char c)
	{
		CharRange[] allRanges = CharRange.AllRanges;
		for (int i = 0; i < allRanges.Length; i++)
		{
			if (allRanges[i].Contains(c))
			{
				return allRanges[i];
			}
		}
		return CharRange.Unknown;
	}

	private static bool IsAscii(char c)
	{
		return CharRange.Ascii.Contains(c);
	}
}
