/// <summary>
/// Maps the six State values (Spline, Bezier, NURBS, Arc, Ellipse, Line) to and from fixed text
/// codes. Encode throws ArgumentException for any other value. TryParse lower-cases its input and
/// tests the codes in the same order. It returns true on the first match and throws
/// ArgumentException, not false, when none matches.
/// </summary>
internal sealed class StateConverter : EnumConverterBase<State> {
    public override string Encode(State a) {
        switch (a) {
            case State.Spline:
                return ResourceStrings2.GetString(-923524735);
            case State.Bezier:
                return ResourceStrings2.GetString(-923524705);
            case State.NURBS:
                return ResourceStrings2.GetString(-923524760);
            case State.Arc:
                return ResourceStrings2.GetString(-923524742);
            case State.Ellipse:
                return ResourceStrings2.GetString(-923524845);
            case State.Line:
                return ResourceStrings2.GetString(-923524379);
            default:
                throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }

    public override bool TryParse(string a, out State b) {
        // Culture-sensitive lower-casing; a null argument throws NullReferenceException here,
        // before any comparison.
        string text = a.ToLower();
        if (text == ResourceStrings2.GetString(-923524735)) {
            b = State.Spline;
            return true;
        }
        if (text == ResourceStrings2.GetString(-923524705)) {
            b = State.Bezier;
            return true;
        }
        if (text == ResourceStrings2.GetString(-923524760)) {
            b = State.NURBS;
            return true;
        }
        if (text == ResourceStrings2.GetString(-923524742)) {
            b = State.Arc;
            return true;
        }
        if (text == ResourceStrings2.GetString(-923524845)) {
            b = State.Ellipse;
            return true;
        }
        if (text == ResourceStrings2.GetString(-923524379)) {
            b = State.Line;
            return true;
        }
        // Reached only when none of the six codes matched the lower-cased text.
        throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
    }
}
