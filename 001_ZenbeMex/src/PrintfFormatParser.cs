/// <summary>
/// ParseFormatString reads repeated segments that begin with %. For each level it appends the
/// character after % minus 49 to the text and records the new text length as that level's position.
/// It stores the digits three and five characters after % (each minus 48) as the level value and
/// number style, and appends one following non-% character as literal text. Parsing stops at the
/// first segment that does not start with %.
/// </summary>
internal sealed class PrintfFormatParser {
	[ZenbeMex.XAttr.ReferenceField]
	private readonly ElementVisitor2 visitor;
	[ZenbeMex.XAttr.ReferenceField]
	private readonly TargetStream target;
	internal PrintfFormatParser(ElementVisitor2 visitor, TargetStream target) {
		this.visitor = visitor;
		this.target = target;
	}
	internal static void ParseFormatString(ListFormat2 format, string pattern) {
		int position = 0;
		int level = 0;
		System.Text.StringBuilder text = new System.Text.StringBuilder();
		while (position < pattern.Length) {
			if (pattern[position] != '%') {
				break;
			}
			position++;
			text.Append((char)(pattern[position] - 49));
			format.GetPositions()[level] = (byte)text.Length;
			position += 2;
			format.GetLevels()[level] = pattern[position] - 48;
			position += 2;
			format.GetStyles()[level] = (ZenbeMex.NumberStyle)(pattern[position] - 48);
			position += 2;
			if (position < pattern.Length && pattern[position] != '%') {
				text.Append(pattern[position]);
				position++;
			}
			level++;
		}
		format.SetText(text.ToString());
	}
}
