/*
 * Holds four CssLength values built once from a ValueBase through the Create factory. When the
 * value is the very object ValueCatalog.StandardProperties.bvjg, all four are auto. Otherwise they
 * come from the node's QuadBundle mapping, converted in order from first to fourth. The fields
 * have no setters, so the values are fixed after construction.
 */
using SelneNo;

internal sealed class NodeBundle : ValueNodeBase
{
    private CssLength first;
    private CssLength second;
    private CssLength third;
    private CssLength fourth;

    private NodeBundle(ValueBase securityGroupInfo)
        : base(securityGroupInfo)
    {
        // The object cast forces a reference comparison, which bypasses any == overload on
        // ValueBase.
        if ((object)securityGroupInfo == ValueCatalog.StandardProperties.bvjg)
        {
            first = CssLength.CreateAuto();
            second = CssLength.CreateAuto();
            third = CssLength.CreateAuto();
            fourth = CssLength.CreateAuto();
            return;
        }

        // GetNode must return a ColorOperation here, or the cast throws InvalidCastException.
        QuadBundle result = ((ColorOperation)GetNode()).GetMapping();
        first = CssLength.FromCssValueOrKeyword(result.GetFirst());
        second = CssLength.FromCssValueOrKeyword(result.GetSecond());
        third = CssLength.FromCssValueOrKeyword(result.GetThird());
        fourth = CssLength.FromCssValueOrKeyword(result.GetFourth());
    }

    internal static NodeBundle Create(ValueBase securityGroupInfo)
    {
        return new NodeBundle(securityGroupInfo);
    }

    public CssLength GetFirst()
    {
        return first;
    }

    public CssLength GetSecond()
    {
        return second;
    }

    public CssLength GetThird()
    {
        return third;
    }

    public CssLength GetFourth()
    {
        return fourth;
    }
}
