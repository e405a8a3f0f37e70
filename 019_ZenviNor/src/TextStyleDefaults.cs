/*
 * Property factory for the tab-size value. Its keyword comes from the resource table, it is not
 * constant, and its default is the shared Number primitive.
 */
using ZenviNor;

internal sealed class TextStyleDefaults : PropertyRecordFactory {
    public override string Keyword() {
        return ResourceStrings2. GetString( - 923511069);
    }

    public override CssProperty GetValueType() {
        return CssProperty. TabSize;
    }

    public override bool IsConstant() {
        return false;
    }

    public override CodedValue CreateDefault() {
        return StyleCatalog. Primitives2. Number;
    }
}
