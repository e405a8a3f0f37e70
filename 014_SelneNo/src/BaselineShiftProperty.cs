/// <summary>
/// Describes the baseline-shift property: it is not inherited, its initial value is the entry
/// registered for "none", and its keyword table maps "none", "sub" and "super" to catalog values.
/// The table is built once in the static constructor, and every GetKnownTypes call returns that
/// same shared instance.
/// </summary>
internal sealed class BaselineShiftProperty : TypeNameReader
{
    private static Registry<ValueBase> values;

    static BaselineShiftProperty()
    {
        values = new Registry<ValueBase>();
        values.ceqf("none", ValueCatalog.StandardProperties.bvjx);
        values.ceqf("sub", ValueCatalog.StandardProperties.bvjy);
        values.ceqf("super", ValueCatalog.StandardProperties.bvjz);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string PropertyName()
    {
        return "baseline-shift";
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty PropertyKind()
    {
        return CssProperty.BaselineShift;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInheritable()
    {
        return false;
    }

    public override ValueBase GetInitialValue()
    {
        return ValueCatalog.StandardProperties.bvjx;
    }

    public override Registry<ValueBase> GetKnownTypes()
    {
        return values;
    }
}
