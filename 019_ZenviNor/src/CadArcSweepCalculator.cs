/// <summary>
/// Supplies ARC drawing data and casts the circle to CadArc, so any other circle type throws.
/// Angles become a start and a sweep: 30→90 gives 30 and 60, while 300→60 gives 60 and −120. When
/// counterClockwise is set and the arc's CounterClockwize flag is zero, start becomes 360−start and
/// the sweep is negated. The radius is used as the scale.
/// </summary>
internal sealed class CadArcSweepCalculator:CircleEntityExporter
{
[System.Runtime.CompilerServices.SpecialName]
public override ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName GetEntityType()
=>ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.ARC;
protected override void GetArcAngles(ZenviNor.FileFormats.Cad.CadObjects.CadCircle circle,bool counterClockwise,out float startAngle,out float sweepAngle)
{
var arc=(ZenviNor.FileFormats.Cad.CadObjects.CadArc)circle;
if(arc.StartAngle<=arc.EndAngle)
{
startAngle=(float)arc.StartAngle;
sweepAngle=(float)(arc.EndAngle-arc.StartAngle);
}
else
{
startAngle=(float)arc.EndAngle;
sweepAngle=(float)-(360-(arc.StartAngle-arc.EndAngle));
}
if(counterClockwise&&arc.CounterClockwize==0)
{
startAngle=360-startAngle;
sweepAngle=sweepAngle*(-1);
}
}
protected override float GetScaleFactor(CadRenderer renderer,ZenviNor.FileFormats.Cad.CadObjects.CadCircle circle)
{
var searchCircle=circle;
return (float)searchCircle.Radius;
}
}
