/*
 * Parses a compact run of '%' entries into a FontBuilder's pattern, positions, precisions and
 * number styles.
 */
using System.Text;

using ZenbeMex;
using ZenbeMex.XAttr;

/// <exclude/>
internal sealed class NumberFormatParser2
{
	#region Fields
	[LinkAttribute]
	private readonly ChannelWriterBase writer;
	[LinkAttribute]
	private readonly PropertyWriterBase propertyWriter;
	#endregion

	#region Constructors
	internal NumberFormatParser2(ChannelWriterBase writer, PropertyWriterBase propertyWriter)
	{
		this.writer = writer;
		this.propertyWriter = propertyWriter;
	}

	internal static void ParseSpec(FontBuilder pattern, string patternInStr)
	{
		int i = 0;
		int idx = 0;
		StringBuilder formatPattern = new StringBuilder();
		// Each entry uses fixed offsets from its '%': the slot is read at +1, precision at +3,
		// style at +5, and one optional literal at +7; the gaps go unread. Slot '1' appends char
		// 0, and the position stored is the pattern length just after it. Parsing stops at the
		// first character that is not '%'.
		while (i < patternInStr.Length)
		{
			if (patternInStr[i] != '%')
			{
				break;
			}

			i++;// read over '%'
			formatPattern.Append((char)(patternInStr[i] - '1'));
			pattern.GetPositions()[idx] = (byte)formatPattern.Length;

			i += 2; // read over the '1',':'
			pattern.GetPrecisions()[idx] = (patternInStr[i] - '0');

			i += 2;// read over '1',',' /'0'/'2'
			pattern.GetNumberStyles()[idx] = (NumberStyle)(patternInStr[i] - '0');

			i += 2;// read  '1' and ';'
			if (i < patternInStr.Length && patternInStr[i] != '%')
			{
				formatPattern.Append(patternInStr[i]);
				i++;
			}

			idx++;
		}
		pattern.SetPattern(formatPattern.ToString());
	}

	#endregion
}
