/*
 * Recognizes the start of a bullet list item at a given position in a line and reports the column
 * where the item's content begins. Marker reading comes from the base class through TryReadMarker,
 * and this class adds the bullet checks and accepts '-', '+' and '*' through IsBulletMarker.
 */
using System;

internal sealed class BulletListItemParser : ListItemParserBase
{
	public BulletListItemParser()
	{
	}

	internal override bool TryStartItem(string line, int position)
	{
		if (!TryReadMarker(line, position))
		{
			return false;
		}
		if (MarkerText().Length == 0)
		{
			return false;
		}
		// Markers indented four or more columns do not start an item.
		if (Indent() > 3)
		{
			return false;
		}
		// A marker that stops before the end of the line must end in whitespace; a marker that
		// runs to the end of the line skips this check.
		if (position + MarkerText().Length < line.Length && !char.IsWhiteSpace(MarkerText()[MarkerText().Length - 1]))
		{
			return false;
		}
		SetListType(MarkdownListType.Bullet);
		SetMarkerKind(BlockClassifier.Classify(MarkerText()[0]));
		return true;
	}

	protected override bool IsBulletMarker(char c)
	{
		switch (c)
		{
		case '-':
		case '+':
		case '*':
			return true;
		default:
			return false;
		}
	}

	internal override int ContentIndent
	{
		get
		{
			// Padding counts as at least 2. Example: Indent 1 and Padding 1 give 3, and a first
			// paragraph child with 2 leading spaces makes it 5. An indented-code first child adds
			// nothing.
			int indent = Indent() + Math.Max(2, Padding());
			if (!IsEmpty() && this[0].Kind != BlockKind2.IndentedCode)
			{
				indent += this[0].LeadingSpaces();
			}
			return indent;
		}
	}

	internal override BlockKind2 Kind => BlockKind2.BulletListItem;

	protected override int Priority => 1;
}
