/*
 * Resolves an object-position value into a ValueList of a horizontal and a vertical component.
 * ResolveToken collects one value per node along the first-child chain. ResolvePair pads a single
 * value, decides whether the two keywords must swap axes, and maps each through ResolveHorizontal
 * or ResolveVertical. keywords holds the five names this resolver recognises.
 */
using System.Collections.Generic;

internal sealed class ObjectPositionResolver : TokenResolver {
    private static NamedDictionary<ValueCodeBase> keywords;
    static ObjectPositionResolver() {
        keywords = new NamedDictionary<ValueCodeBase>();
        keywords.Set(StringTable.GetString(1522928303), CssValues.CssValueSet.auai);
        keywords.Set(StringTable.GetString(1522928372), CssValues.CssValueSet.auak);
        keywords.Set(StringTable.GetString(1522928272), CssValues.CssValueSet.auam);
        keywords.Set(StringTable.GetString(1522928310), CssValues.CssValueSet.auax);
        keywords.Set(StringTable.GetString(1522928312), CssValues.CssValueSet.auay);
    }
    public ObjectPositionResolver() {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetLabel() {
        return StringTable.GetString(1522947014);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 GetPosition() {
        return CssProperty2.ObjectPosition;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEmpty() {
        return false;
    }
    public override ValueCodeBase CreateDefault() {
        ValueList controlValueType = new ValueList();
        // The default is atzv on both axes, the same value auak maps to in either axis resolver.
        controlValueType.ckhk(CssValues.CssValueSet.atzv);
        controlValueType.ckhk(CssValues.CssValueSet.atzv);
        return controlValueType;
    }
    public override NamedDictionary<ValueCodeBase> GetEntries() {
        return keywords;
    }
    public override ValueCodeBase ResolveToken(INodeTree node, StyleResolver resolver) {
        ValueList controlValueType = new ValueList();
        // The starting node is always resolved, and each GetFirstChild step adds one more value
        // until it returns null, so a chain of three nodes gives three entries.
        do {
            controlValueType.ckhk(base.ResolveToken(node, resolver));
            node = node.GetFirstChild();
        } while (node != null);
        return controlValueType;
    }
    public override ValueCodeBase ResolvePair(StyleNode styleNode, StyleResolver resolver, string name,
        StyleScope scope, ValueCodeBase value, int index) {
        // value must be a ValueList with at least one entry. Only the first two entries are
        // rewritten; any further entries pass through unchanged.
        List<ValueCodeBase> list = new List<ValueCodeBase>((ValueList)value);
        if (list.Count == 1) {
            list.Add(CssValues.CssValueSet.auak);
        }

        // auai and auam map only horizontally and auax and auay only vertically, so a pair given
        // in vertical-then-horizontal order is swapped. Example: (auay, auak) matches neither
        // order test of the second branch, reaches the third, and becomes (atzv, atzw). If either
        // entry fails dihi, the given order is kept.
        if (!dihi(list[0]) || !dihi(list[1])) {
            list[0] = ResolveHorizontal(list[0]);
            list[1] = ResolveVertical(list[1]);
        } else if (list[0] == CssValues.CssValueSet.auai || list[0] == CssValues.CssValueSet.auam || list[1] == CssValues.CssValueSet.auax ||
                   list[1] == CssValues.CssValueSet.auay) {
            list[0] = ResolveHorizontal(list[0]);
            list[1] = ResolveVertical(list[1]);
        } else if (list[0] == CssValues.CssValueSet.auax || list[0] == CssValues.CssValueSet.auay || list[1] == CssValues.CssValueSet.auai ||
                   list[1] == CssValues.CssValueSet.auam) {
            var controlValueType = ResolveHorizontal(list[1]);
            var controlValueType2 = ResolveVertical(list[0]);
            list[0] = controlValueType;
            list[1] = controlValueType2;
        } else {
            list[0] = ResolveHorizontal(list[0]);
            list[1] = ResolveVertical(list[1]);
        }

        return new ValueList(list);
    }

    /// <summary>
    /// Values failing dihi pass through unchanged. auai, auak and auam map to atzu, atzv and atzw.
    /// Any other value that passes dihi throws the ErrorFactory exception with its serialized text.
    /// </summary>
    private ValueCodeBase ResolveHorizontal(ValueCodeBase value) {
        if (dihi(value)) {
            if (value == CssValues.CssValueSet.auai) {
                return CssValues.CssValueSet.atzu;
            }

            if (value == CssValues.CssValueSet.auak) {
                return CssValues.CssValueSet.atzv;
            }

            if (value == CssValues.CssValueSet.auam) {
                return CssValues.CssValueSet.atzw;
            }

            throw ErrorFactory.azbb(value.Serialize());
        }

        return value;
    }

    /// <summary>
    /// Mirrors ResolveHorizontal for the vertical axis, with auax, auak and auay mapping to atzu,
    /// atzv and atzw.
    /// </summary>
    private ValueCodeBase ResolveVertical(ValueCodeBase value) {
        if (dihi(value)) {
            if (value == CssValues.CssValueSet.auax) {
                return CssValues.CssValueSet.atzu;
            }

            if (value == CssValues.CssValueSet.auak) {
                return CssValues.CssValueSet.atzv;
            }

            if (value == CssValues.CssValueSet.auay) {
                return CssValues.CssValueSet.atzw;
            }

            throw ErrorFactory.azbb(value.Serialize());
        }

        return value;
    }
}
