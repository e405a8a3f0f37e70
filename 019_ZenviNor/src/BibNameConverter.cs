/*
 * Converts between four bib values and keyword strings, in both directions. Encode picks a
 * resource string for each value. TryParse lowercases its input and checks it against the same
 * four strings in the same order, so an encoded keyword parses back only if its resource string is
 * already lowercase.
 */
using System;

internal sealed class BibNameConverter : EnumConverterBase<bib> {
    public override string Encode(bib a) {
        bib b = a;
        switch (b) {
            // Any bib value other than the four listed members throws here instead of producing a
            // keyword.
            default: throw new ArgumentException(ResourceStrings2.GetString(-923334613));
            case bib.asxo: return ResourceStrings2.GetString(-923524676);
            case bib.asxp: return ResourceStrings2.GetString(-923331340);
            case bib.asxq: return ResourceStrings2.GetString(-923331336);
            case bib.asxr: return ResourceStrings2.GetString(-923326288);
        }
    }
    public override bool TryParse(string a, out bib b) {
        // ToLower uses the current culture, so only the input is normalised; the resource strings
        // are compared exactly as returned.
        string c = a.ToLower();
        if (c == ResourceStrings2.GetString(-923524676)) {
            b = bib.asxo;
            return true;
        }
        if (c == ResourceStrings2.GetString(-923331340)) {
            b = bib.asxp;
            return true;
        }
        if (c == ResourceStrings2.GetString(-923331336)) {
            b = bib.asxq;
            return true;
        }
        if (c == ResourceStrings2.GetString(-923326288)) {
            b = bib.asxr;
            return true;
        }
        // An unknown keyword returns false; a null input throws earlier at ToLower.
        b = default(bib);
        return false;
    }
}
