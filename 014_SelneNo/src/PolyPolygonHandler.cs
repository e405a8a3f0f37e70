/*
 * Processes a WMF poly-polygon. When updateBounds is set, every point of every polygon is passed
 * to SetOffset. Otherwise all polygons are converted to jagged float points and drawn with the
 * style's FillBeziers.
 */
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class PolyPolygonHandler : WmfObjectHandler {
	
	public PolyPolygonHandler() : 
			base() {
	}
	
	public override void ProcessObject(WmfObject wmfObject, bool updateBounds, IBorderSettings settings) {
		WmfPolyPolygon polyPolygon = (wmfObject as WmfPolyPolygon);
		// Any other object type throws.
		if ((polyPolygon == null)) {
			throw new System.ArgumentException((GetType().Name + (StringTable.GetString(1522765473) 
							+ wmfObject.GetType().Name)));
		}
		if (updateBounds) {
			int i;
			for (i = 0; (i < polyPolygon.APoints.Length); i++) {
				int j;
				for (j = 0; (j < polyPolygon.APoints[i].Length); j++) {
					settings.SetOffset(polyPolygon.APoints[i][j]);
				}
			}
		}
		else {
			settings.GetStyle().FillBeziers(new PathPointsBox(GeometryConverter.ToPointFJagged(polyPolygon.APoints)));
		}
	}
}
