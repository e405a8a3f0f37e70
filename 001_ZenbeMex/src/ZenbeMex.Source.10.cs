/// <summary>
/// Gathers mostly independent helpers that share no state, each used through its own entry point.
/// They cover comparers for numbered items and shape nodes, checksum, bitmask and encoding helpers,
/// arithmetic on values held as seven 32-bit words under a fixed modulus, lookup of shape formula
/// values, greedy text wrapping, export of document comments, a stack subtract step, and a buffered
/// signer and verifier. StableSorter sorts a list by Number and breaks ties by each item's position
/// before the sort, so items with equal numbers keep their relative order.
/// </summary>
internal sealed class StableSorter<T> : System.Collections.Generic.IComparer<T> where T : INumbered
{
	/// <summary>
	/// Snapshot of the list as it was before sorting; it is never updated, so tie positions come
	/// from this copy and not from the list being reordered.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly System.Collections.Generic.List<INumbered> originalOrder;

	private StableSorter(System.Collections.Generic.List<INumbered> order)
	{
		originalOrder = order;
	}

	internal static void Sort(System.Collections.Generic.List<T> items)
	{
		// The copy must be taken before items.Sort runs, because List.Sort reorders in place and
		// is not stable on its own.
		System.Collections.Generic.List<INumbered> order = new System.Collections.Generic.List<INumbered>();
		foreach (T item in items)
		{
			order.Add(item);
		}
		items.Sort(new StableSorter<T>(order));
	}

	public int Compare(T left, T right)
	{
		int result, rightNumber, rightIndex;
		int leftNumber = left.Number;
		rightNumber = right.Number;
		result = leftNumber.CompareTo(rightNumber);
		if (result == 0)
		{
			// IndexOf is a linear search by equality, so each tie costs O(n), and two items that
			// compare Equal get the same index and stay tied. Example: Numbers [2,1,2] with A
			// first and B last give A index 0 and B index 2, so A stays before B.
			int leftIndex = originalOrder.IndexOf(left);
			rightIndex = originalOrder.IndexOf(right);
			result = leftIndex.CompareTo(rightIndex);
		}
		return result;
	}
}

internal abstract class PacketCrypto
{
	internal PacketCrypto()
	{
	}

	/// <summary>
	/// Reads exactly expected.Length bytes from data, requires the stream to be used up after that,
	/// then compares in constant time and throws error code 40 on any difference.
	/// </summary>
	internal virtual void VerifyChecksum(byte[] data, byte[] expected)
	{
		System.IO.MemoryStream input = new System.IO.MemoryStream(data, false);
		byte[] actual = BigEndianWriter.ReadFully(expected.Length, input);
		DictionaryFactory.AssertEndOfStream(input);
		if (!ByteUtil.ConstantTimeEquals(expected, actual))
		{
			throw new ErrorCodeException((short)40);
		}
	}

	/// <summary>
	/// Negative values are ignored. Otherwise the value must pass IsValid or error code 80 is
	/// thrown. Because + binds tighter than &lt;&lt;, the flag is 1 &lt;&lt; (8 + value), so value
	/// 3 sets 1 &lt;&lt; 11 = 2048.
	/// </summary>
	internal static void SetBitmask(FlagSet flags, short value)
	{
		if (value >= 0)
		{
			if (!ValueValidator.IsValid(value))
			{
				throw new ErrorCodeException((short)80);
			}
			int flag = 1 << 8 + value;
			flags.AddFlag(flag);
		}
	}

	/// <summary>
	/// Runs the source's encoder into a fresh memory stream and returns the bytes it wrote.
	/// </summary>
	internal static byte[] EncodeToBytes(IChunkStore store, EncryptionSource source, System.IO.Stream input)
	{
		System.IO.MemoryStream output = new System.IO.MemoryStream();
		source.Encode(store, output, input);
		return output.ToArray();
	}

	internal static byte[] SerializeList(System.Collections.Generic.IList<ListEntry> entries)
	{
		System.IO.MemoryStream output = new System.IO.MemoryStream();
		DictionaryFactory.WriteList(output, entries);
		return output.ToArray();
	}

	/// <summary>
	/// Fails with code 80 if the key material already has a peer source. A null source falls back
	/// to EncryptionSource.Default.
	/// </summary>
	internal static void StoreEncoded(IChunkStore store, EntryWriter writer, EncryptionSource source, System.IO.Stream input)
	{
		KeyMaterial3 keyMaterial = store.GetOptions();
		if (keyMaterial.GetPeerSource() != null)
		{
			throw new ErrorCodeException((short)80);
		}
		if (source == null)
		{
			source = EncryptionSource.Default;
		}
		byte[] encoded = EncodeToBytes(store, source, input);
		// The encoded bytes are stored as entry 11. The source is recorded on the key material
		// only after encoding and storing succeed, so a throw leaves it unchanged.
		writer.SetEntry((short)11, encoded);
		keyMaterial.Source = source;
	}

	/// <summary>
	/// Returns the value unchanged, or throws the caller's error code when the extracted field is
	/// nonzero but its length is zero or negative. A zero field is never checked.
	/// </summary>
	internal static int CheckChecksum(int value, short errorCode)
	{
		int field = BigEndianWriter.ExtractField(value);
		if (field != 0)
		{
			int length = BigEndianWriter.GetFieldLength(field);
			if (length < 0 || length == 0)
			{
				throw new ErrorCodeException(errorCode);
			}
		}
		return value;
	}
}

internal sealed class ShapeOrderComparer : System.Collections.Generic.IComparer<EntryNodeValue>
{
	public ShapeOrderComparer()
	{
	}

