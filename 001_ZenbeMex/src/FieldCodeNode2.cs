/// <summary>
/// A block that stands for one field-code marker inside HTML output. Visitors get etyh for a start
/// marker and etyi otherwise. The field code is normalised once per call and then compared with
/// fixed table strings to classify the marker as an index field, a numbered parameter, or one of
/// two special markers. The block never matches text and never merges with neighbours.
/// </summary>
internal sealed class FieldCodeNode2 : BlockBase2 {
    private readonly dxe field;

    internal FieldCodeNode2(dxe field) {
        ArgumentGuard.byjl(field, StringTable.cgza(1247791134));
        this.field = field;
    }

    internal override void AcceptVisitor(HtmlWriter2 writer) {
        if (field.avru()) {
            writer.etyh(this);
        }
        else {
            writer.etyi(this);
        }
    }

    internal override bool Matches(string text, int position) {
        return false;
    }

    internal override bool CanMerge(BlockBase2 other) {
        return false;
    }

    [ZenbeMex.XAttr.xyy] internal string GetFieldCode() {
        // Replaces U+E00B with a space before StripWhitespace, so that character is handled like
        // any other whitespace. Each call recomputes the code.
        return StringHelper.StripWhitespace(field.avrt().Replace('\uE00B', ' ')).ToString();
    }

    internal override string Text() {
        return field.exbb();
    }

    /// <summary>
    /// Accepts only a two-character code that begins with the table prefix, ignoring case. Its
    /// second character is parsed as the index: a second character of 7 gives 7. Any other code, or
    /// a non-numeric second character, gives -1.
    /// </summary>
    internal int GetParameterIndex() {
        if (GetFieldCode().Length == 2 && GetFieldCode().StartsWith(StringTable.cgza(1247024233), System.StringComparison.InvariantCultureIgnoreCase)) {
            int index = FormatHelper.ParseIntOrMin(GetFieldCode().Substring(1));
            if (index != int.MinValue) {
                return index;
            }
        }
        return -1;
    }

    internal bool IsIndexField() {
        return GetFieldCode() == StringTable.cgza(1247024177) || GetParameterIndex() != -1;
    }

    internal bool IsFirstMarker() {
        return GetFieldCode() == StringTable.cgza(1247037764);
    }

    internal bool IsSecondMarker() {
        return GetFieldCode() == StringTable.cgza(1247037744);
    }

    internal override BlockKind2 NodeKind() {
        return BlockKind2.HtmlTag;
    }

    internal override BlockPriority Placement() {
        return BlockPriority.StructuredDocumentTagRun;
    }

    internal bool IsStart() {
        return field.avru();
    }

    internal bool IsEnd() {
        return field.avrv();
    }
}
