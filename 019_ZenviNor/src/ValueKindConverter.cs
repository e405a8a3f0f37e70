/// <summary>
/// Converts between ValueKind9 and resource-string names in both directions. Encode returns the
/// name for each of the ten listed kinds and throws ArgumentException for any other value. TryParse
/// lowercases the input, switches on its FNV hash to find a candidate kind, then confirms with an
/// exact string comparison. It never returns false: an unmatched name throws the same
/// ArgumentException as Encode.
/// </summary>
internal sealed class ValueKindConverter : EnumConverterBase<ValueKind9> {
    /// <summary>
    /// Each case returns the same resource id that TryParse compares against, so a kind survives
    /// encoding then parsing when its name is lowercase.
    /// </summary>
    public override string Encode(ValueKind9 value) {
        switch (value) {
            case ValueKind9.Unknown:
                return ResourceStrings2.GetString(-923434261);
            case ValueKind9.Boolean:
                return ResourceStrings2.GetString(-923518268);
            case ValueKind9.Integer:
                return ResourceStrings2.GetString(-923518264);
            case ValueKind9.Long:
                return ResourceStrings2.GetString(-923518244);
            case ValueKind9.Float:
                return ResourceStrings2.GetString(-923518304);
            case ValueKind9.Double:
                return ResourceStrings2.GetString(-923518284);
            case ValueKind9.String:
                return ResourceStrings2.GetString(-923518333);
            case ValueKind9.Date:
                return ResourceStrings2.GetString(-923518319);
            case ValueKind9.Time:
                return ResourceStrings2.GetString(-923518368);
            case ValueKind9.Binary:
                return ResourceStrings2.GetString(-923523156);
            default:
                // Values outside the ten named members, such as a cast integer, land here.
                throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }

    public override bool TryParse(string text, out ValueKind9 result) {
        // ToLower uses the current culture, and a null text throws here. A match needs the
        // lowercased input to equal the stored name exactly, so a stored name with capitals can
        // never match.
        string lower = text.ToLower();
        // The hash only narrows the choice; each case still compares the full string, so a
        // different text with a colliding hash falls through to the exception.
        switch (Fnv1aHasher2.ComputeFnvHash(lower)) {
            case 3867909202u:
                // If the text differs from the name in its hash case, the case breaks and no other
                // case is tried.
                if (lower == ResourceStrings2.GetString(-923434261)) {
                    result = ValueKind9.Unknown;
                    return true;
                }

                break;
            case 1265677394u:
                if (lower == ResourceStrings2.GetString(-923518268)) {
                    result = ValueKind9.Boolean;
                    return true;
                }

                break;
            case 1382282084u:
                if (lower == ResourceStrings2.GetString(-923518264)) {
                    result = ValueKind9.Integer;
                    return true;
                }

                break;
            case 1331802132u:
                if (lower == ResourceStrings2.GetString(-923518244)) {
                    result = ValueKind9.Long;
                    return true;
                }

                break;
            case 3245877721u:
                if (lower == ResourceStrings2.GetString(-923518304)) {
                    result = ValueKind9.Float;
                    return true;
                }

                break;
            case 2820780075u:
                if (lower == ResourceStrings2.GetString(-923518284)) {
                    result = ValueKind9.Double;
                    return true;
                }

                break;
            case 1798420674u:
                if (lower == ResourceStrings2.GetString(-923518333)) {
                    result = ValueKind9.String;
                    return true;
                }

                break;
            case 3165902069u:
                if (lower == ResourceStrings2.GetString(-923518319)) {
                    result = ValueKind9.Date;
                    return true;
                }

                break;
            case 2572114527u:
                if (lower == ResourceStrings2.GetString(-923518368)) {
                    result = ValueKind9.Time;
                    return true;
                }

                break;
            case 471128909u:
                if (lower == ResourceStrings2.GetString(-923523156)) {
                    result = ValueKind9.Binary;
                    return true;
                }

                break;
        }

        // Reached after any break or an unmatched hash; result is never assigned on this path
        // because the method throws.
        throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
    }
}
