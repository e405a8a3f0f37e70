/*
 * Renders CAD tolerance entities by passing each one to a single shared CadTextOutliner. Convert
 * also passes the tolerance's insertion point, while GetPoints and GetBoundaryLoops pass null as
 * their last argument.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;

internal sealed class ToleranceEntityHandler : EntityRendererBase
{
    private readonly CadTextOutliner outliner = new CadTextOutliner();

    public override CadConsts.CadEntityTypeName GetEntityType()
    {
        return CadConsts.CadEntityTypeName.TOLERANCE;
    }

    public override NodeBase5 Convert(CadObjects.CadEntityBase entity, CadRenderer scale, TransformEntry block)
    {
        // The cast throws for any entity that is not a CadTolerance.
        CadObjects.CadTolerance cadTolerance = (CadObjects.CadTolerance)entity;
        return this.outliner.CreateShape(entity, scale, block, cadTolerance.InsertionPoint);
    }

    public override List<Vector3D2> GetPoints(CadObjects.CadEntityBase entity, CadRenderer scale)
    {
        return this.outliner.GetOutlinePoints(entity, scale, null);
    }

    public override List<Vector3D2[]> GetBoundaryLoops(CadObjects.CadEntityBase entity, CadRenderer scale)
    {
        return this.outliner.GetBoundaryLoops(entity, scale, null);
    }
}
