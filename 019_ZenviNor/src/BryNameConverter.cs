/*
 * Maps the four bry values to keyword strings and parses them back. TryParse lowercases its input
 * and tests the four resource strings that Encode returns, in the same order. A keyword that
 * Encode produced parses back only when its resource string is lowercase.
 */
using System;

internal sealed class BryNameConverter : EnumConverterBase<bry> {
    public override string Encode(bry a) {
        bry b = a;
        switch (b) {
            // Values outside the four named members have no keyword and throw an
            // ArgumentException.
            default: throw new ArgumentException(ResourceStrings2.GetString(-923334613));
            case bry.aunz: return ResourceStrings2.GetString(-923304159);
            case bry.auoa: return ResourceStrings2.GetString(-923519822);
            case bry.aunx: return ResourceStrings2.GetString(-923353367);
            case bry.auny: return ResourceStrings2.GetString(-923353346);
        }
    }
    public override bool TryParse(string a, out bry b) {
        // Lowercasing uses the current culture and affects only the input, not the stored
        // keywords.
        string c = a.ToLower();
        if (c == ResourceStrings2.GetString(-923304159)) {
            b = bry.aunz;
            return true;
        }
        if (c == ResourceStrings2.GetString(-923519822)) {
            b = bry.auoa;
            return true;
        }
        if (c == ResourceStrings2.GetString(-923353367)) {
            b = bry.aunx;
            return true;
        }
        if (c == ResourceStrings2.GetString(-923353346)) {
            b = bry.auny;
            return true;
        }
        // An unknown keyword returns false, and a null input throws at ToLower.
        b = default(bry);
        return false;
    }
}
