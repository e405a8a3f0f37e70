/*
 * Supplies a new MLeaderStyleEntity, typed as CadEntity8, on every GetPage call.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadParts;

[LabelAttribute]
internal sealed class PartFactory : IPageSource
{
    public PartFactory()
        : base()
    {
    }

    public CadEntity8 GetPage()
    {
        return new MLeaderStyleEntity();
    }
}
