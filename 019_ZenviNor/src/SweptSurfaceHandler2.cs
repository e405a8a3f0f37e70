/*
 * Handles SWEPTSURFACE entities: after the base preparation, the entity is handed to the node as
 * its swept surface.
 */
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class SweptSurfaceHandler2 : CadEntityHandlerBase
{
    [SpecialName]
    public override CadEntityTypeName GetEntityType()
    {
        return CadEntityTypeName.SWEPTSURFACE;
    }

    protected override void PrepareObject(ValueNode e, CadEntityBase cadBaseEntity)
    {
        base.PrepareObject(e, cadBaseEntity);
        // The test is on the exact runtime type, so subclasses of SweptSurfaceRecord are not
        // linked.
        if (e.GetType() == typeof(SweptSurfaceRecord))
        {
            ((SweptSurfaceRecord)e).SetSweptSurface((CadSweptSurface)cadBaseEntity);
        }
    }
}
