/*
 * Groups independent helpers: bit-permutation primitives on 32- and 64-bit words, a character
 * classifier for letters, digits, punctuation and private-use marker ranges, a four-sided
 * shorthand printer, escaping, normalizing and comparing of distinguished-name attribute values, a
 * sparse array writer, Arabic code-point group tests, dispatcher singletons, a stack of parser
 * scope frames, an operation combining keys on a curve, task options with a snapshot copy, and a
 * conditional field evaluator. Most types stand alone. In LdapNameHelper, NormalizeName feeds
 * EscapeName into NormalizeValue, which ends in CollapseSpaces, and NamesEqual compares attribute
 * values through NormalizeValue. ClassifyChar defers to IsMarkerChar, which is the union of the
 * range tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

internal static class BitPermutation
{
	/// <summary>
	/// Swaps bit i with bit i+shift for every bit i set in mask, provided mask and
	/// mask&lt;&lt;shift do not overlap. Example: value 0b10, mask 0b01, shift 1 gives mixed 1 and
	/// result 0b01, so bit 1 moves to bit 0.
	/// </summary>
	internal static uint MaskedShiftMix(uint value, uint mask, int shift)
	{
		uint mixed = (value ^ (value >> shift)) & mask;
		return mixed ^ (mixed << shift) ^ value;
	}
	internal static ulong MaskedShiftMix(ulong value, ulong mask, int shift)
	{
		ulong mixed = (value ^ (value >> shift)) & mask;
		return mixed ^ (mixed << shift) ^ value;
	}
	/// <summary>
	/// Exchanges bit i of low with bit i+shift of high for each bit i in mask; delta holds only the
	/// positions where the two bits differ, so XOR with it swaps them in place.
	/// </summary>
	internal static void DeltaSwap(ref uint low, ref uint high, uint mask, int shift)
	{
		uint delta = ((high >> shift) ^ low) & mask;
		high = high ^ (delta << shift);
		low = low ^ delta;
	}
	internal static void DeltaSwap(ref ulong low, ref ulong high, ulong mask, int shift)
	{
		ulong delta = ((high >> shift) ^ low) & mask;
		high = high ^ (delta << shift);
		low = low ^ delta;
	}
	/// <summary>
	/// Moves the bits under mask up by shift and the bits under mask&lt;&lt;shift down by shift;
	/// all other bits are dropped. Example: 0xAB with mask 0x0F and shift 4 gives 0xBA.
	/// </summary>
	internal static uint MaskedRotate(uint value, uint mask, int shift)
	{
		return ((value & mask) << shift) | ((value >> shift) & mask);
	}
	internal static ulong MaskedRotate(ulong value, ulong mask, int shift)
	{
		return ((value & mask) << shift) | ((value >> shift) & mask);
	}
}
internal static class CharClassifier2
{
	/// <summary>
	/// Each field is a one-character string of the code point in its name; IsMarkerString compares
	/// text against the E10D and E10E strings.
	/// </summary>
	internal static readonly string MarkerE003 = '\ue003'.ToString();
	internal static readonly string MarkerE004 = '\ue004'.ToString();
	internal static readonly string MarkerE008 = '\ue008'.ToString();
	internal static readonly string MarkerE00F = '\ue00f'.ToString();
	internal static readonly string MarkerE010 = '\ue010'.ToString();
	internal static readonly string MarkerE013 = '\ue013'.ToString();
	internal static readonly string MarkerE014 = '\ue014'.ToString();
	internal static readonly string MarkerE016 = '\ue016'.ToString();
	internal static readonly string MarkerE017 = '\ue017'.ToString();
	internal static readonly string MarkerE018 = '\ue018'.ToString();
	internal static readonly string MarkerE019 = '\ue019'.ToString();
	internal static readonly string MarkerE020 = '\ue020'.ToString();
	internal static readonly string MarkerE021 = '\ue021'.ToString();
	internal static readonly string MarkerE022 = '\ue022'.ToString();
	internal static readonly string MarkerE023 = '\ue023'.ToString();
	internal static readonly string MarkerE024 = '\ue024'.ToString();
	internal static readonly string MarkerE025 = '\ue025'.ToString();
	internal static readonly string MarkerE10D = '\ue10d'.ToString();
	internal static readonly string MarkerE10E = '\ue10e'.ToString();
	internal static readonly string MarkerEC00 = '\uec00'.ToString();
	internal static CharKind ClassifyChar(char c)
	{
		if (c == '\u00a0') {
			return CharKind.Punctuation;
		}
		if (char.IsWhiteSpace(c)) {
			return CharKind.Space;
		}
		if (char.IsLetter(c)) {
			// Letters are split further by CharClassifier.IsCjk into CjkLetter or Letter.
			if (!CharClassifier.IsCjk(c)) {
				return CharKind.Letter;
			}
			return CharKind.CjkLetter;
		}
		if (char.IsDigit(c)) {
			return CharKind.Digit;
		}
		if (c == '\ue019') {
			return CharKind.SpecialMarker;
		}
		if (IsMarkerChar(c)) {
			return CharKind.Marker;
		}
		// Underscore counts as Space; the listed ASCII, typographic and full-width characters are
		// Punctuation; anything left is Other.
		switch (c) {
			case '_':
				return CharKind.Space;
			case '\x0021':
			case '\x0022':
			case '\x0025':
			case '\x0028':
			case '\x0029':
			case '\x002c':
			case '\x002d':
			case '\x002e':
			case '\x002f':
			case '\x003a':
			case '\x003b':
			case '\x003c':
			case '\x003e':
			case '\x003f':
			case '\x005b':
			case '\x005d':
			case '\x00ae':
			case '\x201c':
			case '\x201d':
			case '\x2264':
			case '\x3002':
			case '\xff08':
			case '\xff09':
			case '\xff0c':
			case '\xff1a':
			case '\xff1b':
				return CharKind.Punctuation;
			default:
				return CharKind.Other;
		}
	}
	/// <summary>
	/// The four range tests together cover U+E200 through U+F1FF without a gap; the switch adds
	/// single code points below that block, a few control characters and '\r'.
	/// </summary>
	internal static bool IsMarkerChar(char c)
	{
		if (IsPrivateRangeEC00(c)) {
			return true;
		}
		if (IsPrivateRangeE200(c)) {
			return true;
		}
		if (IsPrivateRangeE400OrE800(c)) {
			return true;
		}
		if (IsPrivateRangeE600OrEA00(c)) {
			return true;
		}
		switch (c) {
			case '\x0002':
			case '\x0003':
			case '\x0004':
			case '\x0005':
			case '\x0014':
			case '\ue003':
			case '\ue004':
			case '\ue008':
			case '\ue00f':
			case '\ue010':
			case '\ue013':
			case '\ue014':
			case '\ue016':
			case '\ue017':
			case '\ue018':
			case '\ue019':
			case '\ue020':
			case '\ue025':
			case '\ue10d':
			case '\ue10e':
			case '\r':
				return true;
			case '\ue021':
			case '\ue022':
			case '\ue023':
			case '\ue024':
				return true;
			default:
				return false;
		}
	}
	internal static bool IsPrivateRangeEC00(char c)
	{
		return '\uec00' <= c && c < '\uf200';
	}
	internal static bool IsSingleEC00Char(string text)
	{
		return text.Length == 1 && IsPrivateRangeEC00(text[0]);
	}
	internal static bool IsPairMarkerChar(char c)
	{
		return c == '\ue10d' || c == '\ue10e';
	}
	internal static bool IsMarkerString(string text)
	{
		return text == MarkerE10D || text == MarkerE10E;
	}
	/// <summary>
	/// Returns baseChar shifted by offset as a one-character string; an offset at or past count
	/// falls back to baseChar itself. Example: base U+E200, offset 3, count 2 gives U+E200.
	/// Negative offsets are not clamped.
	/// </summary>
	internal static string OffsetChar(char baseChar, int offset, int count)
	{
		if (offset >= count)
			offset = 0;
		return new string((char)(baseChar + offset), 1);
	}
	internal static bool IsPrivateRangeE200(char c)
	{
		return '\ue200' <= c && c < '\ue400';
	}
	internal static bool IsPrivateRangeE400(char c)
	{
		return '\ue400' <= c && c < '\ue600';
	}
	internal static bool IsPrivateRangeE800(char c)
	{
		return '\ue800' <= c && c < '\uea00';
	}
	internal static bool IsPrivateRangeE400OrE800(char c)
	{
		return IsPrivateRangeE400(c) || IsPrivateRangeE800(c);
	}
	internal static bool IsPrivateRangeE600(char c)
	{
		return '\ue600' <= c && c < '\ue800';
	}
	internal static bool IsPrivateRangeEA00(char c)
	{
		return '\uea00' <= c && c < '\uec00';
	}
	internal static bool IsPrivateRangeE600OrEA00(char c)
	{
		return IsPrivateRangeE600(c) || IsPrivateRangeEA00(c);
	}
}

internal sealed class BoxShorthand : EvalResult
{
	private readonly ValueKind3 top;
	private readonly ValueKind3 right;
	private readonly ValueKind3 bottom;
	private readonly ValueKind3 left;
	/// <summary>
	/// Each side is converted with abbo() once for the base argument list and again for the fields
	/// that AppendShorthand reads.
	/// </summary>
	internal BoxShorthand(EvalResult topValue, EvalResult rightValue, EvalResult bottomValue, EvalResult leftValue) : base(new ArgumentList3(new ValueKind3[] {
		topValue.abbo(),
		rightValue.abbo(),
		bottomValue.abbo(),
		leftValue.abbo()
	}))
	{
		top = topValue.abbo();
		right = rightValue.abbo();
		bottom = bottomValue.abbo();
		left = leftValue.abbo();
	}
	/// <summary>
	/// Wraps four plain numbers in CssNumber values that all share the one unit.
	/// </summary>
	internal BoxShorthand(double topValue, double rightValue, double bottomValue, double leftValue, LengthUnit unit) : this(new EvalResult(new CssNumber(topValue, unit)), new EvalResult(new CssNumber(rightValue, unit)), new EvalResult(new CssNumber(bottomValue, unit)), new EvalResult(new CssNumber(leftValue, unit)))
	{
	}
	/// <summary>
	/// Picks the shortest side list, using cjki as the match test. All four matching gives one
	/// value, top/bottom and right/left matching gives two, and right/left matching alone gives
	/// three. The all-equal check must come first because it also satisfies the two-value test.
	/// Example: 1 2 3 2 prints as "1 2 3".
	/// </summary>
	protected override void AppendShorthand(StringBuilder builder)
	{
		List<ValueKind3> values = new List<ValueKind3>();
		if (top.cjki(right) && top.cjki(bottom) && top.cjki(left)) {
			values.Add(top);
		}
		else if (top.cjki(bottom) && right.cjki(left)) {
			values.Add(top);
			values.Add(right);
		}
		else if (right.cjki(left)) {
			values.Add(top);
			values.Add(right);
			values.Add(bottom);
		}
		else {
			values.Add(top);
			values.Add(right);
			values.Add(bottom);
			values.Add(left);
		}
		bool first = true;
		foreach (ValueKind3 value in values) {
			if (!first) {
				builder.Append(' ');
			}
			value.aupl(builder);
			first = false;
		}
	}
}

internal abstract class LdapNameHelper
{
	/// <summary>
	/// Protects from initialization.
	/// </summary>
	protected LdapNameHelper()
	{
	}

	/// <summary>
	/// Unescapes an attribute value: removes backslashes from a string, unquotes it.
	/// </summary>
	internal static string UnescapeValue(string value)
	{
		// Empty input is returned unchanged; input with no backslash and no quote only has
		// surrounding white space trimmed.
		if (value.Length < 1) {
			return value;
		}
		if (value.IndexOf('\\') < 0 && value.IndexOf('"') < 0)
			return value.Trim();
		StringBuilder builder;
		char c;
		bool escaped = false;
		char hexHigh;
		int index;
		bool quoted = false;
		builder = new StringBuilder(value.Length);
		int start = 0;
		// A leading backslash-hash skips both characters and starts the output with a fixed table
		// string.
		if (value.Length > 1 && value[0] == '\\' && value[1] == '#') {
			start = 2;
			builder.Append(StringTable2.Lookup(-2076806803));
		}
		// nonSpaceSeen drops leading unescaped spaces, and lastEscapePos records where the next
		// escaped character will land, so the trailing trim can keep an escaped space.
		bool nonSpaceSeen = false;
		int lastEscapePos = 0;
		hexHigh = System.Convert.ToChar(0);
		for (index = start; index != value.Length; index++) {
			c = value[index];
			if (c != ' ')
				nonSpaceSeen = true;
			// An unescaped quote toggles quoted mode and is not copied; an escaped quote is copied
			// literally.
			if (c == '"') {
				if (!escaped)
					quoted = !quoted;
				else {
					builder.Append(c);
					escaped = false;
				}
			}
			else if (c == '\\' && !(escaped | quoted)) {
				escaped = true;
				lastEscapePos = builder.Length;
			}
			else if (c != ' ' || escaped || nonSpaceSeen) {
				// Two hex digits after a backslash form one character: the first is held in
				// hexHigh and escaped stays set for the second. Example: \41 gives 4*16+1 = 65,
				// 'A'. A character zero in hexHigh means no digit is pending.
				if (escaped && IsHexDigit(c)) {
					if (hexHigh != 0) {
						builder.Append(System.Convert.ToChar(HexValue(hexHigh) * 16 + HexValue(c)));
						escaped = false;
						hexHigh = System.Convert.ToChar(0);
					}
					else
						hexHigh = c;
				}
				else {
					builder.Append(c);
					escaped = false;
				}
			}
		}

		// Trailing spaces are removed until the last character sits at lastEscapePos. Example: a
		// backslash-space after "a" gives "a " with lastEscapePos 1, so the space stays.
		if (builder.Length > 0) {
			while (builder[builder.Length - 1] == ' ' && lastEscapePos != builder.Length - 1)
				builder.Length = builder.Length - 1;
		}

		return builder.ToString();
	}

	private static bool IsHexDigit(char c)
	{
		if ('0' > c || c > '9') {
			if ('a' > c || c > 'f') {
				return ('A' <= c && !(c > 'F'));
			}
		}
		return true;
	}

	/// <summary>
	/// Assumes IsHexDigit has already passed; any other character falls through to the uppercase
	/// formula.
	/// </summary>
	private static int HexValue(char c)
	{
		if ('0' <= c && c <= '9')
			return c - '0';

		if ('a' <= c && c <= 'f')
			return c - 'a' + 10;

		return c - 'A' + 10;
	}

	/// <summary>
	/// Named nodes other than RawValue use their ahfm() text, with a backslash added before a
	/// leading '#' so it is not read as the '#' form. Other nodes become '#' plus etrx of their
	/// zip().bjqy() output, and an IOException there becomes ArgumentException.
	/// </summary>
	public static string EscapeName(NodeBase2 node)
	{
		StringBuilder builder = new StringBuilder();

		INamed named = node as INamed;
		if (named != null && !(node is RawValue)) {
			string name = named.ahfm();
			if (name.Length > 0 && name[0] == '#')
				builder.Append('\\');

			builder.Append(name);
		}
		else {
			try {
				builder.Append('#');
				builder.Append(NumberParser2.etrx(node.zip().bjqy(StringTable2.Lookup(-2077904491))));
			} catch (IOException x) {
				throw new System.ArgumentException(StringTable2.Lookup(-2077951906), x);
			}
		}

		// The scan starts after a leading backslash-hash so that added backslash is not escaped
		// again. Each insertion moves i by 2 and currentPos by 1, which counts the inserted table
		// string as one character.
		int currentPos = builder.Length;

		int i = 0;
		if (builder.Length >= 2 && builder[0] == '\\' && builder[1] == '#') {
			i += 2;
		}

		while (i < currentPos) {
			char c = builder[i];
			switch (c) {
				case ',':
				case ';':
				case '<':
				case '=':
				case '>':
				case '\\':
				case '+':
				case '"':
					builder.Insert(i, StringTable2.Lookup(-2076896382));
					i += 2;
					currentPos += 1;
					break;
				default:
					i++;
					break;
			}
		}

		// escape spaces at the beginning and at the end of the string.
		int j = 0;
		if (builder.Length > 0) {
			while (builder.Length > j && builder[j] == ' ') {
				builder.Insert(j, StringTable2.Lookup(-2076896382));
				j += 2;
			}
		}
		// Walking back from the end, inserting at r pushes the space to r+1, so r-- next looks at
		// the preceding original character.
		for (int r = builder.Length - 1; r >= 0 && builder[r] == ' '; r--) {
			builder.Insert(r, StringTable2.Lookup(-2076896382));
		}

		return builder.ToString();
	}

	public static string NormalizeValue(string value)
	{
		// Lowercases with the invariant culture first, so '#' detection and the comparison in
		// AttributesEqual ignore case.
		string text = value.ToLowerInvariant();
		if (text.Length > 0 && text[0] == '#') {
			// hex-encoded value - decode it
			INamed named = DecodeObject(text) as INamed;
			if (named != null)
				text = named.ahfm().ToLowerInvariant();
		}

		// remove escaped whitespaces at the beginning and at the end of the string
		if (text.Length > 1) {
			// Strips leading and trailing backslash-space pairs. endPos - 1 > 0 keeps index 0 from
			// being read as a trailing escape. Example: backslash-space, "ab", backslash-space
			// gives startPos 2 and endPos 3, leaving "ab".
			int startPos = 0;
			while (startPos + 1 < text.Length && text[startPos] == '\\' && text[startPos + 1] == ' ')
				startPos += 2;

			int endPos = text.Length - 1;
			while (endPos - 1 > 0 && text[endPos - 1] == '\\' && text[endPos] == ' ')
				endPos -= 2;

			if (startPos > 0 || endPos < text.Length - 1)
				text = text.Substring(startPos, endPos + 1 - startPos);
		}

		string result = CollapseSpaces(text);
		return result;
	}

	public static string NormalizeName(NodeBase2 node)
	{
		return NormalizeValue(EscapeName(node));
	}

	private static AsnObject DecodeObject(string value)
	{
		try {
			// Parses from index 1 for Length - 1 characters, skipping the '#'; an IOException
			// becomes InvalidOperationException whose message appends the exception text.
			return AsnObject.aszc(NumberParser2.etrx(value, 1, value.Length - 1));
		} catch (IOException ex) {
			throw new System.InvalidOperationException(StringTable2.Lookup(-2077951888) + ex);
		}
	}

	public static string CollapseSpaces(string value)
	{
		// Returns early when the table string is absent. Otherwise a space is kept only if the
		// previously kept character is not a space, so "a   b" becomes "a b".
		if (value.IndexOf(StringTable2.Lookup(-2076937265)) < 0)
			return value;
		StringBuilder builder = new StringBuilder();
		char previous = value[0];
		builder.Append(previous);
		for (int i = 1; i < value.Length; i++) {
			char c = value[i];
			if (' ' != previous || ' ' != c) {
				builder.Append(c);
				previous = c;
			}
		}
		return builder.ToString();
	}

	public static bool NamesEqual(DistinguishedName first, DistinguishedName second)
	{
		// Checks cxbl() first, then the item count, then items pair by pair in order, so the same
		// attributes in a different order do not match.
		if (first.cxbl() != second.cxbl()) {
			return false;
		}
		AttributeTypeAndValue[] firstItems = first.cxbn();
		AttributeTypeAndValue[] secondItems = second.cxbn();
		if (firstItems.Length != secondItems.Length) {
			return false;
		}
		for (int i = 0; i != firstItems.Length; i++) {
			if (!AttributesEqual(firstItems[i], secondItems[i])) {
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// Same reference or both null is a match, exactly one null is not. Otherwise type keys must
	/// satisfy aszc and the NormalizeValue forms must be ordinally equal. Example: "Foo  Bar" and
	/// "foo bar" match.
	/// </summary>
	private static bool AttributesEqual(AttributeTypeAndValue first, AttributeTypeAndValue second)
	{
		if (object.ReferenceEquals(first, second)) {
			return true;
		}
		if (first == null || second == null) {
			return false;
		}
		ResourceKey2 firstType = first.dnpy();
		ResourceKey2 secondType = second.dnpy();
		if (!firstType.aszc(secondType)) {
			return false;
		}
		string firstValue = NormalizeValue(first.dnpz());
		string secondValue = NormalizeValue(second.dnpz());
		if (!firstValue.Equals(secondValue)) {
			return false;
		}
		return true;
	}
}

/// <summary>
/// Holds entries by integer index in a sparse list, so SetElement can fill positions in any order.
/// </summary>
internal sealed class OptionalSequence : TaggedValueBase
{
	private readonly IndexedList2<EntryContainer> elements = new IndexedList2<EntryContainer>();

	public OptionalSequence(int tag) : base(tag)
	{
	}

	public void SetElement(int index, EntryContainer element)
	{
		elements[index] = element;
	}

	/// <summary>
	/// Writes the cdfp() value, then an array of slots 0 through afnv(afoc() - 1) inclusive. Slots
	/// where afnr is false are written as null so later entries keep their positions, and a space
	/// goes between slots but not after the last. An empty list writes an empty array.
	/// </summary>
	public override void WriteTo(IBinaryWriter writer)
	{
		writer.WriteInt(cdfp());
		writer.BeginArray();
		if (elements.afoc() > 0) {
			int count = elements.afnv(elements.afoc() - 1);
			for (int i = 0; i <= count; i++) {
				if (elements.afnr(i))
					writer.cnqf((BlockWriter)elements[i]);
				else
					writer.WriteNull();
				if (i != count)
					writer.WriteSpace();
			}
		}
		writer.EndArray();
	}
}

/// <summary>
/// Each predicate tests a decimal code point against a fixed set; every !(x &lt; a || x &gt; b)
/// test is the inclusive range a to b. Some sets overlap: 1728 is in D and G, and 1578 and 1657 are
/// in H and I.
/// </summary>
internal static class ArabicLetterTypes
{
	internal static bool IsJoiningGroupA(int code)
	{
		if (!(code < 1587 || code > 1590)) {
			return true;
		}
		if (!(code < 1690 || code > 1694)) {
			return true;
		}
		if (code != 1786) {
			return code == 1787;
		}
		return true;
	}
	internal static bool IsJoiningGroupB(int code)
	{
		return code == 1606 || (code >= 1721 && !(code > 1725));
	}
	internal static bool IsJoiningGroupC(int code)
	{
		return code == 1605;
	}
	internal static bool IsJoiningGroupD(int code)
	{
		return code == 1577 || code == 1728;
	}
	internal static bool IsJoiningGroupE(int code)
	{
		return code == 1583 || code == 1584 || code == 1672 || code == 1673 || code == 1680;
	}
	internal static bool IsJoiningGroupF(int code)
	{
		if (!(code < 1581 || code > 1582)) {
			return true;
		}
		if (!(code < 1665 || code > 1671)) {
			return true;
		}
		return code == 1727;
	}
	internal static bool IsJoiningGroupG(int code)
	{
		switch (code) {
			case 1607:
			case 1726:
			case 1728:
			case 1729:
			case 1730:
				return true;
			default:
				return false;
		}
	}
	internal static bool IsJoiningGroupH(int code)
	{
		switch (code) {
			case 1578:
			case 1657:
			case 1660:
			case 1661:
				return true;
			default:
				return false;
		}
	}
	internal static bool IsJoiningGroupI(int code)
	{
		switch (code) {
			case 1576:
			case 1578:
			case 1579:
			case 1657:
			case 1664:
				return true;
			default:
				return false;
		}
	}
	internal static bool IsJoiningGroupJ(int code)
	{
		return code == 1585 || (code >= 1681 && !(code > 1689));
	}
	internal static bool IsJoiningGroupK(int code)
	{
		return code == 1586;
	}
	internal static bool IsJoiningGroupJOrK(int code)
	{
		return IsJoiningGroupK(code) || IsJoiningGroupJ(code);
	}
	internal static bool IsJoiningGroupL(int code)
	{
		switch (code) {
			case 1574:
			case 1609:
			case 1610:
			case 1656:
			case 1740:
			case 1742:
			case 1744:
			case 1745:
				return true;
			default:
				return false;
		}
	}
	internal static bool IsJoiningGroupM(int code)
	{
		switch (code) {
			case 1572:
			case 1608:
			case 1654:
			case 1655:
			case 1743:
				return true;
			default:
				if (!(code < 1732 || code > 1739)) {
					return true;
				}
				return false;
		}
	}
	internal static bool IsJoiningGroupN(int code)
	{
		return code == 1593 || code == 1594 || code == 1696 || code == 1788;
	}
	internal static bool IsJoiningGroupO(int code)
	{
		switch (code) {
			case 1602:
			case 1703:
			case 1704:
				return true;
			default:
				return false;
		}
	}
	internal static bool IsJoiningGroupP(int code)
	{
		return code == 1601 || (code >= 1697 && !(code > 1702));
	}
	/// <summary>
	/// Inclusive range 1536 to 1791, which is U+0600 to U+06FF.
	/// </summary>
	internal static bool IsJoiningRangeChar(char c)
	{
		return c >= 1536 && !(c > 1791);
	}
	/// <summary>
	/// True when the first character is in group Q and the second is in the IsAlifLikeChar set;
	/// order matters.
	/// </summary>
	internal static bool IsLamAlifPair(char first, char second)
	{
		return IsJoiningGroupQ(first) && IsAlifLikeChar(second);
	}
	internal static bool IsJoiningGroupQ(char c)
	{
		return c == 1604 || (c >= 1717 && !(c > 1720));
	}
	internal static bool IsAlifLikeChar(char c)
	{
		return c == 1575 || c == 1570 || c == 1649 || c == 1571 || c == 1573 || c == 1650 || c == 1651 || c == 1653;
	}
	internal static bool IsJoiningGroupR(char c)
	{
		return c == 1603 || (c >= 1708 && !(c > 1710));
	}
	/// <summary>
	/// The two literals are U+06A9 and U+06AB (1705 and 1707), which sit just below the 1711 to
	/// 1716 range that default accepts.
	/// </summary>
	internal static bool IsJoiningGroupS(char c)
	{
		switch (c) {
			case 'ک':
			case 'ګ':
				return true;
			default:
				return c >= 1711 && !(c > 1716);
		}
	}
}

internal abstract class Dispatcher
{
	/// <summary>
	/// Invokes the specified <paramref name="action"/> with the <paramref name="state" /> argument, possibly on a different thread.
	/// </summary>
	public abstract void Dispatch(Action<object> action, object state);

	/// <summary>
	/// Initializes the <see cref="Dispatcher" />.
	/// </summary>
	protected Dispatcher()
	{
	}

	/// <summary>
	/// Both dispatchers are created once at type initialization, and the two getters return the
	/// same instance on every call.
	/// </summary>
	private static readonly ThreadPoolDispatcher defaultDispatcher = new ThreadPoolDispatcher();
	private static readonly DirectInvoker alternateDispatcher = new DirectInvoker();

	/// <summary>
	/// Gets the default dispatcher, which uses the .NET thread pool.
	/// </summary>
	public static Dispatcher GetDefaultDispatcher()
	{
		return defaultDispatcher;
	}

	/// <summary>
	/// Gets the dispatcher that invokes actions directly.
	/// </summary>
	public static Dispatcher GetAlternateDispatcher()
	{
		return alternateDispatcher;
	}

	/// <summary>
	/// Forwards to Dispatch by default; subclasses may override to add work around the call.
	/// </summary>
	internal virtual void InvokeDispatch(Action<object> action, object state)
	{
		Dispatch(action, state);
	}
}

internal sealed class ModeSettings
{
	/// <summary>
	/// A plain static field shared by every caller in the application domain; SetEnabled and
	/// IsEnabled read and write it without locking.
	/// </summary>
	static bool enabled;

	public static string GetDefaultName()
	{
		return StringTable2.Lookup(-2076419888);
	}

	internal static void SetEnabled(bool value)
	{
		enabled = value;
	}
	internal static bool IsEnabled()
	{
		return enabled;
	}
}
internal sealed class ContextStack
{
	[ZenbeMex.XAttr.Link]
	readonly ParserContext context;

	/// <summary>
	/// current state.
	/// </summary>
	private ScopeFrame current;

	/// <summary>
	/// stack of push/pop states.
	/// </summary>
	private readonly Stack<ScopeFrame> states = new Stack<ScopeFrame>();

	/// <summary>
	/// The root frame is pushed at construction, so the depth starts at 1.
	/// </summary>
	internal ContextStack(ParserContext parserContext)
	{
		context = parserContext;
		current = new ScopeFrame(context);
		states.Push(current);
	}

	/// <summary>
	/// The new frame is built with the current top as its parent, so frames form a chain back to
	/// the root.
	/// </summary>
	internal void Push(ControlWord word)
	{
		current = new ScopeFrame(context, GetCurrent(), word);
		states.Push(current);
	}

	/// <summary>
	/// Stack.Pop throws InvalidOperationException on an empty stack. current takes the frame just
	/// removed, not the new top.
	/// </summary>
	internal void Pop()
	{
		current = states.Pop();
	}

	/// <summary>
	/// While frames remain this returns the stack top. Only after the root is popped does it fall
	/// back to current, the last popped frame.
	/// </summary>
	internal ScopeFrame GetCurrent()
	{
		if (GetDepth() <= 0) {
			return current;
		}
		return states.Peek();
	}

	internal ScopeFrame GetCurrentChild()
	{
		return GetCurrent().cxek();
	}

	internal int GetDepth()
	{
		return states.Count;
	}
}

internal class FieldArithmeticOperator : IRecordHandler
{
	protected internal FieldContext3 Operand;

	public FieldArithmeticOperator()
	{
	}

	/// <summary>
	/// Unwraps CipherParameters2 through copo() and requires a FieldContext3, otherwise it throws
	/// ArgumentException. Bind must run before GetDegree or Evaluate, which read Operand.
	/// </summary>
	public virtual void Bind(ICipherParameters parameters)
	{
		CipherParameters2 wrapped = parameters as CipherParameters2;
		if (wrapped != null) {
			parameters = wrapped.copo();
		}
		FieldContext3 context = parameters as FieldContext3;
		if (context == null) {
			throw new ArgumentException(StringTable2.Lookup(-2078008370));
		}
		Operand = context;
	}

	public virtual int GetDegree()
	{
		return Operand.cbcp().ciwo().etrb().egdq();
	}

	public virtual BigNumber Evaluate(ICipherParameters parameters)
	{
		// The cast throws InvalidCastException if parameters is not a FieldOperandPair. The first
		// operand's curve must equal this key's curve, and a result for which bwoz() is true is
		// rejected.
		FieldOperandPair pair = (FieldOperandPair)parameters;
		ValueKey currentKey = Operand.cbcp();

		FieldCurve curve = currentKey.ciwo();
		if (!curve.Equals(pair.First().ciwo()))
			throw new InvalidOperationException(StringTable2.Lookup(-2078008809));

		Expression3 result = Combine(curve, currentKey, Operand.cbcq(), Operand.cbcr(), pair.First(), pair.Second()).bwoy();
		if (result.bwoz())
			throw new InvalidOperationException(StringTable2.Lookup(-2078008752));

		return result.bwoq().zpk();
	}

	private static Expression3 Combine(FieldCurve curve, ValueKey currentKey, ValueKey baseKey, ScopedIdentity own, ScopedIdentity first, ScopedIdentity second)
	{
		BigNumber native = curve.etrd();

		// Half of native.axjc(), rounded up, e.g. 163 becomes 82; padding and both spans are built
		// from this value.
		int currentBorderBase = (native.axjc() + 1) / 2;
		BigNumber padding = BigNumber.axid.axji(currentBorderBase);

		ExpressionContext font = curve.etrb();

		// The own identity and the pair's second operand each go through asmh; their zpk() values
		// are reduced with padding and the half width. The current and base key values are then
		// combined with native, and the first operand's result joins in the final asmg call.
		Expression3 paddingBorderShift = FieldOperations.asmh(font, own.GetKey());

		Expression3 negPadding = FieldOperations.asmh(font, first.GetKey());
		Expression3 secondShift = FieldOperations.asmh(font, second.GetKey());
		BigNumber ownSpan = paddingBorderShift.bwoq().zpk().axjc(padding).axjm(
			currentBorderBase);
		BigNumber nativeAdvance = currentKey.Value().axjn(ownSpan).axiy(baseKey.Value()).axjc(native);
		BigNumber secondSpan = secondShift.bwoq().zpk().axjc(padding).axjm(currentBorderBase);
		BigNumber nativeDescent = curve.etre().axjn(nativeAdvance).axjc(native);

		return FieldOperations.asmg(negPadding, secondSpan.axjn(nativeDescent).axjc(native), secondShift, nativeDescent);
	}
}

internal class TaskSettings
{
	/// <summary>
	/// Defaults: the default scheduler, no cancellation, -1 meaning unlimited for both limits, a
	/// table label and enabled.
	/// </summary>
	TaskScheduler scheduler = TaskScheduler.Default;
	CancellationToken cancellation = CancellationToken.None;
	int maxConcurrency = -1; //-1 stands for "do not specify value"
	int maxDepth = -1; //-1 stands for "do not specify value"
	string label = StringTable2.Lookup(-2077883954);
	bool enabledFlag = true;

	public TaskSettings() { }

	/// <summary>
	/// A single shared instance; Snapshot hands it back by reference instead of copying it.
	/// </summary>
	internal static readonly TaskSettings Default = new TaskSettings();

	//Deep copy to prevent props modification.
	internal TaskSettings Snapshot()
	{
		if (this != Default) //Do not copy the predefined instance.
		{
			// Copies through the setters; their checks always pass because the source values were
			// validated when set.
			TaskSettings copy = new TaskSettings();

			copy.SetScheduler(GetScheduler());
			copy.SetCancellation(GetCancellation());
			copy.SetMaxConcurrency(GetMaxConcurrency());
			copy.SetMaxDepth(GetMaxDepth());
			copy.SetLabel(GetLabel());
			copy.SetEnabledFlag(IsEnabledFlag());

			return copy;
		}
		else
		{
			return this;
		}
	}
	/// <summary>
	/// Gets the scheduler on which to attempt to run the processing task.
	/// </summary>
	public TaskScheduler GetScheduler()
	{
		return scheduler;
	}
	/// <summary>
	/// Sets the scheduler on which to attempt to run the processing task.
	/// </summary>
	public void SetScheduler(TaskScheduler value)
	{
		if (value == null)
			throw new ArgumentNullException(StringTable2.Lookup(-2077883907));
		scheduler = value;
	}

	/// <summary>
	/// Gets the cancellation token associated with the current TPL task.
	/// </summary>
	public CancellationToken GetCancellation()
	{
		return cancellation;
	}
	/// <summary>
	/// Sets the cancellation token associated with the current TPL task.
	/// </summary>
	public void SetCancellation(CancellationToken value)
	{
		cancellation = value;
	}

	public int GetMaxConcurrency()
	{
		return maxConcurrency;
	}

	public void SetMaxConcurrency(int value)
	{
		// Accepts -1 or any value of 1 or more; 0 or -2 throw ArgumentOutOfRangeException.
		if (value < 1 && value != -1)
			throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2077883926));
		maxConcurrency = value;
	}

	internal int GetEffectiveMaxConcurrency()
	{
		// Maps the -1 marker to int.MaxValue, so 4 gives 4 and -1 gives 2147483647.
		if (maxConcurrency != -1)
			return maxConcurrency;
		return int.MaxValue;
	}

	public int GetMaxDepth()
	{
		return maxDepth;
	}

	public void SetMaxDepth(int value)
	{
		if (value < 1 && value != -1)
			throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2077883929));
		maxDepth = value;
	}

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string value)
	{
		if (value == null)
			throw new ArgumentNullException(StringTable2.Lookup(-2077884388));
		label = value;
	}

	public bool IsEnabledFlag()
	{
		return enabledFlag;
	}
	public void SetEnabledFlag(bool value)
	{
		enabledFlag = value;
	}
}

internal sealed class IfFieldEvaluator2 : FieldBase
{
	readonly ITypedValue condition;

	internal IfFieldEvaluator2(TypedPair pair, ITypedValue conditionValue, string code) : base(pair, code)
	{
		// A non-null condition must be nullable or have base type bool; a null condition is
		// allowed and means the field always activates.
		if (conditionValue != null && !conditionValue.IsNullable() && conditionValue.GetBaseType() != typeof(bool))
		{
			throw new InvalidFieldException(StringTable2.Lookup(-2076724026));
		}
		condition = conditionValue;
	}

	internal override bool AlwaysUpdates()
	{
		return true;
	}

	protected override FieldProcessor2.ResultCode EvaluateField(IDocumentSaver saver, TypedPair pair, System.Collections.IDictionary values, ProcessingContext context)
	{
		// A skipped activation returns Skipped without calling aetv; otherwise aetv runs and the
		// result is Updated.
		if (!TryActivate())
		{
			return FieldProcessor2.ResultCode.Skipped;
		}
		aetv(saver, values, context);
		return FieldProcessor2.ResultCode.Updated;
	}

	/// <summary>
	/// cnsw() is called on the session only after ShouldActivate passes, and before EvaluateField
	/// calls aetv.
	/// </summary>
	bool TryActivate()
	{
		if (!ShouldActivate())
		{
			return false;
		}
		((FieldSession)dsfo()).cnsw();
		return true;
	}

	bool ShouldActivate()
	{
		// The session's cnsx() check comes first, so when it is true the condition is never read.
		// A null condition value counts as false.
		if (((FieldSession)dsfo()).cnsx())
		{
			return false;
		}
		if (HasNoCondition())
		{
			return true;
		}
		object value = condition.GetValue();
		return value != null && (bool)value;
	}

	internal bool HasNoCondition()
	{
		return condition == null;
	}
}