	/// <summary>
	/// Sort keys in order: nulls first, then layer ascending, top ascending, row, height
	/// descending, left ascending, and finally order.
	/// </summary>
	public int Compare(EntryNodeValue left, EntryNodeValue right)
	{
		if (left == null && right == null)
		{
			return 0;
		}
		if (left == null)
		{
			return -1;
		}
		if (right == null)
		{
			return 1;
		}
		if (left.GetLayer() != right.GetLayer())
		{
			return (int)left.GetLayer() - (int)right.GetLayer();
		}
		// The tolerance constants are float 0.01 and 0.05 widened to double. With tops 10.000 and
		// 10.005 the difference is within 0.01, so the row decides.
		if (!FloatComparer.IsWithin(left.GetTop(), right.GetTop(), 0.009999999776482582))
		{
			return System.Math.Sign(left.GetTop() - right.GetTop());
		}
		if (left.GetRow() != right.GetRow())
		{
			return left.GetRow().CompareTo(right.GetRow());
		}
		if (!FloatComparer.IsWithin(left.GetHeight(), right.GetHeight(), 0.05000000074505806))
		{
			// The operands are swapped here, so taller nodes sort first.
			return System.Math.Sign(right.GetHeight() - left.GetHeight());
		}
		if (!FloatComparer.IsWithin(left.GetLeft(), right.GetLeft(), 0.05000000074505806))
		{
			return System.Math.Sign(left.GetLeft() - right.GetLeft());
		}
		return System.Math.Sign(left.GetOrder() - right.GetOrder());
	}
}

internal sealed class WebExtensionValidator
{
	public WebExtensionValidator()
	{
	}

	/// <summary>
	/// Does nothing unless the document is a Document with at least one web extension task pane. It
	/// warns about data loss only when the save context cannot hold web extensions.
	/// </summary>
	internal static void WarnWebExtensions(ZenbeMex.DocumentBase document, SaveContext2 context, ZenbeMex.IWarningCallback callback)
	{
		ZenbeMex.Document doc = document as ZenbeMex.Document;
		if (doc == null || doc.WebExtensionTaskPanes.Count == 0)
		{
			return;
		}
		if (!context.SupportsWebExtensions())
		{
			Warn(callback, ZenbeMex.WarningType.DataLossCategory, StringTable.Get(1247474165));
		}
	}

	private static void Warn(ZenbeMex.IWarningCallback callback, ZenbeMex.WarningType type, string message)
	{
		WarningDispatcher.Dispatch(callback, type, ZenbeMex.WarningSource.Validator, message);
	}
}

internal sealed class BracketBalanceRule : ScoreRule
{
	/// <summary>
	/// Each match is expected to contain a bracketed tag name that ExtractTagName can pull out.
	/// </summary>
	private readonly System.Text.RegularExpressions.Regex tagPattern = new System.Text.RegularExpressions.Regex(StringTable.Get(1247791335), System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace);

	/// <summary>
	/// Per-name count of opens seen since that name's last close. This field and closedTags persist
	/// across CanApply calls, because nothing here clears them.
	/// </summary>
	private readonly StringIntDictionary openCounts = new StringIntDictionary();

	private readonly UniqueSet<string> closedTags = new UniqueSet<string>();

	public BracketBalanceRule()
	{
	}

	/// <summary>
	/// Counts mismatches in the scanner's text and adds them to the running score. A rule applies
	/// when at least one mismatch is found in this call.
	/// </summary>
	protected override bool CanApply(ByteScanner scanner)
	{
		int mismatches = 0;
		string name;
		int count;
		foreach (System.Text.RegularExpressions.Match match in tagPattern.Matches(scanner.GetText()))
		{
			// Matches with this ending count as one mismatch each and are not tracked by name.
			if (match.Value.EndsWith(StringTable.Get(1247083896), System.StringComparison.Ordinal))
			{
				mismatches++;
			}
			else
			{
				name = ExtractTagName(match.Value);
				count = openCounts[name];
				// A close marks the name as closed and adds every pending open for it to the
				// mismatches, then resets its count. Two opens followed by a close add 2.
				if (match.Value.EndsWith(StringTable.Get(1247037665), System.StringComparison.Ordinal))
				{
					closedTags.Add(name);
					// The indexer returns a sentinel for names never seen, so a close with no
					// earlier open adds nothing.
					if (!StringIntDictionary.IsMissingValue(count))
					{
						mismatches += count;
						openCounts[name] = 0;
					}
				}
				else if (closedTags.Contains(name))
				{
					mismatches++;
				}
				else
				{
					openCounts[name] = StringIntDictionary.IsMissingValue(count) ? 1 : count + 1;
				}
			}
		}
		SetScore(GetScore() + mismatches);
		return mismatches > 0;
	}

