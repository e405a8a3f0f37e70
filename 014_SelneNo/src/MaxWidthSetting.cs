/*
 * Describes the max-width style property to the token resolver. It holds one named keyword in a
 * table that is built once and shared by all instances, gives the same value set member as its
 * default, and does not allow null. ResolveToken keeps the base result but rejects some results
 * for which a computed number is negative.
 */
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
internal sealed class MaxWidthSetting : TokenResolver {

    private static NamedDictionary<ValueCodeBase> entries;

    static MaxWidthSetting() {
        entries = new NamedDictionary<ValueCodeBase>();
        entries.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.auae);
    }

    public MaxWidthSetting() {
    }

    public override string Title {
        get {
            return StringTable.GetString(1522936660);
        }
    }

    public override CssProperty2 SizeMode {
        get {
            return CssProperty2.MaxWidth;
        }
    }

    public override bool AllowsNull {
        get {
            return false;
        }
    }

    public override ValueCodeBase DefaultValue() {
        return CssValues.CssValueSet.auae;
    }

    public override NamedDictionary<ValueCodeBase> GetEntries() {
        return entries;
    }

    public override ValueCodeBase ResolveToken(INodeTree tree, StyleResolver resolver) {
        ValueCodeBase value = base.ResolveToken(tree, resolver);
        ColorData data = value as ColorData;
        if (data != null) {
            if (data is IndexedValue2 || data is NumericValue) {
                // Only IndexedValue2 and NumericValue results are checked. When wwq applied to
                // abgv gives a value below zero, ErrorFactory.azbg builds an exception from the
                // serialized value and that exception is thrown.
                if (data.wwq(data.abgv()) < 0f) {
                    throw ErrorFactory.azbg(data.Serialize());
                }
            }
        }

        return value;
    }
}
