/*
 * Converts TRACE entities for the shared entity conversion base, supplying the trace's four corner
 * points and its extrusion direction.
 */
using System.Collections.Generic;

using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class TraceHandler : CadEntityConverterBase
{
    #region Cad Entity
    public override CadEntityTypeName EntityType { get { return CadEntityTypeName.TRACE; } }
    protected override List<Cad3DPoint> GetAllPoints(CadEntityBase entity)
    {
        CadTrace trace = (CadTrace)entity;
        // Points are listed first to fourth in that fixed order.
        return new List<Cad3DPoint>() { trace.FirstPoint, trace.SecondPoint, trace.ThirdPoint, trace.FourthPoint };
    }

    protected override Cad3DPoint GetExtrusionDirection(CadEntityBase obj)
    {
        return ((CadTrace)obj).ExtrusionDirection;
    }

    #endregion
}
