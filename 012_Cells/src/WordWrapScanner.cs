/// <summary>
/// Consumes one piece of a text run into its TextBlock, leaves the rest in value and always returns
/// Break. CR, LF and &amp; stop before that character, flushing pending text and restoring the wrap
/// mode. Left-to-right text breaks at a space, a hyphen or a character in the ranges IsCjkCharacter
/// tests, flushing the word so far and then the break character alone. Right-to-left text keeps
/// accumulating until a space or hyphen arrives once the measured width exceeds indentPoints.
/// Reaching the end flushes and empties value.
/// </summary>
internal sealed class WordWrapScanner : TagParserBase
{
	public WordWrapScanner(TextBlock block)
	{
		this.Cache = block;
	}

	public override ParseResult ConsumePrefix(ref string value)
	{
		for (int i = 0; i < value.Length; i++)
		{
			char c = value[i];
			switch (c)
			{
			case '\n':
			case '\r':
				this.Cache.FlushPending();
				this.Cache.currentMode = this.Cache.wrapMode;
				value = value.Substring(i);
				return ParseResult.Break;
			case '&':
				this.Cache.FlushPending();
				this.Cache.currentMode = this.Cache.wrapMode;
				value = value.Substring(i);
				return ParseResult.Break;
			default:
				if (this.Cache.isRightToLeft)
				{
					TextBlock obj = this.Cache;
					string text = obj.pendingText;
					char c2 = value[i];
					obj.pendingText = string.Concat(text, c2.ToString());
					if (value[i] == '-' || value[i] == ' ')
					{
						if (SpreadsheetHelpers.MeasureTextBounds(this.Cache.pendingText, this.Cache.textRun, this.Cache.lineSpacing).Width > this.Cache.indentPoints)
						{
							this.Cache.FlushPending();
							this.Cache.currentMode = this.Cache.wrapMode;
							// The break character is dropped, and a fixed prefix is put before the
							// remainder.
							value = StringPool.Lookup(-187721542) + value.Substring(i + 1);
							return ParseResult.Break;
						}
					}
				}
				else
				{
					if (value[i] == '-' || value[i] == ' ' || WordWrapScanner.IsCjkCharacter(value[i]))
					{
						this.Cache.FlushPending();
						TextBlock obj = this.Cache;
						c = value[i];
						obj.pendingText = c.ToString();
						this.Cache.FlushPending();
						value = value.Substring(i + 1);
						return ParseResult.Break;
					}
					TextBlock obj2 = this.Cache;
					string text2 = obj2.pendingText;
					c = value[i];
					obj2.pendingText = string.Concat(text2, c.ToString());
				}
				break;
			}
		}
		this.Cache.FlushPending();
		value = string.Empty;
		return ParseResult.Break;
	}

	private static bool IsCjkCharacter(char c)
	{
		bool result;
		if (c >= '\u2E80' && c <= '\u9FFF')
		{
			result = true;
		}
		else if (c >= '\uF900' && c <= '\uFAFF')
		{
			result = true;
		}
		else if (c >= '\uFF00' && c <= '\uFFEF')
		{
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}
}
