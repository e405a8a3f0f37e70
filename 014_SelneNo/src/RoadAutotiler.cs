/// <summary>
/// Resolver whose GetBreakKind reports CssProperty2.Azimuth. It is inherited, defaults to a list
/// holding auak, and maps twelve keyword strings to value constants through a static lookup table.
/// Resolve gathers base.Resolve results for a node and its chain of first children into one list,
/// and ResolveValue turns such a list into an angle in degrees, with auap moving front positions to
/// the back.
/// </summary>
internal sealed class RoadAutotiler : ValueResolver {

    private static NamedDictionary<ValueCodeBase> lookupTable;


    static RoadAutotiler(
        ) {
        // Filled once in the static constructor and shared by every instance through
        // GetLookupTable.
        lookupTable = new NamedDictionary<ValueCodeBase>();
        lookupTable.Set(StringTable.GetString(1522926594), CssValues.CssValueSet.auag);
        lookupTable.Set(StringTable.GetString(1522926834), CssValues.CssValueSet.auah);
        lookupTable.Set(StringTable.GetString(1522928303), CssValues.CssValueSet.auai);
        lookupTable.Set(StringTable.GetString(1522926819), CssValues.CssValueSet.auaj);
        lookupTable.Set(StringTable.GetString(1522928372), CssValues.CssValueSet.auak);
        lookupTable.Set(StringTable.GetString(1522926813), CssValues.CssValueSet.aual);
        lookupTable.Set(StringTable.GetString(1522928272), CssValues.CssValueSet.auam);
        lookupTable.Set(StringTable.GetString(1522926798), CssValues.CssValueSet.auan);
        lookupTable.Set(StringTable.GetString(1522926782), CssValues.CssValueSet.auao);
        lookupTable.Set(StringTable.GetString(1522938317), CssValues.CssValueSet.auap);
        lookupTable.Set(StringTable.GetString(1522926761), CssValues.CssValueSet.auaq);
        lookupTable.Set(StringTable.GetString(1522926745), CssValues.CssValueSet.auar);
    }

    public RoadAutotiler(
        ) {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() {
        return StringTable.GetString(1522936895);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 GetBreakKind() {
        return CssProperty2.Azimuth;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInherited() {
        return true;
    }

    public override ValueCodeBase GetDefaultValue() {
        ValueList posable = new ValueList();
        posable.ckhk(CssValues.CssValueSet.auak);
        return posable;
    }

    public override NamedDictionary<ValueCodeBase> GetLookupTable() {
        return lookupTable;
    }

    public override ValueCodeBase Resolve(INodeTree node, StyleResolver resolver) {
        ValueList values = new ValueList();
        // Follows first children only, so for node, child and grandchild the list holds three
        // results in that order, and siblings are never visited.
        do {
            values.ckhk(base.Resolve(node, resolver));
            node = node.GetFirstChild();
        }
        while (node != null);
        return values;
    }

    public override ValueCodeBase ResolveValue(StyleNode node, StyleResolver resolver, string propertyName, StyleScope scope, ValueCodeBase value, int index) {
        ValueCodeBase posable2;
        // When bmne(index) is true the value passes through unchanged. Otherwise value must be a
        // ValueList and every item other than auap must be a TypedRecord, or the casts throw.
        if (scope.bmne(index)) {
            posable2 = value;
        } else {
            ValueList values = (ValueList)value;
            bool behind = false;
            ValueCodeBase direction = null;
            // auap only sets the behind flag. An item with code 23 becomes direction, with a later
            // one replacing an earlier one, except auaq and auar, which return at once; any other
            // item also returns at once.
            foreach (ValueCodeBase current in values) {
                if (CssValues.CssValueSet.auap == current) {
                    behind = true;
                } else if (((TypedRecord)current).GetCode2() == 23) {
                    if (CssValues.CssValueSet.auaq == current || CssValues.CssValueSet.auar == current) {
                        posable2 = current;
                        return posable2;
                    }
                    direction = current;
                } else {
                    posable2 = current;
                    return posable2;
                }
            }
            // Behind angles mirror the front angle across the side axis, (540 - front) mod 360:
            // auah at 300 becomes 240 and auak at 0 becomes 180. auag at 270 and auao at 90 map
            // onto themselves, so they need no behind case.
            if (direction != null) {
                if (CssValues.CssValueSet.auag == direction) {
                    posable2 = new NumericValue(270f, 11);
                    return posable2;
                }
                if (CssValues.CssValueSet.auah == direction) {
                    posable2 = behind ? new NumericValue(240f, 11) : new NumericValue(300f, 11);
                    return posable2;
                }
                if (CssValues.CssValueSet.auai == direction) {
                    posable2 = behind ? new NumericValue(220f, 11) : new NumericValue(320f, 11);
                    return posable2;
                }
                if (CssValues.CssValueSet.auaj == direction) {
                    posable2 = behind ? new NumericValue(200f, 11) : new NumericValue(340f, 11);
                    return posable2;
                }
                if (CssValues.CssValueSet.auak == direction) {
                    posable2 = behind ? new NumericValue(180f, 11) : new NumericValue(0f, 11);
                    return posable2;
                }
                if (CssValues.CssValueSet.aual == direction) {
                    posable2 = behind ? new NumericValue(160f, 11) : new NumericValue(20f, 11);
                    return posable2;
                }
                if (CssValues.CssValueSet.auam == direction) {
                    posable2 = behind ? new NumericValue(140f, 11) : new NumericValue(40f, 11);
                    return posable2;
                }
                if (CssValues.CssValueSet.auan == direction) {
                    posable2 = behind ? new NumericValue(120f, 11) : new NumericValue(60f, 11);
                    return posable2;
                }
                if (CssValues.CssValueSet.auao == direction) {
                    posable2 = new NumericValue(90f, 11);
                    return posable2;
                }
            }
            // A list with no direction, such as auap alone, comes back unchanged.
            posable2 = value;
        }
        return posable2;
    }
}
