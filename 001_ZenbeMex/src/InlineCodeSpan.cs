/*
 * Models an inline code span fenced by a run of backticks: it never matches text itself, can swap
 * itself for escaped plain text, and writes its base content between tags.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class InlineCodeSpan : Inline3
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string _backticks;

	internal InlineCodeSpan(int tickCount)
	{
		// A tickCount of zero gives an empty fence, and a negative count throws.
		_backticks = new string('`', tickCount);
	}

	internal override bool TryMatchAt(string text, int position)
	{
		return false;
	}

	internal override bool ReplaceWithText(BlockBase2 block)
	{
		string text = BlockClassifier.EscapeText(block.Content());
		ReplaceWith(new TextItem(text));
		return true;
	}

	internal override void Accept(HtmlWriter2 writer)
	{
		writer.WriteStartTag(this);
		// Writes the base content, not the fenced Content, so the backticks stay out of the
		// output.
		writer.GetWriter().Write(base.Content());
		writer.WriteEndTag(this);
	}

	[SpecialName]
	internal override BlockKind2 Kind()
	{
		return BlockKind2.InlineCode;
	}

	[SpecialName]
	internal override BlockPriority Category()
	{
		return BlockPriority.Inline;
	}

	[SpecialName]
	internal override string Content()
	{
		// Passes the fence, the base content and the fence again to a format string taken from the
		// string table.
		return string.Format(StringTable.GetString(1247179131), _backticks, base.Content(), _backticks);
	}

	internal int TickCount()
	{
		return _backticks.Length;
	}
}