	/// <summary>
	/// Takes the text between the last '[' and the last ']', trimmed and lower-cased, so "[ B ]"
	/// gives "b". It needs a '[' before the last ']', or Substring throws.
	/// </summary>
	private static string ExtractTagName(string tag)
	{
		int open = tag.LastIndexOf('[');
		int close = tag.LastIndexOf(']');
		return tag.Substring(open + 1, close - open - 1).Trim().ToLowerInvariant();
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override ScoreMultiplier GetFactor()
	{
		return ScoreMultiplier.High;
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override Effect GetEffect()
	{
		return Effect.Penalty;
	}
}

internal sealed class FontSpec
{
	/// <summary>
	/// Immutable holder: every field is set once in the constructor and exposed through a getter.
	/// </summary>
	private readonly BaseElement baseFont;

	private readonly System.Collections.Generic.ICollection<string> altNames;

	private readonly System.Collections.Generic.ICollection<string> fallbackNames;

	private readonly bool usesDefaults;

	private readonly System.Drawing.FontStyle style;

	private readonly string primaryName;

	private readonly string secondaryName;

	private readonly int weight;

	private readonly string fullName;

	private readonly FontFamilyInfo familyInfo;

	private readonly FontDefault metrics;

	private readonly ValueProvider2 encoding;

	private readonly LayoutInfo lookup;

	private readonly FontOptions options;

	public FontSpec(BaseElement baseFont, string primaryName, string secondaryName, System.Collections.Generic.ICollection<string> altNames, System.Collections.Generic.ICollection<string> fallbackNames, System.Drawing.FontStyle style, bool usesDefaults, int weight, string fullName, FontFamilyInfo familyInfo, FontDefault metrics, ValueProvider2 encoding, LayoutInfo lookup, FontOptions options)
	{
		this.baseFont = baseFont;
		this.primaryName = primaryName;
		this.secondaryName = secondaryName;
		this.altNames = altNames;
		this.fallbackNames = fallbackNames;
		this.style = style;
		this.usesDefaults = usesDefaults;
		this.weight = weight;
		this.fullName = fullName;
		this.familyInfo = familyInfo;
		this.metrics = metrics;
		this.encoding = encoding;
		this.lookup = lookup;
		this.options = options;
	}

	public BaseElement GetBaseFont()
	{
		return baseFont;
	}

	public System.Collections.Generic.ICollection<string> GetAltNames()
	{
		return altNames;
	}

	public System.Collections.Generic.ICollection<string> GetFallbackNames()
	{
		return fallbackNames;
	}

	/// <summary>
	/// Bold and italic come from the base font, not from the style field, so the two sources can
	/// disagree.
	/// </summary>
	public bool HasBoldFlag()
	{
		return GetBaseFont().IsBold();
	}

	public bool HasItalicFlag()
	{
		return GetBaseFont().IsItalic();
	}

	public bool GetUsesDefaults()
	{
		return usesDefaults;
	}

	public System.Drawing.FontStyle GetStyle()
	{
		return style;
	}

	public string GetPrimaryName()
	{
		return primaryName;
	}

	public string GetSecondaryName()
	{
		return secondaryName;
	}

	public int GetWeight()
	{
		return weight;
	}

	public string GetFullName()
	{
		return fullName;
	}

	public FontFamilyInfo GetFamilyInfo()
	{
		return familyInfo;
	}

	public FontDefault GetMetrics()
	{
		return metrics;
	}

	public ValueProvider2 GetEncoding()
	{
		return encoding;
	}

	public LayoutInfo GetLookup()
	{
		return lookup;
	}

	public FontOptions GetOptions()
	{
		return options;
	}
}

internal sealed class BinaryFieldElement : FieldElementBase
{
	protected internal readonly uint[] words;

	/// <summary>
	/// Upper bound for values accepted by the BigNumber2 constructor. FieldSize reports its bit
	/// length.
	/// </summary>
	public static readonly BigNumber2 Modulus = new BigNumber2(1, HexCodec.EncodeHexBytes(StringTable.Get(1245978100)));

	/// <summary>
	/// Seven-word constant that Invert multiplies in when its first candidate fails the squaring
	/// check.
	/// </summary>
	private static readonly uint[] PrecomputedPower = new uint[7]
	{
		868209154u,
		3707425075u,
		579297866u,
		3280018344u,
		2824165628u,
		514782679u,
		2396984652u
	};

	public BinaryFieldElement(BigNumber2 value)
	{
		// Accepts only values in [0, Modulus). Null, negative values and values at or above the
		// modulus throw ArgumentException.
		if (value == null || value.SignValue() < 0 || value.CompareTo(Modulus) >= 0)
		{
			throw new System.ArgumentException(StringTable.Get(1246138353), StringTable.Get(1246138307));
		}
		words = FieldArithmetic.FromBigInteger(value);
	}

	public BinaryFieldElement()
	{
		words = Nat224.Create();
	}

	/// <summary>
	/// Wraps the array without copying it. Every operation here passes a freshly created array, so
	/// no element shares storage with another.
	/// </summary>
	protected internal BinaryFieldElement(uint[] value)
	{
		words = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsZero()
	{
		return Nat224.IsZero(words);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsOne()
	{
		return Nat224.IsOne(words);
	}

	/// <summary>
	/// Reports whether the lowest bit is set, which tells odd from even for the stored value.
	/// </summary>
	public override bool TestBitZero()
	{
		return Nat224.GetBit(words, 0) == 1u;
	}

	public override BigNumber2 ToBigInteger()
	{
		return Nat224.ToBigInteger(words);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string FieldName()
	{
		return StringTable.Get(1246138296);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int FieldSize()
	{
		return Modulus.BitLength();
	}

	public override IFieldElement Add(IFieldElement other)
	{
		uint[] result = Nat224.Create();
		FieldArithmetic.Add(words, ((BinaryFieldElement)other).words, result);
		return new BinaryFieldElement(result);
	}

	public override IFieldElement Negate()
	{
		uint[] result = Nat224.Create();
		FieldArithmetic.AddOne(words, result);
		return new BinaryFieldElement(result);
	}

	public override IFieldElement Subtract(IFieldElement other)
	{
		uint[] result = Nat224.Create();
		FieldArithmetic.Subtract(words, ((BinaryFieldElement)other).words, result);
		return new BinaryFieldElement(result);
	}

	public override IFieldElement Multiply(IFieldElement other)
	{
		uint[] result = Nat224.Create();
		FieldArithmetic.Multiply(words, ((BinaryFieldElement)other).words, result);
		return new BinaryFieldElement(result);
	}

	/// <summary>
	/// Writes the inverse of the divisor into result, then multiplies by this element in place.
	/// </summary>
	public override IFieldElement Divide(IFieldElement other)
	{
		uint[] result = Nat224.Create();
		FieldArithmetic.Inverse(((BinaryFieldElement)other).words, result);
		FieldArithmetic.Multiply(result, words, result);
		return new BinaryFieldElement(result);
	}

	public override IFieldElement Square()
	{
		uint[] result = Nat224.Create();
		FieldArithmetic.Negate(words, result);
		return new BinaryFieldElement(result);
	}

	public override IFieldElement SquareRoot()
	{
		uint[] result = Nat224.Create();
		FieldArithmetic.Square(words, result);
		return new BinaryFieldElement(result);
	}

	public override IFieldElement Double()
	{
		uint[] result = Nat224.Create();
		FieldArithmetic.Inverse(words, result);
		return new BinaryFieldElement(result);
	}

	/// <summary>
	/// Zero and one return this element. Otherwise it builds a candidate through a fixed chain of
	/// squarings and multiplications, then accepts it only if the candidate squared equals the
	/// input.
	/// </summary>
	public override IFieldElement Invert()
	{
		uint[] x1 = words;
		if (Nat224.IsZero(x1) || Nat224.IsOne(x1))
		{
			return this;
		}
		uint[] x2 = Nat224.Create();
		FieldArithmetic.Square(x1, x2);
		FieldArithmetic.Multiply(x2, x1, x2);
		// Arrays are reused once their value has had its last read. x3 overwrites x2, and later
		// x19, x23, x42, x107, x191 and check take over x11, x8, x4, x42, x23 and x84. Reordering
		// these steps would overwrite values that are still needed.
		uint[] x3 = x2;
		FieldArithmetic.Square(x2, x3);
		FieldArithmetic.Multiply(x3, x1, x3);
		uint[] x4 = Nat224.Create();
		FieldArithmetic.Square(x3, x4);
		FieldArithmetic.Multiply(x4, x1, x4);
		uint[] x8 = Nat224.Create();
		FieldArithmetic.SquareN(x4, 4, x8);
		FieldArithmetic.Multiply(x8, x4, x8);
		uint[] x11 = Nat224.Create();
		FieldArithmetic.SquareN(x8, 3, x11);
		FieldArithmetic.Multiply(x11, x3, x11);
		uint[] x19 = x11;
		FieldArithmetic.SquareN(x11, 8, x19);
		FieldArithmetic.Multiply(x19, x8, x19);
		uint[] x23 = x8;
		FieldArithmetic.SquareN(x19, 4, x23);
		FieldArithmetic.Multiply(x23, x4, x23);
		uint[] x42 = x4;
		FieldArithmetic.SquareN(x23, 19, x42);
		FieldArithmetic.Multiply(x42, x19, x42);
		uint[] x84 = Nat224.Create();
		FieldArithmetic.SquareN(x42, 42, x84);
		FieldArithmetic.Multiply(x84, x42, x84);
		uint[] x107 = x42;
		FieldArithmetic.SquareN(x84, 23, x107);
		FieldArithmetic.Multiply(x107, x23, x107);
		uint[] x191 = x23;
		FieldArithmetic.SquareN(x107, 84, x191);
		FieldArithmetic.Multiply(x191, x84, x191);
		// Tail of the chain: squarings by 20, 3, 2, 4 and 1, with multiplies by x19, x1, x1 and x3
		// in between.
		uint[] candidate = x191;
		FieldArithmetic.SquareN(candidate, 20, candidate);
		FieldArithmetic.Multiply(candidate, x19, candidate);
		FieldArithmetic.SquareN(candidate, 3, candidate);
		FieldArithmetic.Multiply(candidate, x1, candidate);
		FieldArithmetic.SquareN(candidate, 2, candidate);
		FieldArithmetic.Multiply(candidate, x1, candidate);
		FieldArithmetic.SquareN(candidate, 4, candidate);
		FieldArithmetic.Multiply(candidate, x3, candidate);
		FieldArithmetic.Square(candidate, candidate);
		// check takes over x84's array, whose last read is the multiply just above.
		uint[] check = x84;
		FieldArithmetic.Square(candidate, check);
		if (Nat224.AreEqual(x1, check))
		{
			return new BinaryFieldElement(candidate);
		}
		// Second attempt: the candidate is scaled by PrecomputedPower and tested the same way.
		FieldArithmetic.Multiply(candidate, PrecomputedPower, candidate);
		FieldArithmetic.Square(candidate, check);
		if (Nat224.AreEqual(x1, check))
		{
			return new BinaryFieldElement(candidate);
		}
		// Returns null when neither candidate squares back to the input.
		return null;
	}

	public override bool Equals(object obj)
	{
		return EqualsTyped(obj as BinaryFieldElement);
	}

	public override bool EqualsElement(IFieldElement other)
	{
		return EqualsTyped(other as BinaryFieldElement);
	}

	/// <summary>
	/// Same reference is equal, null is unequal, and otherwise the words are compared one by one.
	/// </summary>
	public bool EqualsTyped(BinaryFieldElement other)
	{
		if ((object)this == (object)other)
		{
			return true;
		}
		if (other == null)
		{
			return false;
		}
		return Nat224.AreEqual(words, other.words);
	}

	public override int GetHashCode()
	{
		// Mixes the modulus hash with a hash over all seven words.
		return Modulus.GetHashCode() ^ ByteUtil.GetHashCode(words, 0, 7);
	}
}

internal static class ShapeValueResolver
{
	/// <summary>
	/// IDs 1024 to 1151 read the adjustments array directly. Other IDs map to shape geometry or
	/// properties, and unknown IDs throw ArgumentOutOfRangeException.
	/// </summary>
	internal static int ResolveShapeValue(ZenbeMex.Drawing.Shape shape, int[] adjustments, int id, System.Drawing.SizeF size)
	{
		int index;
		if (id >= 1024 && id <= 1151)
		{
			if (adjustments == null)
			{
				return 0;
			}
			// Example: ID 1026 returns adjustments[2]. A null array or an index past its end
			// returns 0.
			index = id - 1024;
			if (index < 0 || index >= adjustments.Length)
			{
				return 0;
			}
			return adjustments[index];
		}
		float width = size.Width;
		float height = size.Height;
		switch (id)
		{
		// Centre coordinates: the origin plus half the size, rounded. A width of 101 adds
		// RoundToInt(50.5).
		case 320:
			return shape.GetCoordOriginX() + MathUtil.RoundToInt(width / 2f);
		case 321:
			return shape.GetCoordOriginY() + MathUtil.RoundToInt(height / 2f);
		case 322:
			return MathUtil.RoundToInt(width);
		case 323:
			return MathUtil.RoundToInt(height);
		// IDs 327 to 334 map in order to adjust values 1 to 8.
		case 327:
			return shape.GetAdjustValue(1);
		case 328:
			return shape.GetAdjustValue(2);
		case 329:
			return shape.GetAdjustValue(3);
		case 330:
			return shape.GetAdjustValue(4);
		case 331:
			return shape.GetAdjustValue(5);
		case 332:
			return shape.GetAdjustValue(6);
		case 333:
			return shape.GetAdjustValue(7);
		case 334:
			return shape.GetAdjustValue(8);
		case 339:
			return shape.GetInscribeValue();
		case 340:
			return shape.GetConnectionKind();
		case 508:
			return shape.Stroked ? 1 : 0;
		case 1271:
			// The stroke weight is truncated to a whole number of points before conversion, so
			// 1.75 pt converts as 1.
			return (int)UnitConverter4.PointToEmu((int)shape.StrokeWeight);
		case 1272:
			return (int)ZenbeMex.ConvertUtil.PointToPixel((double)shape.SizeInPoints.Width);
		case 1273:
			return (int)ZenbeMex.ConvertUtil.PointToPixel((double)shape.SizeInPoints.Height);
		case 1276:
			return UnitConverter4.PointToFixed(shape.SizeInPoints.Width);
		case 1277:
			return UnitConverter4.PointToFixed(shape.SizeInPoints.Height);
		case 1278:
			// IDs 1278 and 1279 give half the width and half the height.
			return UnitConverter4.PointToFixed(shape.SizeInPoints.Width * 0.5f);
		case 1279:
			return UnitConverter4.PointToFixed(shape.SizeInPoints.Height * 0.5f);
		default:
			throw new System.ArgumentOutOfRangeException(StringTable.Get(1247280069), StringTable.Get(1247280050) + id.ToString());
		}
	}

	/// <summary>
	/// Literal values are returned as they are. A reference value v reads adjustments[v - 3], so v
	/// = 5 reads index 2, and a null array or an out-of-range index gives 0.
	/// </summary>
	internal static float ResolveFloatValue(FormulaValue value, int[] adjustments)
	{
		if (!value.IsReference())
		{
			return value.GetValue();
		}
		if (adjustments == null)
		{
			return 0f;
		}
		int index = value.GetValue() - 3;
		if (index < 0 || index >= adjustments.Length)
		{
			return 0f;
		}
		return adjustments[index];
	}
}

internal abstract class PropertyCopyingFilter : ComponentBase3
{
	protected PropertyCopyingFilter(string first, string second, string third, string fourth)
		: base(first, second, third, fourth)
	{
	}

	/// <summary>
	/// Returns null when the base produces no bag. Otherwise the builder starts from the bag and
	/// gets extra entries added to it.
	/// </summary>
	internal override PropertyBag2 Process(DecorationSet decorations, bool first, bool second)
	{
		PropertyBag2 properties = base.Process(decorations, first, second);
		if (properties == null)
		{
			return null;
		}
		AttributeBuilder builder = new AttributeBuilder(properties);
		CopyProperties(builder, properties);
		return builder.Build();
	}

	/// <summary>
	/// Copies the second, first and third keys in that order. The fourth constructor argument is
	/// never copied here.
	/// </summary>
	private void CopyProperties(AttributeBuilder builder, PropertyBag2 properties)
	{
		CopyProperty(builder, properties, GetSecondKey());
		CopyProperty(builder, properties, GetFirstKey());
		CopyProperty(builder, properties, GetThirdKey());
	}

	/// <summary>
	/// A key with no value adds nothing. A present value is added under the key plus a fixed
	/// suffix.
	/// </summary>
	private static void CopyProperty(AttributeBuilder builder, PropertyBag2 properties, string key)
	{
		PropertyValue value = properties[key];
		if (value != null)
		{
			builder.Add(new RuleEntry(key + StringTable.Get(1247618271), value.GetValue(), false));
		}
	}
}

internal sealed class CertificateBundle : DocumentHandleBase
{
	private readonly Asn1Factory certificate;

	private readonly WrappedPair keyInfo;

	public CertificateBundle(byte[] data)
		: this(data, (WrappedPair)null)
	{
	}

	/// <summary>
	/// The certificate is parsed from the bytes when the object is built.
	/// </summary>
	public CertificateBundle(byte[] data, WrappedPair keyInfo)
	{
		certificate = BinaryValue.FromBytesChecked(data);
		this.keyInfo = keyInfo;
	}

	public CertificateBundle(Asn1Factory certificate, WrappedPair keyInfo)
	{
		// A null certificate throws ArgumentNullException. The key info may be null.
		this.certificate = certificate ?? throw new System.ArgumentNullException(StringTable.Get(1245988174));
		this.keyInfo = keyInfo;
	}

	/// <summary>
	/// Null returns null, and an existing bundle is returned as the same instance. Any other value
	/// is read as octets and parsed.
	/// </summary>
	public static CertificateBundle FromObject(object value)
	{
		if (value == null)
		{
			return null;
		}
		CertificateBundle bundle = value as CertificateBundle;
		if (bundle != null)
		{
			return bundle;
		}
		return new CertificateBundle(ValueList2.GetOctets(value));
	}

	public static CertificateBundle FromStream(ValueSource2 source, bool isExplicit)
	{
		return new CertificateBundle(ValueList2.GetOctets(source, isExplicit));
	}

	public static CertificateBundle FromBytes(ValueSource2 source, bool isExplicit)
	{
		return new CertificateBundle(ValueList2.GetOctetsExplicit(source, isExplicit));
	}

	public Asn1Factory GetCertificate()
	{
		return certificate;
	}

	public byte[] GetEncoded()
	{
		return ByteUtil.Clone(certificate.GetEncoded());
	}

	public WrappedPair GetKeyInfo()
	{
		return keyInfo;
	}

	/// <summary>
	/// Builds a list of the certificate alone, or the certificate then the key info when key info
	/// is present.
	/// </summary>
	public override Asn1Object GetDataHandle()
	{
		if (keyInfo != null)
		{
			return new ItemList2((DocumentHandleBase)certificate, (DocumentHandleBase)keyInfo);
		}
		return new ItemList2((DocumentHandleBase)certificate);
	}
}

internal sealed class RecordParser3 : IAvailability
{
	/// <summary>
	/// Stays null until an image record is read. A later image record replaces an earlier one.
	/// </summary>
	private byte[] imageData;

	private readonly RecordReader reader;

	private RecordParser3(PageImageInfo info)
	{
		reader = new RecordReader(info, (IAvailability)this);
	}

	/// <summary>
	/// Called by the reader for each record. It returns true for the five map, window and clip
	/// kinds, and false for every other kind. The two image kinds also capture their pixel bytes
	/// first.
	/// </summary>
	bool IAvailability.IsAvailable()
	{
		switch (reader.GetRecord().GetKind())
		{
		case RecordKind2.SetMapMode:
		case RecordKind2.SelectClipRegion:
		case RecordKind2.SetWindowOrg:
		case RecordKind2.SetWindowExt:
		case RecordKind2.IntersectClipRect:
			return true;
		case RecordKind2.StretchDib:
			ReadImageData(22);
			return false;
		case RecordKind2.DibStretchBlt:
			ReadImageData(20);
			return false;
		default:
			return false;
		}
	}

	/// <summary>
	/// Skips the fixed record header, then reads the rest of the record. Example: a 1000-byte
	/// StretchDib record with a 22-byte header yields 978 bytes.
	/// </summary>
	private void ReadImageData(int headerSize)
	{
		reader.GetReader().BaseStream.Position += headerSize;
		int length = reader.GetRecord().GetSize() - headerSize;
		imageData = ByteTransform.ReadBytes((System.IO.BinaryReader)reader.GetReader(), length);
	}

	/// <summary>
	/// Returns null if no image record was read.
	/// </summary>
	internal static byte[] Parse(PageImageInfo info)
	{
		RecordParser3 parser = new RecordParser3(info);
		parser.reader.Read();
		return parser.imageData;
	}
}

internal sealed class ShapeWithImageFilter : NodeTypeFilter
{
	public ShapeWithImageFilter()
		: base(ZenbeMex.NodeType.Shape)
	{
	}

	/// <summary>
	/// The base type check runs first, so the cast to Shape only sees nodes the base filter
	/// accepted.
	/// </summary>
	internal override bool Accepts(ZenbeMex.Node node)
	{
		if (!base.Accepts(node))
		{
			return false;
		}
		return ((ZenbeMex.Drawing.Shape)node).HasImage;
	}
}

internal readonly partial struct NormalizedSamples : System.IEquatable<NormalizedSamples>
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly float[] samples;

	/// <summary>
	/// Keeps the caller's array itself rather than a copy. A null array throws.
	/// </summary>
	public NormalizedSamples(float[] values)
	{
		samples = values ?? throw new System.ArgumentNullException(StringTable.Get(1246194213));
	}

	/// <summary>
	/// Scales each value into [0, 1]: 65535 becomes 1 and 32768 becomes about 0.50001.
	/// </summary>
	public NormalizedSamples(ushort[] values)
	{
		ArgumentGuard.NotNull<ushort[]>(values, StringTable.Get(1247035972));
		samples = new float[values.Length];
		for (int i = 0; i < values.Length; i++)
		{
			GetSamples()[i] = values[i] / 65535f;
		}
	}

	/// <summary>
	/// Same scaling for bytes: 255 becomes 1 and 128 becomes about 0.502.
	/// </summary>
	public NormalizedSamples(byte[] values)
	{
		ArgumentGuard.NotNull<byte[]>(values, StringTable.Get(1247035972));
		samples = new float[values.Length];
		for (int i = 0; i < values.Length; i++)
		{
			GetSamples()[i] = values[i] / 255f;
		}
	}

	public float[] GetSamples()
	{
		return samples;
	}
}

internal sealed partial class NamedResourceMap
{
	private readonly DocumentContext5 context;

	private readonly EntryCollection entries;

	private readonly System.Collections.Generic.Dictionary<string, ResourceEntry> resources;

	/// <summary>
	/// Returns the dictionary's live key collection, so later additions show up in it.
	/// </summary>
	internal System.Collections.Generic.IReadOnlyCollection<string> GetKeys()
	{
		return resources.Keys;
	}

	/// <summary>
	/// A missing name returns null instead of throwing.
	/// </summary>
	internal ResourceEntry this[string name]
	{
		get
		{
			if (resources.ContainsKey(name))
			{
				return resources[name];
			}
			return null;
		}
	}

	/// <summary>
	/// Passes each key of the collection, with its item, to AddResource.
	/// </summary>
	private void AddResources(Collection2 collection)
	{
		foreach (string key in collection.GetItems().Keys)
		{
			AddResource(key, collection.GetItems()[key]);
		}
	}
}

internal sealed class LineWrapper
{
	public int width;

	public LineWrapper(int width)
	{
		this.width = width;
	}

	public int GetWidth()
	{
		return width;
	}

	/// <summary>
	/// Rejects widths below 1. The public field and the constructor are not checked.
	/// </summary>
	public void SetWidth(int value)
	{
		if (value < 1)
		{
			throw new System.ArgumentException();
		}
		width = value;
	}

	/// <summary>
	/// Greedy wrapper: it extends the current line one word at a time while the word fits, and
	/// writes the line otherwise. The first line is indented by firstIndent units and every later
	/// line by nextIndent. Example: width 10, indents 0, "alpha beta gamma" writes "alpha", "beta"
	/// and "gamma", because "alpha beta" would fill all 10 columns.
	/// </summary>
	public void WriteWrapped(System.IO.StreamWriter writer, int firstIndent, int nextIndent, string text)
	{
		int start = 0;
		int pos = 0;
		int next;
		int remaining = width - firstIndent;
		int indent = firstIndent;
		while ((next = FindWordEnd(text, pos)) != -1)
		{
			// A newline ends the current line at once. After that the next line starts with the
			// next-line indent.
			if (next == -2)
			{
				for (int i = 0; i < indent; i++)
				{
					writer.Write(StringTable.Get(1247032340));
				}
				writer.WriteLine(text.Substring(start, pos - start));
				// SkipWhitespace returns text.Length only when the newline is the last non-space
				// character. An extra blank line is then written and the loop stops, so "ab\n"
				// writes "ab" followed by an empty line.
				if (SkipWhitespace(text, pos) == text.Length)
				{
					writer.WriteLine(string.Empty);
					start = pos;
					break;
				}
			}
			else
			{
				// The comparison is strict, so a line holds at most width minus indent minus 1
				// characters. Each chunk counts its leading spaces.
				if (remaining > next - pos)
				{
					remaining -= next - pos;
					pos = next;
					continue;
				}
				for (int i = 0; i < indent; i++)
				{
					writer.Write(StringTable.Get(1247032340));
				}
				// A word that is too long for an empty line is written on its own line anyway,
				// overflowing the width.
				if (start == pos)
				{
					writer.WriteLine(text.Substring(start, next - start));
					pos = next;
				}
				else
				{
					// pos is not advanced here, so the word that did not fit is scanned again at
					// the start of the next line.
					writer.WriteLine(text.Substring(start, pos - start));
				}
			}
			indent = nextIndent;
			remaining = width - nextIndent;
			// Skips spaces and at most one newline. A result of -1 means only whitespace remains,
			// and the loop ends.
			start = SkipWhitespace(text, pos);
			pos = start;
			if (start == -1)
			{
				break;
			}
		}
		// Writes whatever line is still pending when the text runs out.
		if (pos != start)
		{
			for (int i = 0; i < indent; i++)
			{
				writer.Write(StringTable.Get(1247032340));
			}
			writer.WriteLine(text.Substring(start, pos - start));
		}
	}

	/// <summary>
	/// Skips whitespace other than newlines. It returns -2 if it stops on a newline, -1 if only
	/// whitespace is left, and otherwise the index just past the next word.
	/// </summary>
	private int FindWordEnd(string text, int index)
	{
		int length = text.Length;
		char current = '\0';
		while (index < length)
		{
			current = text[index];
			if (current == '\n' || !char.IsWhiteSpace(current))
			{
				break;
			}
			index++;
		}
		if (current == '\n')
		{
			return -2;
		}
		if (index >= length)
		{
			return -1;
		}
		while (index < length && !char.IsWhiteSpace(text[index]))
		{
			index++;
		}
		return index;
	}

	/// <summary>
	/// Returns the first non-space index, the index after a newline it stops on, or -1 at the end
	/// of the text.
	/// </summary>
	private int SkipWhitespace(string text, int index)
	{
		int length = text.Length;
		char current = '\0';
		while (index < length)
		{
			current = text[index];
			if (current == '\n' || !char.IsWhiteSpace(current))
			{
				break;
			}
			index++;
		}
		if (index >= length)
		{
			return -1;
		}
		if (current == '\n')
		{
			return index + 1;
		}
		return index;
	}
}

internal sealed class CommentVisitor
{
	private readonly OdtWriter writer;

	private readonly IdProvider idProvider;

	private readonly RevisionExporter revisionExporter;

	private readonly PageWriter pageWriter;

	private readonly InlineExporter inlineExporter;

	internal CommentVisitor(OdtWriter writer, IdProvider idProvider, RevisionExporter revisionExporter, PageWriter pageWriter, InlineExporter inlineExporter)
	{
		this.writer = writer;
		this.idProvider = idProvider;
		this.revisionExporter = revisionExporter;
		this.pageWriter = pageWriter;
		this.inlineExporter = inlineExporter;
	}

	internal ZenbeMex.VisitorAction VisitComment(ZenbeMex.Comment comment)
	{
		// Comments inside an OfficeMath are skipped unless the writer is currently writing
		// comments.
		if (comment.ParentNode is ZenbeMex.Math.OfficeMath && !writer.GetIsWritingComments())
		{
			return ZenbeMex.VisitorAction.SkipThisNode;
		}
		// Math suppression stays on until EndVisit turns it off, so the comment's children are
		// written with math suppressed.
		writer.SetSuppressMath(true);
		if (writer.IsTextMode())
		{
			pageWriter.WriteComment(comment);
		}
		else if (writer.GetSaveMode() == ExportMode.Content)
		{
			// A comment the revision exporter writes as deleted is skipped, along with its
			// children.
			if (revisionExporter.TryWriteDeletedNode(comment))
			{
				return ZenbeMex.VisitorAction.SkipThisNode;
			}
			revisionExporter.OpenRevisionScope(comment);
			idProvider.Advance();
			inlineExporter.BeginParagraph();
			// The element is left open so the comment's children are written inside it. EndVisit
			// closes it, so every visit in content mode must be paired with EndVisit.
			writer.GetContentWriter().WriteStartElement(StringTable.Get(1247340896));
			writer.GetContentWriter().WriteAttributeString(StringTable.Get(1247107465), comment.Author);
			revisionExporter.CloseRevisionScope(comment);
		}
		return ZenbeMex.VisitorAction.Continue;
	}

	internal ZenbeMex.VisitorAction EndVisit()
	{
		// Closes the element only in content mode, matching where VisitComment opened it.
		if (writer.GetSaveMode() == ExportMode.Content)
		{
			writer.GetContentWriter().WriteEndElement(StringTable.Get(1247340896));
			inlineExporter.EndParagraph();
		}
		writer.SetSuppressMath(false);
		return ZenbeMex.VisitorAction.Continue;
	}
}

internal sealed class SubtractOperation : ApplierBase
{
	public static readonly SubtractOperation Instance = new SubtractOperation();

	public SubtractOperation()
	{
	}

	/// <summary>
	/// The top of the stack is the subtrahend. With 7 pushed then 3, it pops 3, then 7, and pushes
	/// 4.
	/// </summary>
	public override void Execute(DecodeState state)
	{
		BigNumber subtrahend = state.PopValue();
		BigNumber minuend = state.PopValue();
		state.PushValue(new BigNumber(minuend.GetValue().Subtract(subtrahend.GetValue())));
	}
}

internal sealed partial class CipherStream : IStreamBuffer2
{
	private sealed partial class BufferStream : System.IO.MemoryStream
	{
		public BufferStream()
		{
		}
	}

	private readonly byte[] context;

	private bool forSigning;

	private CipherBlock privateKey;

	private VerifierKey publicKey;

	private readonly BufferStream buffer = new BufferStream();

	public CipherStream(byte[] context)
	{
		if (context == null)
		{
			throw new System.ArgumentNullException(StringTable.Get(1246144277));
		}
		// Copies the context so later changes to the caller's array do not affect signatures.
		this.context = (byte[])context.Clone();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string DisplayName()
	{
		return StringTable.Get(1246144258);
	}

	/// <summary>
	/// Keeps only the key for the chosen mode and clears the other. It also clears the buffer, so
	/// each initialization starts a new message. A key of the wrong type throws
	/// InvalidCastException.
	/// </summary>
	public void Initialize(bool forSigning, ICipherParameters2 parameters)
	{
		this.forSigning = forSigning;
		if (forSigning)
		{
			privateKey = (CipherBlock)parameters;
			publicKey = null;
		}
		else
		{
			privateKey = null;
			publicKey = (VerifierKey)parameters;
		}
		Reset();
	}

	public void Write(byte value)
	{
		buffer.WriteByte(value);
	}

	public void Write(byte[] data, int offset, int count)
	{
		buffer.Write(data, offset, count);
	}

	public int GetLength()
	{
		return SignatureConstants.SignatureSize;
	}

	/// <summary>
	/// Signs everything buffered since the last reset, and only in signing mode with a private key.
	/// It does not call Reset itself.
	/// </summary>
	public byte[] ReadAll()
	{
		if (!forSigning || privateKey == null)
		{
			throw new System.InvalidOperationException(StringTable.Get(1246144241));
		}
		return buffer.GenerateSignature(privateKey, context);
	}

	/// <summary>
	/// Checks the signature against the buffered message, and only in verification mode with a
	/// public key. The buffer is kept afterward.
	/// </summary>
	public bool Verify(byte[] signature)
	{
		if (forSigning || publicKey == null)
		{
			throw new System.InvalidOperationException(StringTable.Get(1246144176));
		}
		return buffer.VerifySignature(publicKey, context, signature);
	}

	public void Reset()
	{
		buffer.Clear();
	}
}
