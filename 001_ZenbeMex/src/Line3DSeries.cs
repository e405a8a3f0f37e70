/*
 * Chart series for 3D lines whose axis data are stored as attributes on the object returned by
 * bbsk(); the crossing axis is looked up from the stored axis id.
 */
using ZenbeMex.Drawing.Charts;
using ZenbeMex;
using System.Diagnostics.CodeAnalysis;
internal sealed class Line3DSeries : ChartSeriesBase, AxisHost, IChartAxisPair
{
public Line3DSeries()
{
}
[System.Runtime.CompilerServices.SpecialName]
internal override OpaqueKind ChartType()
{
return OpaqueKind.fvuq;
}

[System.Runtime.CompilerServices.SpecialName]
internal override ChartSeriesType SeriesType()
{
return ChartSeriesType.Line3D;
}
[System.Runtime.CompilerServices.SpecialName]
public int GetMinimumValue()
{
object value = bbsk().bivn(AttributeKind.AxisId);
if (value == null)
{
// With no stored axis id the result is -1, and GetCrossingAxis then passes that value to cylk.
return -1;
}
return (int)value;
}
[System.Runtime.CompilerServices.SpecialName]
public ChartAxis GetCrossingAxis()
{
return bbsa().cylk(GetMinimumValue());
}
internal int ValueAxisIndex()
{
// Unboxes directly, so the attribute must already hold an int, such as one stored by
// SetValueAxisIndex.
return (int)bbsk().bivn(AttributeKind.ValueAxisIndex);
}
internal void SetValueAxisIndex(int index)
{
bbsk().bivn(AttributeKind.ValueAxisIndex, (object) index);
}
}
