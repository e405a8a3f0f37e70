/*
 * Converts the two list-style position values to and from text using two string-table entries.
 * TryParse compares against the same entries ToString returns, so ToString output parses back to
 * the same value.
 */
using Aspose.Css.Model.Type;
internal sealed class ListStylePositionConverter : EnumConverterBase<Aspose.Css.Model.Type.ListStylePosition> {
    public ListStylePositionConverter() {
    }

    public override string ToString(Aspose.Css.Model.Type.ListStylePosition value) {
        switch (value) {
            case ListStylePosition.Outside:
                return StringTable.GetString(1522939916);
            case ListStylePosition.Inside:
                return StringTable.GetString(1522939929);
            default:
                // Any other enum value, such as an undefined cast, throws ArgumentException.
                throw new System.ArgumentException(StringTable.GetString(1522930929));
        }
    }

    public override bool TryParse(string value, out Aspose.Css.Model.Type.ListStylePosition result) {
        // The input is lowercased before comparison, so matching ignores case. Text that matches
        // neither entry throws ArgumentException, so false is never returned.
        string a = value.ToLower();
        if (a == StringTable.GetString(1522939929)) {
            result = ListStylePosition.Inside;
            return true;
        }

        if (a == StringTable.GetString(1522939916)) {
            result = ListStylePosition.Outside;
            return true;
        }

        throw new System.ArgumentException(StringTable.GetString(1522930929));
    }
}
