/*
 * Holds several separate helpers used by the viewer: a float value node that copies from other
 * numeric nodes chosen by a type code, a column-width value with keyword and length states that
 * writes itself as markup, a matcher that tests nodes against component-based selectors, two page
 * writers that reuse one save-options object per instance, a byte-array search, a format
 * descriptor with text mappings, and small value types for index pairs, output formats and HTML
 * output names. The types here do not call one another. Their names, messages and keyword texts
 * are fetched from StringTable.Lookup by numeric key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using GalnoRas.Viewer.Options;

/// <summary>
/// Float-valued node. The code 22 passed to the base constructor is the same code CopyFrom uses to
/// recognise another FloatPropertyValue as its source.
/// </summary>
internal sealed class FloatPropertyValue : ValueNode
{
	private float value;

	public FloatPropertyValue()
		: base(22)
	{
	}

	public float Value20()
	{
		return value;
	}

	public void Value(float newValue)
	{
		value = newValue;
	}

	public override object Value21()
	{
		return Value20();
	}

	/// <summary>
	/// Convert.ToSingle accepts any IConvertible, so strings and other numeric types are converted.
	/// Values that cannot be converted throw, and a null argument stores 0.
	/// </summary>
	public override void SetValue3(object newValue)
	{
		Value(Convert.ToSingle(newValue));
	}

	/// <summary>
	/// The clone gets the same float and the value that lta() returns on this node, passed through
	/// dsa(...), so both nodes agree on that state as well as on the number.
	/// </summary>
	public override ValueNode Clone()
	{
		FloatPropertyValue copy = new FloatPropertyValue();
		copy.Value(value);
		copy.dsa(lta());
		return copy;
	}

	/// <summary>
	/// Applies the source's lta() value first and then converts the source's number by its type
	/// code. An unknown code throws ArgumentOutOfRangeException, but only after dsa(...) has
	/// already changed this node. Integer sources are cast to float, so large values round: a long
	/// of 16777217 becomes 16777216f.
	/// </summary>
	public override ValueNode CopyFrom(ValueNode source)
	{
		dsa(source.lta());
		switch (source.dsa())
		{
		case 22:
			Value(((FloatPropertyValue)source).Value20());
			break;
		case 12:
			Value((float)((ByteValue)source).GetNumber());
			break;
		case 26:
			Value((float)((Int16Value)source).GetValue());
			break;
		case 1:
			Value((float)((SizeHolder)source).ftc());
			break;
		case 13:
			Value((float)((Int64Variant)source).GetValue());
			break;
		case 17:
			Value((float)((SByteValue)source).GetValue());
			break;
		case 16:
			Value((float)((UInt16Variant)source).GetValue());
			break;
		case 3:
			Value((float)((UnsignedIntegerValue)source).GetValue());
			break;
		case 14:
			Value((float)((UlongValue)source).GetValue());
			break;
		case 8:
			Value((float)((NumberValue)source).GetNumber());
			break;
		case 19:
			// The enum value is boxed and passed through Convert.ToSingle, which converts it by
			// its underlying integer.
			Value(Convert.ToSingle((object)((EnumProperty)source).bks()));
			break;
		case 7:
			Value(Convert.ToSingle(((ObjectValue)source).GetValue()));
			break;
		default:
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}
}
/// <summary>
/// Column-width value whose kind byte selects a state: 0 is auto, 1 is an explicit length, and 2 to
/// 4 are keywords with no length. default(ColumnWidth) has kind 0 and a default length, so it
/// equals Auto.
/// </summary>
internal struct ColumnWidth : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<ColumnWidth>
{
	public const string Name = "column-width";

	private readonly byte kind;

	private readonly CssLength2 length;

	public static readonly ColumnWidth Auto = new ColumnWidth((byte)0);

	public static readonly ColumnWidth Percent = new ColumnWidth((byte)2);

	public static readonly ColumnWidth Fill = new ColumnWidth((byte)3);

	public static readonly ColumnWidth Star = new ColumnWidth((byte)4);

	private ColumnWidth(byte valueKind)
	{
		kind = valueKind;
		length = default(CssLength2);
	}

	/// <summary>
	/// Kind 1 is only produced here, and FromValue is the only caller, so every explicit length has
	/// passed the dth() check.
	/// </summary>
	private ColumnWidth(CssLength2 value)
	{
		kind = 1;
		length = value;
	}

	public string GetPropertyName()
	{
		return StringTable.Lookup(678576100);
	}

	/// <summary>
	/// Always false, whatever the kind.
	/// </summary>
	public bool HasContent()
	{
		return false;
	}

	public ValueKind2 GetValueKind()
	{
		return ValueKind2.ColumnWidth;
	}

	public bool IsAuto()
	{
		return kind == 0;
	}

	/// <summary>
	/// True only for kinds 2, 3 and 4. Both auto and explicit lengths report false.
	/// </summary>
	public bool IsKeyword()
	{
		if (kind >= 2)
		{
			return kind <= 4;
		}
		return false;
	}

	public bool IsValue()
	{
		return kind == 1;
	}

	/// <summary>
	/// Only kind 1 carries a meaningful length. Asking any other kind throws rather than returning
	/// the default length stored by the keyword constructor.
	/// </summary>
	public CssLength2 GetValue()
	{
		if (IsValue())
		{
			return length;
		}
		throw new InvalidOperationException(StringTable.Lookup(678578207));
	}

	/// <summary>
	/// Kind 1 renders the length's own ToString, and the other kinds render fixed keyword text. Any
	/// kind outside 0 to 4 throws, with the byte value in the message.
	/// </summary>
	public string GetValueText()
	{
		return kind switch
		{
			0 => StringTable.Lookup(678474246), 
			1 => length.ToString(), 
			2 => StringTable.Lookup(678468093), 
			3 => StringTable.Lookup(678468047), 
			4 => StringTable.Lookup(678467897), 
			_ => throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), kind)), 
		};
	}

	/// <summary>
	/// Both overloads use the same property name and value text. This one returns the markup, and
	/// the other streams it to the writer.
	/// </summary>
	public string Serialize(LayoutState state)
	{
		return MarkupWriter.RenderTag(StringTable.Lookup(678576100), GetValueText(), state);
	}

	public void Serialize(LayoutState state, TextWriter writer)
	{
		MarkupWriter.WriteTag(StringTable.Lookup(678576100), GetValueText(), state, writer);
	}

	/// <summary>
	/// Two values are equal only when both the kind and the length match. Keyword kinds all store
	/// default lengths, so for them the kind alone decides.
	/// </summary>
	public bool Equals(ColumnWidth other)
	{
		if (kind == other.kind)
		{
			return length == other.length;
		}
		return false;
	}

	/// <summary>
	/// Boxes the argument and defers to Equals(object), so any ITextNode that is not a ColumnWidth
	/// compares unequal.
	/// </summary>
	bool IEquatable<ITextNode>.Equals(ITextNode other)
	{
		return Equals((object)other);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (!(obj is ColumnWidth))
		{
			return false;
		}
		return Equals((ColumnWidth)obj);
	}

	public override int GetHashCode()
	{
		// Multiplying the kind's hash by 397 before the XOR keeps equal lengths with different
		// kinds from producing the same hash.
		return kind.GetHashCode() * 397 ^ length.GetHashCode();
	}

	public static bool operator ==(ColumnWidth left, ColumnWidth right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(ColumnWidth left, ColumnWidth right)
	{
		return !left.Equals(right);
	}

	/// <summary>
	/// Rejects lengths for which dth() is false with ArgumentOutOfRangeException, naming the
	/// parameter and including the value's text.
	/// </summary>
	public static ColumnWidth FromValue(CssLength2 value)
	{
		if (!value.dth())
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678576629), value.ToString(), StringTable.Lookup(678576578));
		}
		return new ColumnWidth(value);
	}
}
internal static class SelectorMatcher
{
	/// <summary>
	/// Tests every keyed NodeReference of every collection against the node and returns those that
	/// match, in enumeration order. References that appear twice are added twice. A null node or a
	/// null collection throws.
	/// </summary>
	internal static ItemCollection FindMatches(Node2 node, NamedItemCollection2 items)
	{
		if (node == null)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678505754));
		}
		if (items == null)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678505751));
		}
		ItemCollection result = new ItemCollection();
		foreach (PropertyCollection properties in items)
		{
			foreach (NodeReference reference in properties.GetKeyedItems())
			{
				if (Matches(node, reference.Node()))
				{
					result.Add(reference);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Chooses an overload by the runtime type, checked in this order, so a selector that is
	/// several of these types takes the first branch. A PositionKind matches any node, and any
	/// other type throws ArgumentException.
	/// </summary>
	internal static bool Matches(Node2 node, IOwned selector)
	{
		if (node == null)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678505836));
		}
		if (selector == null)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678505849));
		}
		ComponentSequence sequence;
		if ((sequence = selector as ComponentSequence) != null)
		{
			return Matches(node, sequence);
		}
		ComponentValueList valueList;
		if ((valueList = selector as ComponentValueList) != null)
		{
			return Matches(node, valueList);
		}
		ComponentList componentList;
		if ((componentList = selector as ComponentList) != null)
		{
			return Matches(node, componentList);
		}
		ISignable signable;
		if ((signable = selector as ISignable) != null)
		{
			return Matches(node, signable);
		}
		if (selector is PositionKind)
		{
			return true;
		}
		throw new ArgumentException(string.Format(StringTable.Lookup(678505846), selector.GetType().FullName));
	}

	/// <summary>
	/// A sequence matches when any one of its value lists matches. An empty sequence matches
	/// nothing.
	/// </summary>
	private static bool Matches(Node2 node, ComponentSequence sequence)
	{
		foreach (ComponentValueList item in sequence)
		{
			if (Matches(node, item))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Walks the components right to left. Each step expects one of two states: a single node in
	/// current with no candidates, or current null with a candidate list. With neither, nothing is
	/// left to match and the result is false; with both, it throws.
	/// </summary>
	private static bool Matches(Node2 node, ComponentValueList selector)
	{
		Node2 current = node;
		List<Node2> candidates = new List<Node2>();
		// Separator j sits between components j and j+1, so the index starts at the last separator
		// and moves down with i. With three components and two separators, i=2 reads separator 1,
		// i=1 reads separator 0, and i=0 reads none.
		int separatorIndex = selector.SeparatorCount() - 1;
		for (int i = selector.ComponentCount() - 1; i >= 0; i--, separatorIndex--)
		{
			ComponentList component = selector[i];
			if (current == null && candidates.Count == 0)
			{
				return false;
			}
			// The leftmost component ends the walk. It is tested either against the single current
			// node or against the collected candidates.
			if (i == 0)
			{
				if (current != null && candidates.Count == 0)
				{
					return Matches(current, component);
				}
				if (current == null && candidates.Count > 0)
				{
					return FindFirstMatch(candidates, component) != null;
				}
				throw new InvalidOperationException(string.Format(StringTable.Lookup(678505626), (current != null) ? current.__nfe12875b2bbde7195311275b() : StringTable.Lookup(678503303), candidates.Count + StringTable.Lookup(678503324), component.ToString()));
			}
			CssCombinator combinator = selector.GetSeparator(separatorIndex);
			if (current != null && candidates.Count == 0)
			{
				if (!Matches(current, component))
				{
					return false;
				}
			}
			else if (current == null && candidates.Count > 0)
			{
				// Only the first candidate that matches, in list order, becomes the new current
				// node. The remaining candidates are discarded and are not tried again if a later
				// step fails.
				Node2 match = FindFirstMatch(candidates, component);
				if (match == null)
				{
					return false;
				}
				current = match;
				candidates.Clear();
			}
			else
			{
				throw new InvalidOperationException(string.Format(StringTable.Lookup(678503407), (current != null) ? current.__nfe12875b2bbde7195311275b() : StringTable.Lookup(678503303), candidates.Count + StringTable.Lookup(678503324), component.ToString(), combinator.GetName() + StringTable.Lookup(678437205) + combinator.GetSymbol()));
			}
			// The cast to LayoutNode throws InvalidCastException for any other node type. A
			// combinator outside these four leaves current unchanged, so the next component is
			// tested against the same node.
			if (combinator == CssCombinator.Child)
			{
				current = ((LayoutNode)current).As();
			}
			else if (combinator == CssCombinator.NextSibling)
			{
				current = ((LayoutNode)current).As();
			}
			else if (combinator == CssCombinator.GeneralSibling)
			{
				// Collects every node reached by calling As() repeatedly until it returns null.
				// The next component is then searched among these candidates instead of one fixed
				// node.
				for (Node2 sibling = ((LayoutNode)current).As(); sibling != null; sibling = ((LayoutNode)sibling).As())
				{
					candidates.Add(sibling);
				}
				current = null;
			}
			else if (combinator == CssCombinator.Descendant)
			{
				for (Node2 ancestor = ((LayoutNode)current).As(); ancestor != null; ancestor = ((LayoutNode)ancestor).As())
				{
					candidates.Add(ancestor);
				}
				current = null;
			}
		}
		// Reached only when the selector has no components, because at i == 0 every path returns
		// or throws.
		throw new InvalidOperationException(StringTable.Lookup(678503163));
	}

	/// <summary>
	/// Returns the earliest candidate in list order that satisfies the component, or null when none
	/// does or the list is empty.
	/// </summary>
	private static Node2 FindFirstMatch(List<Node2> candidates, ComponentList component)
	{
		for (int i = 0; i < candidates.Count; i++)
		{
			Node2 candidate = candidates[i];
			if (Matches(candidate, component))
			{
				return candidate;
			}
		}
		return null;
	}

	/// <summary>
	/// All parts of the component must match, and the check stops at the first failure. An empty
	/// component matches every node.
	/// </summary>
	private static bool Matches(Node2 node, ComponentList component)
	{
		foreach (ISignable item in component)
		{
			if (!Matches(node, item))
			{
				return false;
			}
		}
		return true;
	}

	private static bool Matches(Node2 node, ISignable selector)
	{
		CssIdentifier identifier;
		if ((identifier = selector as CssIdentifier) != null)
		{
			// Both identifier and type-name tests compare case-sensitively with ordinal rules.
			return string.Equals(node.Attributes().lyh().buf(false), identifier.GetSignature(), StringComparison.Ordinal);
		}
		NamedToken token;
		if ((token = selector as NamedToken) != null)
		{
			return string.Equals(node.__nfe12875b2bbde7195311275b(), token.GetSignature(), StringComparison.Ordinal);
		}
		if (selector is EmptyValue)
		{
			return true;
		}
		ElementName elementName;
		if ((elementName = selector as ElementName) != null)
		{
			return node.Attributes().lyi().dhz(elementName.GetSignature());
		}
		AttributeSelector attributeSelector;
		if ((attributeSelector = selector as AttributeSelector) != null)
		{
			// Checks that the named attribute exists before reading its value, so a missing
			// attribute is a non-match rather than an error. Exact-value and list-item tests are
			// case-sensitive, while the prefix, suffix, substring and is-or-prefix tests ignore
			// case.
			switch (attributeSelector.GetOperator())
			{
			case AttributeMatchKind.AttributeNameIsSet:
				return node.Attributes().Contains(attributeSelector.GetName());
			case AttributeMatchKind.AttributeAndValue:
				return node.Attributes().Contains(attributeSelector.GetName()) && string.Equals(node.Attributes()[attributeSelector.GetName()].__n5cc378838d4cece7173516d7(), attributeSelector.GetValue(), StringComparison.Ordinal);
			case AttributeMatchKind.OneValueInList:
				if (node.Attributes().Contains(attributeSelector.GetName()))
				{
					// Splits on single spaces and drops empty entries, so "a  b" yields "a" and
					// "b", and only whole items can equal the selector value.
					string[] array = node.Attributes()[attributeSelector.GetName()].__n5cc378838d4cece7173516d7().Split(new char[1]
					{
						' '
					}, StringSplitOptions.RemoveEmptyEntries);
					foreach (string text in array)
					{
						if (string.Equals(text, attributeSelector.GetValue(), StringComparison.Ordinal))
						{
							return true;
						}
					}
				}
				return false;
			case AttributeMatchKind.ValueStart:
				return node.Attributes().Contains(attributeSelector.GetName()) && node.Attributes()[attributeSelector.GetName()].__n5cc378838d4cece7173516d7().StartsWith(attributeSelector.GetValue(), StringComparison.OrdinalIgnoreCase);
			case AttributeMatchKind.ValueEnd:
				return node.Attributes().Contains(attributeSelector.GetName()) && node.Attributes()[attributeSelector.GetName()].__n5cc378838d4cece7173516d7().EndsWith(attributeSelector.GetValue(), StringComparison.OrdinalIgnoreCase);
			case AttributeMatchKind.ValueSubstring:
				return node.Attributes().Contains(attributeSelector.GetName()) && node.Attributes()[attributeSelector.GetName()].__n5cc378838d4cece7173516d7().IndexOf(attributeSelector.GetValue(), 0, StringComparison.OrdinalIgnoreCase) > -1;
			case AttributeMatchKind.ValueIsOrPrefix:
			{
				if (!node.Attributes().Contains(attributeSelector.GetName()))
				{
					return false;
				}
				ICssNode attribute = node.Attributes()[attributeSelector.GetName()];
				// Matches when the value equals the selector value, or when it starts with that
				// value followed by the looked-up suffix text, both ignoring case.
				return attribute.__n5cc378838d4cece7173516d7().Equals(attributeSelector.GetValue(), StringComparison.OrdinalIgnoreCase) || attribute.__n5cc378838d4cece7173516d7().StartsWith(attributeSelector.GetValue() + StringTable.Lookup(678475273), StringComparison.OrdinalIgnoreCase);
			}
			default:
				// An operator value not listed above throws InvalidEnumArgumentException with its
				// integer value.
				throw new InvalidEnumArgumentException(StringTable.Lookup(678502935), (int)attributeSelector.GetOperator(), attributeSelector.GetOperator().GetType());
			}
		}
		ComponentValueBase componentValue;
		// This test comes after the specific selector types, so only other ComponentValueBase
		// subclasses reach it.
		if ((componentValue = selector as ComponentValueBase) != null)
		{
			throw new NotImplementedException(string.Format(StringTable.Lookup(678503026), componentValue.GetType().FullName));
		}
		throw new NotImplementedException(string.Format(StringTable.Lookup(678502788), selector.GetType().FullName));
	}
}
internal sealed class DiagramPageImageWriter : JpgViewHandlerBase
{
	/// <summary>
	/// Created on first use and then reused for every page this instance writes, so settings made
	/// here persist between calls.
	/// </summary>
	private Aspose.Diagram.Saving.ImageSaveOptions imageOptions;

	private readonly VisioViewer viewer;

	private VisioViewer GetViewer()
	{
		return viewer;
	}

	/// <summary>
	/// Builds or updates the cached options for the page and hands them with the output stream to
	/// PageRenderer().fee.
	/// </summary>
	protected internal override void WritePageStream(int pageNumber, Stream output)
	{
		Aspose.Diagram.Saving.ImageSaveOptions saveOptions = GetImageOptions(pageNumber);
		GetViewer().PageRenderer().fee(pageNumber, saveOptions, output);
	}

	private Aspose.Diagram.Saving.ImageSaveOptions GetImageOptions(int pageNumber)
	{
		// The settings fixed at creation are applied once, on first use: JPEG output, one page per
		// image, the configured default font, and quality truncated to an int.
		if (imageOptions == null)
		{
			imageOptions = new Aspose.Diagram.Saving.ImageSaveOptions(Aspose.Diagram.SaveFileFormat.Jpeg);
			imageOptions.PageCount = 1;
			imageOptions.DefaultFont = options.DefaultFontName;
			imageOptions.JpegQuality = (int)options.Quality;
			imageOptions.EnlargePage = false;
		}
		// When lxc() is true the page index is not touched, so the options keep whatever index an
		// earlier call set.
		if (!GetViewer().PageRenderer().lxc())
		{
			imageOptions.PageIndex = GetViewer().MapPageNumber(pageNumber);
		}
		return imageOptions;
	}
}
internal static class ByteArrayExtensions
{
	/// <summary>
	/// Searches from the first byte and returns the first offset where every byte of the pattern
	/// matches, or -1. A null or empty source or pattern, or a pattern longer than the source,
	/// returns -1 without searching.
	/// </summary>
	public static int IndexOf(this byte[] source, byte[] pattern)
	{
		if (CannotContain(source, pattern))
		{
			return -1;
		}
		for (int i = 0; i < source.Length; i++)
		{
			if (MatchesAt(source, i, pattern))
			{
				return i;
			}
		}
		return -1;
	}

	private static bool MatchesAt(byte[] source, int offset, byte[] pattern)
	{
		// Stops offsets near the end from reading past the array. With a source of 5 bytes and a
		// pattern of 2, offset 4 leaves one byte and returns false.
		if (pattern.Length > source.Length - offset)
		{
			return false;
		}
		for (int i = 0; i < pattern.Length; i++)
		{
			if (source[offset + i] != pattern[i])
			{
				return false;
			}
		}
		return true;
	}

	private static bool CannotContain(byte[] source, byte[] pattern)
	{
		if (source != null && pattern != null && source.Length != 0 && pattern.Length != 0)
		{
			return pattern.Length > source.Length;
		}
		return true;
	}
}
internal sealed class FormatInfoProvider : IEntry
{
	public string GetName()
	{
		return StringTable.Lookup(678456778);
	}

	public string GetDescription()
	{
		return StringTable.Lookup(678456793);
	}

	public string GetPath()
	{
		return StringTable.Lookup(678456616);
	}

	public string GetKey()
	{
		return null;
	}

	/// <summary>
	/// Returns a new list on every call, so callers may change it without affecting later calls.
	/// Each entry pairs a looked-up key with a map from integer index to looked-up text.
	/// </summary>
	public IList<IndexedTextMap> GetMappings()
	{
		return new List<IndexedTextMap>
		{
			new IndexedTextMap(StringTable.Lookup(678456631), new Dictionary<int, string> { [1] = StringTable.Lookup(678444798) }),
			new IndexedTextMap(StringTable.Lookup(678456601), new Dictionary<int, string> { [1] = StringTable.Lookup(678444798) }),
			new IndexedTextMap(StringTable.Lookup(678444666), new Dictionary<int, string> { [0] = StringTable.Lookup(678444611) }),
			new IndexedTextMap(StringTable.Lookup(678456687), new Dictionary<int, string> { [0] = StringTable.Lookup(678444473) }),
			new IndexedTextMap(StringTable.Lookup(678456701), new Dictionary<int, string> { [0] = StringTable.Lookup(678444611) }),
			new IndexedTextMap(StringTable.Lookup(678456665), new Dictionary<int, string> { [0] = StringTable.Lookup(678456459) }),
			new IndexedTextMap(StringTable.Lookup(678456465), new Dictionary<int, string> { [0] = StringTable.Lookup(678456459) }),
			new IndexedTextMap(StringTable.Lookup(678456545), new Dictionary<int, string> { [1] = StringTable.Lookup(678444316) }),
			new IndexedTextMap(StringTable.Lookup(678454186), new Dictionary<int, string> { [0] = StringTable.Lookup(678454260) }),
			new IndexedTextMap(StringTable.Lookup(678454226), new Dictionary<int, string> { [0] = StringTable.Lookup(678454260) }),
			new IndexedTextMap(StringTable.Lookup(678454035), new Dictionary<int, string> { [0] = StringTable.Lookup(678454260) }),
			new IndexedTextMap(StringTable.Lookup(678454082), new Dictionary<int, string> { [0] = StringTable.Lookup(678454260) }),
			new IndexedTextMap(StringTable.Lookup(678453920), new Dictionary<int, string> { [1] = StringTable.Lookup(678453892) }),
			new IndexedTextMap(StringTable.Lookup(678454015), new Dictionary<int, string>
			{
				[1] = StringTable.Lookup(678454260),
				[2] = StringTable.Lookup(678453979),
				[3] = StringTable.Lookup(678454260),
				[4] = StringTable.Lookup(678454260)
			})
		};
	}

	/// <summary>
	/// Lowercases with the current culture and accepts exactly two looked-up texts. A null argument
	/// throws, because ToLower is called on it.
	/// </summary>
	public bool IsMatch(string extension)
	{
		string text = extension.ToLower();
		if (!(text == StringTable.Lookup(678453805)))
		{
			return text == StringTable.Lookup(678453818);
		}
		return true;
	}
}
internal sealed class IndexPair
{
	private int index;

	private int count;

	/// <summary>
	/// Count defaults to 0 when only an index is given.
	/// </summary>
	public IndexPair(int index)
		: this(index, 0)
	{
	}

	public IndexPair(int index, int count)
	{
		SetIndex(index);
		SetCount(count);
	}

	public int GetIndex()
	{
		return index;
	}

	private void SetIndex(int value)
	{
		index = value;
	}

	public int GetCount()
	{
		return count;
	}

	private void SetCount(int value)
	{
		count = value;
	}
}
/// <summary>
/// Two-state value type built on a kind byte. default(OutputFormat) has kind 0 and therefore equals
/// Primary().
/// </summary>
internal struct OutputFormat : IEquatable<OutputFormat>, IHeaderInfo
{
	private static readonly OutputFormat primary = new OutputFormat(0);

	private static readonly OutputFormat secondary = new OutputFormat(1);

	private readonly byte kind;

	private OutputFormat(byte value)
	{
		kind = value;
	}

	public string GetTitle()
	{
		// Only kinds 0 and 1 exist, because the constructor is private and used only for the two
		// static instances, so the throwing branch needs a value made some other way.
		return kind switch
		{
			0 => StringTable.Lookup(678603001), 
			1 => StringTable.Lookup(678651937), 
			_ => throw new InvalidEnumArgumentException(), 
		};
	}

	public string GetSummary()
	{
		return kind switch
		{
			0 => StringTable.Lookup(678604579), 
			1 => StringTable.Lookup(678476398), 
			_ => throw new InvalidEnumArgumentException(), 
		};
	}

	public string GetNotes()
	{
		return kind switch
		{
			0 => StringTable.Lookup(678604579), 
			1 => StringTable.Lookup(678651916), 
			_ => throw new InvalidEnumArgumentException(), 
		};
	}

	private static bool AreEqual(OutputFormat left, OutputFormat right)
	{
		return left.kind == right.kind;
	}

	public bool Equals(OutputFormat other)
	{
		return AreEqual(this, other);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (!(obj is OutputFormat))
		{
			return false;
		}
		return AreEqual(this, (OutputFormat)obj);
	}

	public static bool operator ==(OutputFormat left, OutputFormat right)
	{
		return AreEqual(left, right);
	}

	public static bool operator !=(OutputFormat left, OutputFormat right)
	{
		return !AreEqual(left, right);
	}

	public override int GetHashCode()
	{
		return kind.GetHashCode();
	}

	public static OutputFormat Primary()
	{
		return primary;
	}

	public static OutputFormat Secondary()
	{
		return secondary;
	}

	/// <summary>
	/// Uses the file's extension, or the whole name when there is none, with leading dots removed,
	/// lowercased and trimmed. For "Report.XYZ" the text compared is "xyz". Only a match with
	/// Secondary's summary text selects Secondary, and every other name falls back to Primary.
	/// </summary>
	public static OutputFormat FromFileName(string fileName)
	{
		if (fileName == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678651923));
		}
		string text = Path.GetExtension(fileName);
		// Path.GetExtension returns an empty string for a name with no dot, so a bare extension
		// such as "xyz" is compared as it is.
		if (text == string.Empty)
		{
			text = fileName;
		}
		text = text.TrimStart(new char[1]
		{
			'.'
		}).ToLowerInvariant().Trim();
		if (string.Equals(text, Secondary().GetSummary(), StringComparison.OrdinalIgnoreCase))
		{
			return Secondary();
		}
		return Primary();
	}
}
internal sealed class WordPageImageWriter : PngViewBase
{
	/// <summary>
	/// Created once per instance and updated for each page before saving.
	/// </summary>
	private ZenbeMex.Saving.ImageSaveOptions imageOptions;

	private readonly WordDocumentViewer viewer;

	private WordDocumentViewer GetViewer()
	{
		return viewer;
	}

	protected internal override void WritePageStream(int pageNumber, Stream output)
	{
		ZenbeMex.Saving.ImageSaveOptions saveOptions = GetImageOptions(pageNumber);
		GetViewer().Payload().Save(output, saveOptions);
	}

	private ZenbeMex.Saving.ImageSaveOptions GetImageOptions(int pageNumber)
	{
		if (imageOptions == null)
		{
			imageOptions = new ZenbeMex.Saving.ImageSaveOptions(ZenbeMex.SaveFormat.Png);
		}
		// PageSet takes a zero-based index, so page number 1 becomes index 0.
		imageOptions.PageSet = new ZenbeMex.Saving.PageSet(pageNumber - 1);
		// The viewer updates the document's fields according to the configured option, and the
		// save options' own field update is turned off. Each call also attaches a fresh progress
		// callback from the viewer.
		GetViewer().UpdateDocumentFields(pngOptions.WordProcessingOptions.UpdateFields);
		imageOptions.UpdateFields = false;
		imageOptions.ProgressCallback = GetViewer().CreateSavingCallback();
		return imageOptions;
	}
}
internal abstract class HtmlPageHandler : HtmlPageRenderer
{
	protected HtmlPageHandler(IViewerDocument document, HtmlViewOptions viewOptions)
		: base(document, viewOptions)
	{
	}

	/// <summary>
	/// Returns one of two looked-up file names, depending on whether ResourceLoader.ReadFlagOne()
	/// is true.
	/// </summary>
	protected override string GetOutputFileName()
	{
		if (!ResourceLoader.ReadFlagOne())
		{
			return StringTable.Lookup(678689968);
		}
		return StringTable.Lookup(678683771);
	}
}
