/*
 * Resolves a value anchored to padding-top through the base resolver. It rejects the value when it
 * is an indexed or numeric value whose wwq(abgv()) result is below zero. The property reports
 * itself as disabled and defaults to CssValueSet.atzc.
 */
using System.Runtime.CompilerServices;
internal sealed class NonNegativeConstraint : AbstractTypeResolver {
    public NonNegativeConstraint() {
    }
    [SpecialName]
    public override string GetLabel() {
        return StringTable.GetString(1522936754);
    }
    [SpecialName]
    public override CssProperty2 GetAnchor() {
        return CssProperty2.PaddingTop;
    }
    [SpecialName]
    public override bool IsEnabled() {
        return false;
    }
    public override ValueCodeBase GetDefaultValue() {
        return CssValues.CssValueSet.atzc;
    }
    /// <summary>
    /// A null result, or any type other than IndexedValue2 or NumericValue, is returned unchecked.
    /// Zero passes, because only a strictly negative result throws the error built from qsc().
    /// </summary>
    public override ValueCodeBase ResolveType(INodeTree tree, StyleResolver resolver) {
        ValueCodeBase value = base.ResolveType(tree, resolver);
        ColorData color = value as ColorData;
        if (color != null) {
            if (color is IndexedValue2 || color is NumericValue) {
                if (color.wwq(color.abgv()) < 0f) {
                    throw ErrorFactory.azbg(color.qsc());
                }
            }
        }
        return value;
    }
}
