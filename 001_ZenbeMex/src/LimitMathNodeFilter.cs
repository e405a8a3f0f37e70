/*
 * Matches a node when the base handler already accepts it, or when it is an OfficeMath node whose
 * math object reports Limit, while reporting LowerLimit as this handler's own type.
 */
using System;
internal sealed class LimitMathNodeFilter : MathObjectHandler {
public LimitMathNodeFilter() {
}
internal override bool IsArgumentNode(ZenbeMex.Node d)
{
if(base.IsArgumentNode(d))
return true;
return (d.NodeType==ZenbeMex.NodeType.OfficeMath&&((ZenbeMex.Math.OfficeMath)(object)d).fhfc().GetMathObjectType()==ZenbeMex.Math.MathObjectType.Limit);
}
internal override ZenbeMex.Math.MathObjectType GetMathObjectType()
{
return ZenbeMex.Math.MathObjectType.LowerLimit;
}
}
