/*
 * Converts two pcf values to keyword strings and back. Encode throws for anything else. TryParse
 * lowercases its input before comparing it with the same two resource strings, so parsing is
 * case-insensitive only on the input side.
 */
using System;

internal sealed class PcfNameConverter : EnumConverterBase<pcf> {
    public override string Encode(pcf a) {
        pcf b = a;
        switch (b) {
            default: throw new ArgumentException(ResourceStrings2.GetString(-923334613));
            case pcf.ofhp: return ResourceStrings2.GetString(-923326364);
            case pcf.pnp: return ResourceStrings2.GetString(-923326359);
        }
    }
    public override bool TryParse(string a, out pcf b) {
        string c = a.ToLower();
        if (c == ResourceStrings2.GetString(-923326364)) {
            b = pcf.ofhp;
            return true;
        }
        if (c == ResourceStrings2.GetString(-923326359)) {
            b = pcf.pnp;
            return true;
        }
        // Unknown keywords return false.
        b = default(pcf);
        return false;
    }
}
