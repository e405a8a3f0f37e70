/*
 * Entity handler whose only behaviour is reporting the PLANESURFACE entity type.
 */
using ZenviNor.FileFormats.Cad.CadConsts;

internal sealed class PlaneSurfaceEntity2 : CadEntityHandlerBase
{
    [global::System.Runtime.CompilerServices.SpecialName]
    public override CadEntityTypeName GetEntityType()
    {
        return CadEntityTypeName.PLANESURFACE;
    }
}
