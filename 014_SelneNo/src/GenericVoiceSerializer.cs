/*
 * Converts GenericVoice values to and from keyword strings held in the string table, with one
 * string per value so both directions agree.
 */
using Aspose.Css.Model.Type;
using System;

internal sealed class GenericVoiceSerializer : EnumConverterBase<GenericVoice> {
    public GenericVoiceSerializer() {
    }

    public override string ToString(GenericVoice voice) {
        switch (voice) {
            case GenericVoice.Child: {
                return StringTable.GetString(1522941599);
            }
            case GenericVoice.Female: {
                return StringTable.GetString(1522941571);
            }
            case GenericVoice.Male: {
                return StringTable.GetString(1522940278);
            }
        }

        // Values other than Child, Female and Male raise ArgumentException.
        throw new ArgumentException(StringTable.GetString(1522930929));
    }

    public override bool TryParse(string text, out GenericVoice voice) {
        // ToLower uses the current culture and makes the match case-insensitive, so mixed-case
        // keywords still parse.
        string lowered = text.ToLower();
        if (lowered == StringTable.GetString(1522941599)) {
            voice = GenericVoice.Child;
            return true;
        }

        if (lowered == StringTable.GetString(1522941571)) {
            voice = GenericVoice.Female;
            return true;
        }

        if (lowered == StringTable.GetString(1522940278)) {
            voice = GenericVoice.Male;
            return true;
        }

        // Unmatched text throws rather than returning false, so callers never receive a false
        // result from this method.
        throw new ArgumentException(StringTable.GetString(1522928160));
    }
}
