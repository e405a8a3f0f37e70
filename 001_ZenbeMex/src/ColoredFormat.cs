/// <summary>
/// Holds a character format, a paragraph format and a shading color through plain get/set pairs
/// with no checks. Until they are set, the values are null and default(Color), which is
/// Color.Empty.
/// </summary>
internal sealed class ColoredFormat : RecordBase3 {
	private CharacterFormat charFormat;
	private ParagraphFormat3 paragraphFormat;
	private System.Drawing.Color shadingColor;

	public ColoredFormat() {
	}

	internal CharacterFormat GetCharFormat() {
		return charFormat;
	}

	internal void SetCharFormat(CharacterFormat value) {
		charFormat = value;
	}

	internal ParagraphFormat3 GetParagraphFormat() {
		return paragraphFormat;
	}

	internal void SetParagraphFormat(ParagraphFormat3 value) {
		paragraphFormat = value;
	}

	internal System.Drawing.Color GetShadingColor() {
		return shadingColor;
	}

	internal void SetShadingColor(System.Drawing.Color value) {
		shadingColor = value;
	}
}
