/// <summary>
/// Scans a block's text for emphasis, code-span and strikethrough markers. Open or closed flags are
/// kept in fields, and the inherited czoo() count grows each time a marker closes;
/// HasUnclosedMarkers returns true once that count is positive. The flags carry over between calls
/// unless source.cqbl() is true, and Reset leaves the count alone. A character equal to the one
/// before it is skipped, so a run such as "**" is handled once, at its first character.
/// </summary>
internal sealed class MarkupEmphasisValidator : MarkupScannerBase
{
	private bool isInAsteriskEmphasis;

	private bool isInUnderscoreEmphasis;

	private bool isInCodeSpan;

	private bool isInStrikethrough;

	public MarkupEmphasisValidator()
	{
	}

	protected override bool HasUnclosedMarkers(Source source)
	{
		if (source.cqbl())
		{
			Reset();
		}
		char previous = '\0';
		for (int i = 0; i < source.cqbk().Length; i++)
		{
			char current = source.cqbk()[i];
			if (current == previous)
			{
				continue;
			}
			switch (current)
			{
			case '`':
				if (isInCodeSpan)
				{
					int count = czoo();
					czoo(count + 1);
				}
				isInCodeSpan = !isInCodeSpan;
				break;
			case '~':
				if (isInStrikethrough)
				{
					int count = czoo();
					czoo(count + 1);
				}
				isInStrikethrough = !isInStrikethrough;
				break;
			case '*':
				// Skipped only when preceded by '/' or '\' and followed by '.'; a closer needs
				// non-whitespace before it, an opener non-whitespace after it.
				if ((previous != '/' && previous != '\\') || i + 1 >= source.cqbk().Length || source.cqbk()[i + 1] != '.')
				{
					if (isInAsteriskEmphasis)
					{
						if (!char.IsWhiteSpace(previous))
						{
							int end;
							for (end = i; end < source.cqbk().Length && source.cqbk()[end] == '*'; end++)
							{
							}
							// Counts the whole run from i, so "***" adds 2 while "*" or "**" adds
							// 1.
							int spanCount = ((end - i > 2) ? 2 : 1);
							czoo(czoo() + spanCount);
							isInAsteriskEmphasis = false;
						}
					}
					else if (i + 1 < source.cqbk().Length && !char.IsWhiteSpace(source.cqbk()[i + 1]))
					{
						isInAsteriskEmphasis = true;
					}
				}
				break;
			case '_':
			{
				int closingIndex = StringHelper.brpr(source.cqbk(), '_', i + 1);
				char after = ((closingIndex == -1) ? '\0' : source.cqbk()[closingIndex]);
				if (!MarkdownHelpers.AreBothAlphanumeric(previous, after))
				{
					if (isInUnderscoreEmphasis)
					{
						if (closingIndex == -1)
						{
							closingIndex = source.cqbk().Length;
						}
						int spanCount2 = ((closingIndex - i > 2) ? 2 : 1);
						czoo(czoo() + spanCount2);
					}
					isInUnderscoreEmphasis = !isInUnderscoreEmphasis;
				}
				break;
			}
			}
			previous = current;
		}
		return czoo() > 0;
	}

	protected override RuleCategory GetOpenKind()
	{
		return RuleCategory.Inline;
	}

	protected override EndKind GetCloseKind()
	{
		return EndKind.Paragraph;
	}

	private void Reset()
	{
		isInAsteriskEmphasis = false;
		isInUnderscoreEmphasis = false;
		isInCodeSpan = false;
		isInStrikethrough = false;
	}
}
