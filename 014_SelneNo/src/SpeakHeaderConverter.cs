/*
 * Converts SpeakHeader values to and from the keyword strings in the string table, handling only
 * Once and Always.
 */
using SpeakHeader = Aspose.Css.Model.Type.SpeakHeader;

internal sealed class SpeakHeaderConverter : EnumConverterBase<SpeakHeader> {
    public SpeakHeaderConverter() {
    }
    public override string ToString(SpeakHeader value) {
        switch (value) {
        case SpeakHeader.Once:
            return StringTable.GetString(1522938239);
        case SpeakHeader.Always:
            return StringTable.GetString(1522927183);
        default:
            // Any other enum value throws ArgumentException.
            throw new System.ArgumentException(StringTable.GetString(1522930929));
        }
    }
    public override bool TryParse(string val, out SpeakHeader result) {
        // Input is lowercased with the current culture before comparison; a null val throws
        // NullReferenceException.
        string i = val.ToLower();
        if (i == StringTable.GetString(1522938239)) {
            result = SpeakHeader.Once;
            return true;
        }
        if (i == StringTable.GetString(1522927183)) {
            result = SpeakHeader.Always;
            return true;
        }
        // When neither keyword matches, ArgumentException is thrown with a message key different
        // from the one ToString uses, and false is never returned.
        throw new System.ArgumentException(StringTable.GetString(1522928160));
    }
}
