/*
 * Serializes button form fields. Accepts selects GarmenixButton nodes, WriteFormFieldDetails and
 * FinishFormField store a string, a size and a font under three keys, and ReadFormFieldDetails
 * reads the same keys back through the aopt overloads.
 */
using Aspose.Rendering;

internal sealed class ButtonFieldConverter : FormFieldXmlWriter {

	public ButtonFieldConverter(
	) {
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override string GetTagName(
	) {
		return StringTable.DecodeString(2109716766);
	}

	public override bool Accepts(
		GarmenixNode node
	) {
		return node is GarmenixButton;
	}

	protected override void WriteFormFieldDetails(
		GarmenixFormField field,
		StreamBackedSource2 target
	) {
		target.GetCache().ajwz(StringTable.DecodeString(2109716747), ((GarmenixButton)field).avou());
	}

	protected override void FinishFormField(
		GarmenixFormField field,
		StreamBackedSource2 target
	) {
		GarmenixButton button = (GarmenixButton)field;
		// These two keys match the size and font keys read in ReadFormFieldDetails.
		target.GetCache().ajwy(StringTable.DecodeString(2109502314), button.aopt());
		target.GetCache().ajwy(StringTable.DecodeString(2109502744), button.avov());
	}

	protected override void ReadFormFieldDetails(
		GarmenixFormField field,
		NodeValueParser parser
	) {
		GarmenixButton button = field as GarmenixButton;
		
		string text;
		// Each value is applied only when its key is present, so a missing entry leaves the
		// button's own value.
		if (parser.TryGetString(StringTable.DecodeString(2109716747), out text)) {
			button.aopt(text);
		}
		
		System.Drawing.SizeF size;
		if (parser.TryGetSizeF(StringTable.DecodeString(2109502314), out size)) {
			button.aopt(size);
		}
		
		TextFontMetrics font;
		if (parser.TryGetFont(StringTable.DecodeString(2109502744), out font)) {
			button.aopt(font);
		}
	}

	protected override GarmenixFormField CreateFormField(
	) {
		return new GarmenixButton();
	}
}
