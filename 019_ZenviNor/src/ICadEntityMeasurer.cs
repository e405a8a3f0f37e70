/*
 * Measures CAD entities, with separate length and area methods for each shape kind: lightweight
 * polyline, circle, ellipse and arc. A further area method accepts any polyline base.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;

internal interface ICadEntityMeasurer : IMeasurer<CadEntityBase>
{
	double GetPolylineLength(CadLwPolyline cadLwPolyline);

	double GetPolylineArea(CadLwPolyline cadLwPolyline);

	double GetCircleLength(CadCircle cadCircle);

	double GetCircleArea(CadCircle cadCircle);

	double GetEllipseLength(CadEllipse cadEllipse);

	double GetEllipseArea(CadEllipse cadEllipse);

	double GetArcLength(CadArc cadArc);

	double GetArcArea(CadArc cadArc);

	double GetPolylineBaseArea(CadPolylineBase polyline);
}
