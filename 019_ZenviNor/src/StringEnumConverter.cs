/// <summary>
/// Converts ValueKind to and from strings in the resource table. Encode and TryParse use the same
/// four resource keys. TryParse lowercases its input before comparing, so a value round-trips only
/// while the stored strings are already lowercase.
/// </summary>
internal sealed class StringEnumConverter : EnumConverterBase<ValueKind> {
    public override string Encode(ValueKind value) {
        switch (value) {
        case ValueKind.First:
            return ResourceStrings2.GetString(-923398808);
        case ValueKind.Second:
            return ResourceStrings2.GetString(-923517706);
        case ValueKind.Third:
            return ResourceStrings2.GetString(-923517703);
        case ValueKind.None:
            return ResourceStrings2.GetString(-923434261);
        default:
            throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }
    public override bool TryParse(string text, out ValueKind value) {
        // Uses the current culture's lowercasing; null text throws NullReferenceException here.
        string lower = text.ToLower();
        if (lower == ResourceStrings2.GetString(-923398808)) {
            value = ValueKind.First;
            return true;
        } else if (lower == ResourceStrings2.GetString(-923517706)) {
            value = ValueKind.Second;
            return true;
        } else if (lower == ResourceStrings2.GetString(-923517703)) {
            value = ValueKind.Third;
            return true;
        } else if (lower == ResourceStrings2.GetString(-923434261)) {
            value = ValueKind.None;
            return true;
        } else {
            // Unmatched text throws ArgumentException, so this method returns true or throws and
            // never returns false.
            throw new System.ArgumentException(ResourceStrings2.GetString(-923431729));
        }
    }
}
