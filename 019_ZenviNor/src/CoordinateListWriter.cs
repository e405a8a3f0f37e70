/*
 * Writes each coordinate of the GetLwPolyline result as X then Y reals, in list order.
 */
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CoordinateListWriter : LwPolylineWriter
{
	protected override void OnWriteCounts()
	{
		foreach (ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint point in GetLwPolyline().Coordinates)
		{
			WriteReal(point.X);
			WriteReal(point.Y);
		}
	}
}
