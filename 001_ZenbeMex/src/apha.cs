/*
 * Holds layout and document-reading helpers: a factory that maps a stretch-type string to one of
 * four layout engines, a loader that records its document source and load settings on top of a
 * token reader, a generic tree node that tracks parent, children and depth, a set of 16-bit level
 * codes with ordering and stepping rules, and a pass that rewrites bracket characters in
 * right-to-left text. The level codes form two families keyed by high byte: 3, ordered by
 * ascending low byte, and 254, ordered by descending low byte. The bracket pass walks every
 * section, header, footer and measured story. For each right-to-left paragraph it collects and
 * pairs brackets as they are read, then edits box text in a second pass.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

using ZenbeMex;

internal abstract class LayoutEngine3
{
	public abstract void ArrangeWithSize(ILayoutInfo info, SizeF size, Canvas2 canvas);

	public abstract void ArrangeWithWidth(ILayoutInfo info, float width, Canvas2 canvas);

	public abstract float GetWidth(SizeF size);

	public abstract float GetHeight(SizeF size);

	public abstract SizeF CreateSize(float width, float height);

	public abstract IPoint GetFrame(ILayoutInfo info);

	public abstract IPoint GetBounds(ILayoutInfo info);

	public abstract PointF OffsetPoint(float x, float y, float offset, SizeF size);

	public abstract float ComputeExtent(float offset, SizeF size, HorizontalAlignment2 alignment, AlignmentContext context);

	/// <summary>
	/// Returns a new engine on each call. Matching is exact and case-sensitive over "squeeze",
	/// "stretch", "uniform" and "freeform". Any other value, null included, reaches the default
	/// branch and throws InvalidOperationException.
	/// </summary>
	public static LayoutEngine3 Create(String type)
	{
		switch (type)
		{
			case "squeeze":
				return new TextLayoutEngine();

			case "stretch":
				return new CoordinateMapper();

			case "uniform":
				return new TableLayoutEngine2();

			case "freeform":
				return new ReversedPointTransform();

			default:
				throw new InvalidOperationException("Unsupported stretch type");
		}
	}

	protected LayoutEngine3()
	{
	}
}

internal sealed class DocxLoader : TokenReader3
{
	/// <summary>
	/// Null when the loader is built from a bare stream; only the source-based constructors store a
	/// source here.
	/// </summary>
	private DocumentSource3 source;
	private LoadContext settings;

	/// <summary>
	/// Delegates with a null warning callback and the Docx warning source.
	/// </summary>
	internal DocxLoader(DocumentSource3 source, LoadContext settings) : this(source, null, WarningSource.Docx, settings)
	{
	}

	/// <summary>
	/// The base reader gets source.GetStream(), which is evaluated before the base constructor
	/// runs; Init then records the source and settings.
	/// </summary>
	internal DocxLoader(DocumentSource3 source, IWarningCallback warningCallback, WarningSource warningSource, LoadContext settings) : base(source.GetStream(), warningCallback, warningSource)
	{
		Init(source, settings);
	}

	internal DocxLoader(System.IO.Stream stream, LoadContext settings) : this(stream, null, settings)
	{
	}

	/// <summary>
	/// Stream-based loaders keep no source, so GetSource returns null for them.
	/// </summary>
	internal DocxLoader(System.IO.Stream stream, IWarningCallback warningCallback, LoadContext settings) : base(stream, warningCallback, WarningSource.Docx)
	{
		Init(null, settings);
	}

	/// <summary>
	/// Builds the base reader from a text and a string map instead of a stream.
	/// </summary>
	internal DocxLoader(DocumentSource3 source, LoadContext settings, System.String text, System.Collections.Generic.IDictionary<System.String, System.String> values) : base(text, values)
	{
		Init(source, settings);
	}

	protected override LineStyle GetLineStyle()
	{
		return EnumTextMaps.ParseLineStyle(ReadValue());
	}

	private void Init(DocumentSource3 source, LoadContext settings)
	{
		this.source = source;
		this.settings = settings;
	}

	internal DocumentSource3 GetSource()
	{
		return source;
	}

	internal LoadContext GetSettings()
	{
		return settings;
	}
}

/// <summary>
/// Level and the expanded flag are fixed at construction, while parent and depth are set only when
/// the node is passed to AddChild on another node.
/// </summary>
internal sealed class TreeNode5<T> where T : class
{
	private readonly int level;
	private int depth;
	private readonly bool isExpanded;
	private readonly T value;
	[ZenbeMex.XAttr.ParentReference]
	private TreeNode5<T> parent;
	private readonly System.Collections.Generic.List<TreeNode5<T>> children = new System.Collections.Generic.List<TreeNode5<T>>();

	public TreeNode5(int level, bool isExpanded, T value)
	{
		this.level = level;
		this.isExpanded = isExpanded;
		this.value = value;
	}

	public void AddChild(TreeNode5<T> child)
	{
		// Depth becomes this node's depth plus one at the time of the call and is not recomputed
		// later, so nodes already under the child keep their earlier depths. A root keeps depth 0.
		child.parent = this;
		child.SetDepth(GetDepth() + 1);
		GetChildren().Add(child);
	}

	public TreeNode5<T> GetParent()
	{
		return parent;
	}

	public int GetLevel()
	{
		return level;
	}

	public int GetDepth()
	{
		return depth;
	}

	private void SetDepth(int depth)
	{
		this.depth = depth;
	}

	/// <summary>
	/// Returns the live list, so callers who add to it directly bypass the parent and depth updates
	/// that AddChild makes.
	/// </summary>
	public System.Collections.Generic.List<TreeNode5<T>> GetChildren()
	{
		return children;
	}

	public bool IsExpanded()
	{
		return isExpanded;
	}

	public T GetValue()
	{
		return value;
	}
}

/// <summary>
/// Level code split into a high and a low byte. High byte 3 is the combining family and 254 the
/// marker family, and each family has its own order and stepping rules.
/// </summary>
internal sealed class CharacterClass
{
	private readonly int code;
	private readonly System.String name;

	private CharacterClass(int code, System.String name)
	{
		// Only the low 16 bits are kept, so GetHighByte and GetLowByte each yield 0 to 255.
		this.code = (code & 65535);
		this.name = name;
	}

	/// <summary>
	/// Combining instances use low bytes 0 to 4 (codes 768 to 772). Marker instances use 255, 253
	/// and 252; 254 has no instance and FromCodes rejects it.
	/// </summary>
	public static readonly CharacterClass Grave = new CharacterClass(768, "LEVEL_1/Cell");
	public static readonly CharacterClass Acute = new CharacterClass(769, "LEVEL_2/Cell");
	public static readonly CharacterClass Circumflex = new CharacterClass(770, "LEVEL_3/Cell");
	public static readonly CharacterClass Tilde = new CharacterClass(771, "LEVEL_4/Cell");
	public static readonly CharacterClass Macron = new CharacterClass(772, "LEVEL_5/Cell");
	public static readonly CharacterClass ByteOrderMark = new CharacterClass(65279, "NONE/All");
	public static readonly CharacterClass Boundary = new CharacterClass(65277, "FIRST_LEVEL/First Cell");
	public static readonly CharacterClass LastBoundary = new CharacterClass(65276, "LAST_LEVEL/Last Cell");
	/// <summary>
	/// Bounds for the range checks. The Reverse fields refer to the same instances as the forward
	/// ones, so each Reverse check gives the same result as its forward counterpart.
	/// </summary>
	internal static readonly CharacterClass MarkerStart = ByteOrderMark;
	internal static readonly CharacterClass CombiningStart = Grave;
	internal static readonly CharacterClass MarkerEnd = Boundary;
	internal static readonly CharacterClass CombiningEnd = Macron;
	internal static readonly CharacterClass ReverseMarkerStart = ByteOrderMark;
	internal static readonly CharacterClass ReverseCombiningStart = Grave;
	internal static readonly CharacterClass ReverseMarkerEnd = Boundary;
	internal static readonly CharacterClass ReverseCombiningEnd = Macron;

	/// <summary>
	/// Matches by code rather than by reference, so a level made by FromCodes counts as equal to a
	/// static one with the same code. A null array or null value gives false.
	/// </summary>
	public static bool ContainsAny(CharacterClass[] classes, CharacterClass value)
	{
		if (classes != null && value != null)
		{
			for (int i = 0; i < classes.Length; i++)
			{
				if (value.SameCodeAs(classes[i]))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Keeps the marker with the highest low byte, skipping nulls and combining entries; for
	/// {Boundary (253), ByteOrderMark (255)} it returns ByteOrderMark. The comparison is strict, so
	/// on ties the first entry wins. Returns null when no marker is present.
	/// </summary>
	public static CharacterClass FindLargestMarker(CharacterClass[] classes)
	{
		CharacterClass result = null;
		if (classes != null)
		{
			for (int i = 0; i < classes.Length; i++)
			{
				CharacterClass item = classes[i];
				if (item != null)
				{
					if (item.IsMarker())
					{
						if (result == null || item.GetLowByte() > result.GetLowByte())
						{
							result = item;
						}
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Same scan as FindLargestMarker, but over combining entries and keeping the lowest low byte;
	/// {Tilde, Acute} gives Acute.
	/// </summary>
	public static CharacterClass FindSmallestCombining(CharacterClass[] classes)
	{
		CharacterClass result = null;
		if (classes != null)
		{
			for (int i = 0; i < classes.Length; i++)
			{
				CharacterClass item = classes[i];
				if (item != null)
				{
					if (item.IsCombining())
					{
						if (result == null || item.GetLowByte() < result.GetLowByte())
						{
							result = item;
						}
					}
				}
			}
		}
		return result;
	}

	public static CharacterClass FindSmallestMarker(CharacterClass[] classes)
	{
		CharacterClass result = null;
		if (classes != null)
		{
			for (int i = 0; i < classes.Length; i++)
			{
				CharacterClass item = classes[i];
				if (item != null)
				{
					if (item.IsMarker())
					{
						if (result == null || item.GetLowByte() < result.GetLowByte())
						{
							result = item;
						}
					}
				}
			}
		}
		return result;
	}

	public static CharacterClass FindLargestCombining(CharacterClass[] classes)
	{
		CharacterClass result = null;
		if (classes != null)
		{
			for (int i = 0; i < classes.Length; i++)
			{
				CharacterClass item = classes[i];
				if (item != null)
				{
					if (item.IsCombining())
					{
						if (result == null || item.GetLowByte() > result.GetLowByte())
						{
							result = item;
						}
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// True only for markers with low byte 253 to 255, because marker order runs by descending low
	/// byte. IsAfterOrEqual(ByteOrderMark) needs low ≤ 255, and IsBeforeOrEqual(Boundary) needs low
	/// ≥ 253. Any other high byte fails both checks.
	/// </summary>
	internal static bool IsInMarkerRange(CharacterClass value)
	{
		return value != null && value.IsAfterOrEqual(MarkerStart) && value.IsBeforeOrEqual(MarkerEnd);
	}

	internal static bool IsInReverseMarkerRange(CharacterClass value)
	{
		return value != null && value.IsAfterOrEqual(ReverseMarkerStart) && value.IsBeforeOrEqual(ReverseMarkerEnd);
	}

	/// <summary>
	/// Compares whole codes rather than bytes, so only codes 768 to 772 pass.
	/// </summary>
	internal static bool IsInCombiningRange(CharacterClass value)
	{
		if (value == null)
		{
			return false;
		}
		int valueCode = value.GetCode();
		return valueCode >= CombiningStart.GetCode() && valueCode <= CombiningEnd.GetCode();
	}

	internal static bool IsInReverseCombiningRange(CharacterClass value)
	{
		if (value == null)
		{
			return false;
		}
		int valueCode = value.GetCode();
		return valueCode >= ReverseCombiningStart.GetCode() && valueCode <= ReverseCombiningEnd.GetCode();
	}

	/// <summary>
	/// Steps backward with Previous from this level to end, and both ends are included. End must be
	/// in the same family and not after this level, otherwise ArgumentException is thrown. Example:
	/// Macron.PathTo(Acute) gives Macron, Tilde, Circumflex, Acute, and
	/// LastBoundary.PathTo(ByteOrderMark) gives LastBoundary, Boundary, ByteOrderMark.
	/// </summary>
	public CharacterClass[] PathTo(CharacterClass end)
	{
		if (!IsAfterOrEqual(end))
		{
			throw new System.ArgumentException("Cannot find levels that are between this and specified.", "endLevel");
		}
		System.Collections.Generic.List<CharacterClass> path = new System.Collections.Generic.List<CharacterClass>();
		path.Add(this);
		CharacterClass current = this;
		while (!current.SameCodeAs(end))
		{
			current = current.Previous();
			path.Add(current);
		}
		return path.ToArray();
	}

	public int GetCode()
	{
		return code;
	}

	public int GetHighByte()
	{
		return code >> 8;
	}

	public int GetLowByte()
	{
		return code & 0xff;
	}

	public System.String GetName()
	{
		return name;
	}

	public bool IsMarker()
	{
		return this.GetHighByte() == 254;
	}

	/// <summary>
	/// Reference comparison. It still holds for a level from FromCodes(3, 0), which returns this
	/// same instance.
	/// </summary>
	public bool IsGrave()
	{
		return this == Grave;
	}

	public bool IsCombining()
	{
		return this.GetHighByte() == 3;
	}

	/// <summary>
	/// Combining levels map to themselves, and markers 255, 253 and 252 map to Circumflex, Tilde
	/// and Macron. Every other code gives null.
	/// </summary>
	public CharacterClass ToCombining()
	{
		int high = this.GetHighByte();
		switch (high)
		{
			case 3:
				return this;
			case 254:
				switch (this.GetLowByte())
				{
					case 255:
						return Circumflex;
					case 253:
						return Tilde;
					case 252:
						return Macron;
					default:
						return null;
				}
			default:
				return null;
		}
	}

	/// <summary>
	/// Moves one step later in family order. A combining low byte goes up (Acute becomes
	/// Circumflex, and 255 gives null). A marker low byte goes down, and 255 jumps to Boundary at
	/// 253 so that 254 is skipped. Marker 0 and other families give null.
	/// </summary>
	public CharacterClass Next()
	{
		int high = this.GetHighByte();
		int low = this.GetLowByte();
		switch (high)
		{
			case 3:
				if (low == 255)
				{
					return null;
				}
				return FromCodes(high, low + 1);
			case 254:
				switch (low)
				{
					case 0:
						return null;
					case 255:
						return Boundary;
					default:
						return FromCodes(high, low - 1);
				}
			default:
				return null;
		}
	}

	/// <summary>
	/// Inverse of Next. A combining low byte goes down and stops at 0 with null. A marker low byte
	/// goes up, except that 253 jumps to ByteOrderMark and 255 gives null. Example: the previous
	/// level of LastBoundary (252) is Boundary (253).
	/// </summary>
	public CharacterClass Previous()
	{
		int high = this.GetHighByte();
		int low = this.GetLowByte();
		switch (high)
		{
			case 3:
				if (low == 0)
				{
					return null;
				}
				return FromCodes(high, low - 1);
			case 254:
				if (low != 253)
				{
					if (low == 255)
					{
						return null;
					}
				}
				else
				{
					return ByteOrderMark;
				}
				return FromCodes(high, low + 1);
			default:
				return null;
		}
	}

	/// <summary>
	/// Levels of different families are never ordered, so each of the four comparisons returns
	/// false across families or against null. Among markers the sign is flipped, so ByteOrderMark
	/// (255) is before Boundary (253).
	/// </summary>
	public bool IsBefore(CharacterClass other)
	{
		if (other == null || this.GetHighByte() != other.GetHighByte())
		{
			return false;
		}
		int difference = this.GetLowByte() - other.GetLowByte();
		if (!this.IsMarker())
		{
			return difference < 0;
		}
		return difference > 0;
	}

	public bool IsBeforeOrEqual(CharacterClass other)
	{
		if (other == null || this.GetHighByte() != other.GetHighByte())
		{
			return false;
		}
		int difference = this.GetLowByte() - other.GetLowByte();
		if (!this.IsMarker())
		{
			return difference <= 0;
		}
		return difference >= 0;
	}

	public bool IsAfterOrEqual(CharacterClass other)
	{
		if (other == null || this.GetHighByte() != other.GetHighByte())
		{
			return false;
		}
		int difference = this.GetLowByte() - other.GetLowByte();
		if (!this.IsMarker())
		{
			return difference >= 0;
		}
		return difference <= 0;
	}

	public bool IsAfter(CharacterClass other)
	{
		if (other == null || this.GetHighByte() != other.GetHighByte())
		{
			return false;
		}
		int difference = this.GetLowByte() - other.GetLowByte();
		if (!this.IsMarker())
		{
			return difference > 0;
		}
		return difference < 0;
	}

	/// <summary>
	/// Equality and hash both use the code alone, so separately created named instances with one
	/// code compare equal and hash alike.
	/// </summary>
	public override bool Equals(System.Object other)
	{
		return (this == other) || (other is CharacterClass && SameCodeAs((CharacterClass)other));
	}

	public bool SameCodeAs(CharacterClass other)
	{
		return other != null && code == other.code;
	}

	public override int GetHashCode()
	{
		return code;
	}

	/// <summary>
	/// Returns the shared static instance for known codes and a new named instance otherwise.
	/// FromCodes(254, 254) throws ArgumentException.
	/// </summary>
	public static CharacterClass FromCodes(int high, int low)
	{
		switch (high)
		{
			case 3:
				switch (low)
				{
					case 0:
						return Grave;
					case 1:
						return Acute;
					case 2:
						return Circumflex;
					case 3:
						return Tilde;
					case 4:
						return Macron;
					default:
						return CreateNamed(high, low, "Table ");
				}
			case 254:
				switch (low)
				{
					case 255:
						return ByteOrderMark;
					case 254:
						throw new System.ArgumentException("Invalid level number.");
					case 253:
						return Boundary;
					case 252:
						return LastBoundary;
					default:
						return CreateNamed(high, low, "Cell ");
				}
			default:
				return CreateNamed(high, low, "");
		}
	}

	public CharacterClass[] ToArray()
	{
		return new CharacterClass[] { this };
	}

	public override System.String ToString()
	{
		return name;
	}

	private static void ValidateByte(int value)
	{
		if (!BigEndianWriter.IsByteValue(value))
		{
			throw new System.ArgumentException("Unknown type of level, should be either Type.CELL or Type.TABLE.", "type");
		}
	}

	/// <summary>
	/// Both parts are checked with BigEndianWriter.IsByteValue before they are combined.
	/// </summary>
	private static CharacterClass CreateNamed(int high, int low, System.String prefix)
	{
		ValidateByte(high);
		ValidateByte(low);
		int combined = (high << 8) | low;

		// Or-ing in 0x10000 before formatting and dropping the first digit pads the result to four
		// hex digits. For example, high 3 and low 10 give 0x1030A, then "1030a", then "030A", and
		// the name "Table  030A", because a space is added after the prefix.
		System.String hex = (System.Convert.ToString(0x010000 | combined, 16).Substring(1)).ToUpperInvariant();
		return new CharacterClass(combined, prefix + " " + hex);
	}
}

internal sealed partial class BracketPairer : IBatchSubmitter
{
	private readonly ILayoutMeasurer measurer;
	/// <summary>
	/// Each bracket maps to its partner in both directions, so one table gives the counterpart for
	/// openers and closers and also serves as the set of characters to collect.
	/// </summary>
	private readonly System.Collections.Generic.Dictionary<System.Char, System.Char> pairs = new System.Collections.Generic.Dictionary<System.Char, System.Char>() {{'(', ')'}, {'[', ']'}, {'{', '}'}, {')', '('}, {']', '['}, {'}', '{'}};

	public BracketPairer(ILayoutMeasurer measurer)
	{
		this.measurer = measurer;
	}

	/// <summary>
	/// Visits the body inlines of every header-footer group, then the inlines of each header-footer
	/// entry, and finally the measurer's measured stories.
	/// </summary>
	public void Submit(System.Collections.Generic.IEnumerable<Section2> sections)
	{
		foreach (Section2 section in sections)
		{
			foreach (HeaderFooterGroup<Inline2> group in section.GetHeaderFooterGroups())
			{
				foreach (BodyGroup<Inline2> body in group.GetBodyGroups())
				{
					ProcessInlines(body.GetInlines());
				}
			}
			foreach (KeyValuePair<HeaderFooterType, BoundsAggregator> entry in section.GetHeaderFooters())
			{
				ProcessInlines(entry.Value.GetInlines());
			}
		}
		foreach (Story2 story in measurer.GetMeasuredLines())
		{
			ProcessInlines(story.GetInlines());
		}
	}

	/// <summary>
	/// Null sequences are skipped. Field-run inlines of a ComplexContainer are processed one level
	/// deep only; containers inside them are not searched further.
	/// </summary>
	private void ProcessInlines(System.Collections.Generic.IEnumerable<Inline2> inlines)
	{
		if (inlines == null)
		{
			return;
		}
		foreach (Inline2 inline in inlines)
		{
			ProcessParagraph(inline.GetParagraph());
			ComplexContainer container = inline as ComplexContainer;
			if (container != null)
			{
				foreach (FieldRun fieldRun in container.GetFieldRuns())
				{
					foreach (Inline2 child in fieldRun.GetInlines())
					{
						ProcessParagraph(child.GetParagraph());
					}
				}
			}
		}
	}

	/// <summary>
	/// Only non-empty right-to-left paragraphs are handled, and within them only right-to-left
	/// boxes reached through FrameSet cues.
	/// </summary>
	private void ProcessParagraph(Paragraph4 paragraph)
	{
		if (paragraph == null || paragraph.IsEmpty() || !paragraph.IsRightToLeft())
		{
			return;
		}
		int count, charIndex;
		// Brackets are collected into a fixed array of 32 per paragraph, in reading order across
		// boxes.
		BracketNode[] nodes = new BracketNode[32];
		count = 0;
		foreach (LayoutItem item in paragraph.GetLayoutItems())
		{
			FrameSet frameSet = item as FrameSet;
			if (frameSet != null)
			{
				foreach (Cue cue in frameSet.GetCues())
				{
					ReadOnlyBuffer<BoxItem> boxes = cue.GetItems();
					for (int boxIndex = 0; boxIndex < boxes.GetLength(); boxIndex++)
					{
						BoxItem box = boxes[boxIndex];
						if (box.IsRightToLeft())
						{
							System.String text = box.GetText();

							for (charIndex = 0; charIndex < text.Length; charIndex++)
							{
								// The limit is checked for every character, bracket or not. Once
								// 32 brackets are stored, the next character examined returns
								// before ApplyPairs, and the paragraph's text is left as it was.
								if (count >= nodes.Length)
								{
									return;
								}
								System.Char character = text[charIndex];
								if (pairs.ContainsKey(character))
								{
									BracketNode node = new BracketNode();
									// The Unicode category OpenPunctuation holds for '(', '[' and
									// '{' and not for their closers.
									node.SetIsOpening(CharUnicodeInfo.GetUnicodeCategory(character) == UnicodeCategory.OpenPunctuation);
									node.SetCharacter(character);
									node.SetItem(box);
									node.SetIndex(charIndex);
									nodes[count] = node;
									count++;
									// Pairing happens as each bracket is read, so a bracket can
									// only link to brackets stored before it.
									PairWithPrevious(nodes, count, node);
								}
							}
						}
					}
				}
			}
		}
		ApplyPairs(nodes, count);
	}

	/// <summary>
	/// Scans from the newest earlier node back to the first. The nearest unlinked node that holds
	/// the counterpart receives this node's box and index; the new node itself stays unlinked.
	/// Example: reading "( )", the ')' links the '(' node to position 2. Reading ") (", the '('
	/// links the ')' node instead.
	/// </summary>
	private void PairWithPrevious(System.Collections.Generic.IReadOnlyList<BracketNode> nodes, int count, BracketNode node)
	{
		System.Char counterpart = pairs[node.GetCharacter()];
		for (int i = count - 2; i >= 0; i--)
		{
			BracketNode candidate = nodes[i];
			if (candidate.GetMatchItem() == null && candidate.GetCharacter() == counterpart)
			{
				candidate.SetMatchItem(node.GetItem());
				candidate.SetMatchIndex(node.GetIndex());
				return;
			}
		}
	}

	/// <summary>
	/// Acts only on closing nodes that carry a link, which PairWithPrevious gives a closer only
	/// when a later opener followed it.
	/// </summary>
	private void ApplyPairs(System.Collections.Generic.IReadOnlyList<BracketNode> nodes, int count)
	{
		for (int i = 0; i < count; i++)
		{
			PairWrapper wrapper = new PairWrapper();
			wrapper.pair = nodes[i];

			if (!wrapper.pair.IsOpening() && wrapper.pair.GetMatchItem() != null)
			{
				// Enumerable.First throws InvalidOperationException if no entry satisfies
				// wrapper.Matches.
				BracketNode match = System.Linq.Enumerable.First<BracketNode>(nodes, new System.Func<BracketNode, bool>(wrapper.Matches));
				if (match.GetMatchItem() == null)
				{
					// Text is re-read from the box on each pass, so edits made earlier to the same
					// box are kept. The node's own bracket becomes its counterpart, so ')' becomes
					// '('.
					System.Text.StringBuilder text = new System.Text.StringBuilder(wrapper.pair.GetItem().GetText());
					text[wrapper.pair.GetIndex()] = pairs[wrapper.pair.GetCharacter()];
					// When both positions lie in one box, both edits go into one builder before a
					// single SetText. Separate builders would let the second SetText overwrite the
					// first edit.
					if (wrapper.pair.GetItem() == wrapper.pair.GetMatchItem())
					{
						text[wrapper.pair.GetMatchIndex()] = pairs[match.GetCharacter()];
					}
					else
					{
						// For positions in different boxes, each box is written separately, the
						// linked box first.
						System.Text.StringBuilder matchText = new System.Text.StringBuilder(wrapper.pair.GetMatchItem().GetText());
						matchText[wrapper.pair.GetMatchIndex()] = pairs[match.GetCharacter()];
						wrapper.pair.GetMatchItem().SetText(matchText.ToString());
					}
					wrapper.pair.GetItem().SetText(text.ToString());
				}
			}
		}
	}

	private sealed partial class PairWrapper
	{
		/// <summary>
		/// Holds the node under examination so that the Matches predicate passed to First can refer
		/// to it.
		/// </summary>
		public BracketNode pair;

		public PairWrapper()
		{
		}
	}

	private sealed partial class BracketNode
	{
		/// <summary>
		/// Set from the Unicode category when the node is created; ApplyPairs edits text only for
		/// nodes where this is false.
		/// </summary>
		private bool isOpening;

		private System.Char character;

		/// <summary>
		/// Box holding the bracket; index is the bracket's position within that box's text as read
		/// during collection.
		/// </summary>
		private BoxItem item;

		private int index;

		/// <summary>
		/// Filled by PairWithPrevious when a later bracket of the counterpart kind links to this
		/// node. A null value means the node is unlinked.
		/// </summary>
		private BoxItem matchItem;

		private int matchIndex;

		public BracketNode()
		{
		}
	}
}
