/// <summary>
/// Maps Kind values to and from fixed text codes. Encode throws ArgumentException for anything
/// other than None, Open or Closed. TryParse returns true on a match but throws ArgumentException
/// rather than returning false for unrecognised text.
/// </summary>
internal sealed class KindConverter : EnumConverterBase<Kind> {
    public override string Encode(Kind a) {
        switch (a) {
            case Kind.None:
                return ResourceStrings2.GetString(-923331340);
            case Kind.Open:
                return ResourceStrings2.GetString(-923517810);
            case Kind.Closed:
                return ResourceStrings2.GetString(-923517806);
            default:
                throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }

    public override bool TryParse(string a, out Kind b) {
        // Culture-sensitive lower-casing; a null argument throws NullReferenceException here.
        string text = a.ToLower();
        if (text == ResourceStrings2.GetString(-923331340)) {
            b = Kind.None;
            return true;
        }
        if (text == ResourceStrings2.GetString(-923517810)) {
            b = Kind.Open;
            return true;
        }
        if (text == ResourceStrings2.GetString(-923517806)) {
            b = Kind.Closed;
            return true;
        }
        throw new System.ArgumentException(ResourceStrings2.GetString(-923431729));
    }
}
