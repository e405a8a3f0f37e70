/// <summary>
/// Maps Mode3 values to and from fixed text codes. Encode throws ArgumentException for anything
/// other than None, Vertex or Fit. TryParse lower-cases its input and compares it with the same
/// codes. It throws ArgumentException for unrecognised text instead of returning false.
/// </summary>
internal sealed class ModeConverter6 : EnumConverterBase<Mode3> {
    public override string Encode(Mode3 a) {
        switch (a) {
            case Mode3.None:
                return ResourceStrings2.GetString(-923434261);
            case Mode3.Vertex:
                return ResourceStrings2.GetString(-923514702);
            case Mode3.Fit:
                return ResourceStrings2.GetString(-923514750);
            default:
                throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }

    public override bool TryParse(string a, out Mode3 b) {
        // Culture-sensitive lower-casing; a null argument throws NullReferenceException here.
        string text = a.ToLower();
        if (text == ResourceStrings2.GetString(-923434261)) {
            b = Mode3.None;
            return true;
        }
        if (text == ResourceStrings2.GetString(-923514702)) {
            b = Mode3.Vertex;
            return true;
        }
        if (text == ResourceStrings2.GetString(-923514750)) {
            b = Mode3.Fit;
            return true;
        }
        throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
    }
}
