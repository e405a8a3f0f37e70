/*
 * Text element that writes its text with ampersand, less-than, greater-than and no-break space
 * replaced by looked-up strings, copying all other characters as they are. It always renders and
 * can report itself as empty.
 */
using System.Text;

internal sealed class XmlEscapedText : LayoutElement4
{
	private readonly string text;

	private bool isEmpty;

	internal string GetText()
	{
		return text;
	}

	internal XmlEscapedText(string text)
	{
		this.text = text;
	}

	protected override bool ShouldRender(bool check, bool forceEmpty)
	{
		if (!check)
		{
			return true;
		}
		// The empty flag is recomputed only when check is set: it is forced to true, or else taken
		// from CharMap.IsSpaceOnly.
		if (forceEmpty)
		{
			isEmpty = true;
		}
		else
		{
			isEmpty = CharMap.IsSpaceOnly(text, true);
		}
		return true;
	}

	internal override void WriteTo(StringBuilder builder, WriteContext context)
	{
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			switch (c)
			{
			case '&':
				builder.Append(StringTable2.Lookup(-2076957768));
				break;
			case '\u00A0':
				builder.Append(StringTable2.Lookup(-2076195167));
				break;
			case '<':
				builder.Append(StringTable2.Lookup(-2076957772));
				break;
			case '>':
				builder.Append(StringTable2.Lookup(-2076957791));
				break;
			default:
				builder.Append(c);
				break;
			}
		}
	}

	internal override bool IsBreakable()
	{
		return false;
	}

	internal override bool IsEmptyNode()
	{
		return isEmpty;
	}
}
