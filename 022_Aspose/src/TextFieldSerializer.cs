/*
 * Writes and reads GarmenixTextField properties for the form-field writer. WriteFormFieldDetails
 * stores five values and FinishFormField four more into source.GetCache() under keys from
 * StringTable. ReadFormFieldDetails reads the same nine keys back into the field's overloaded aord
 * and aore setters, and the parsed type picks the overload. A key must keep the same id and value
 * type on both sides, or a written value is not read back.
 */
using Aspose.Rendering;
using System.Drawing;

internal sealed class TextFieldSerializer : FormFieldXmlWriter {
    public TextFieldSerializer() {
    }
    protected override string GetTagName() {
        return StringTable.DecodeString(2109717927);
    }
    /// <summary>
    /// Only text field nodes are accepted; the overrides below cast with as and would get null for
    /// any other field type.
    /// </summary>
    public override bool Accepts(GarmenixNode node) {
        return node is GarmenixTextField;
    }
    protected override void WriteFormFieldDetails(GarmenixFormField field, StreamBackedSource2 source) {
        GarmenixTextField garmenixTextField = (field as GarmenixTextField);
        source.GetCache().ajwy(StringTable.DecodeString(2109717975), garmenixTextField.aord());
        // This value alone is written through ajwz, and the reading side fetches its key with
        // TryGetInt32.
        source.GetCache().ajwz(StringTable.DecodeString(2109717956), garmenixTextField.avqj());
        source.GetCache().ajwy(StringTable.DecodeString(2109718004), garmenixTextField.avqn());
        source.GetCache().ajwy(StringTable.DecodeString(2109717988), garmenixTextField.avqp());
        source.GetCache().ajwy(StringTable.DecodeString(2109717786), garmenixTextField.avqo());
    }
    protected override void FinishFormField(GarmenixFormField field, StreamBackedSource2 source) {
        GarmenixTextField garmenixTextField = (field as GarmenixTextField);
        source.GetCache().ajwy(StringTable.DecodeString(2109502314), garmenixTextField.avqm());
        source.GetCache().ajwy(StringTable.DecodeString(2109655362), garmenixTextField.avqk());
        source.GetCache().ajwy(StringTable.DecodeString(2109717771), garmenixTextField.aore());
        source.GetCache().ajwy(StringTable.DecodeString(2109502744), garmenixTextField.avql());
    }
    /// <summary>
    /// Each key is optional: a setter runs only when its Try call succeeds, so missing entries
    /// leave the field's values unchanged. The keys are read in a different order from the writing
    /// order, which does not matter because each value is requested by its key.
    /// </summary>
    protected override void ReadFormFieldDetails(GarmenixFormField field, NodeValueParser parser) {
        GarmenixTextField garmenixTextField = (field as GarmenixTextField);
        bool flag;
        if (parser.TryGetBoolean(StringTable.DecodeString(2109717975), out flag)) {
            garmenixTextField.aord(flag);
        }
        int number;
        if (parser.TryGetInt32(StringTable.DecodeString(2109717956), out number)) {
            garmenixTextField.aord(number);
        }
        RgbColor color;
        if (parser.TryGetId(StringTable.DecodeString(2109718004), out color)) {
            garmenixTextField.aord(color);
        }
        bool secondFlag;
        if (parser.TryGetBoolean(StringTable.DecodeString(2109717988), out secondFlag)) {
            garmenixTextField.aore(secondFlag);
        }
        float size;
        if (parser.TryGetSingle(StringTable.DecodeString(2109717786), out size)) {
            garmenixTextField.aord(size);
        }
        SizeF extent;
        if (parser.TryGetSizeF(StringTable.DecodeString(2109502314), out extent)) {
            garmenixTextField.aord(extent);
        }
        string text;
        if (parser.TryGetStringOrEmpty(StringTable.DecodeString(2109655362), out text)) {
            garmenixTextField.aord(text);
        }
        string secondText;
        if (parser.TryGetStringOrEmpty(StringTable.DecodeString(2109717771), out secondText)) {
            garmenixTextField.aore(secondText);
        }
        TextFontMetrics font;
        if (parser.TryGetFont(StringTable.DecodeString(2109502744), out font)) {
            garmenixTextField.aord(font);
        }
    }
    protected override GarmenixFormField CreateFormField() {
        return new GarmenixTextField();
    }
}
