using SelneNo;

[TagAttribute]
internal sealed class ObjectFactory10 : IHasTransformer
{
    /// <summary>
    /// Returns a fresh PolylineShape3 on every call, with nothing cached.
    /// </summary>
    public StyledElement GetTransformer()
    {
        return new PolylineShape3();
    }
}
