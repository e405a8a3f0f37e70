#nullable disable
#pragma warning disable RS2008
#pragma warning disable IDE1006
#pragma warning disable IDE0040
#pragma warning disable CS1591
#if NET5_0_OR_GREATER
#else
using SelneNo.Internal;
#endif

[TagAttribute]
internal sealed class KhoFactory : IHasTransformer
{
    public StyledElement GetTransformer() => new ViewSettings();
}
