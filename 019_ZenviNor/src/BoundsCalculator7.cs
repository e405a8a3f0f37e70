/*
 * Computes the box of a Draco point set after applying the default transform, widening the
 * inherited min and max fields point by point; a null point list leaves them untouched.
 */
using System;
using ZenviNor.FileFormats.Draco;

internal sealed class BoundsCalculator7 : ObjectBoundsBase {
	
	public override void Calculate() {
		DracoImage image = (DracoImage)sourceImage;
		if (image.GetPoints() != null) {
			Matrix4 matrix = Defaults.GetTransform() ?? (new Matrix4());
			
			double[] point = {0,0,0,1};
			foreach (Vector33 vertex in image.GetPoints()) {
				
				point[0] = vertex.X;
				point[1] = vertex.Y;
				point[2] = vertex.Z;
				double[] transformed = matrix.Transform(point);
				// Each bound is folded with its current field value, so values already in the
				// fields take part in the result.
				minX = Math.Min(minX,transformed[0]);
				minY = Math.Min(minY,transformed[1]);
				minZ = Math.Min(minZ,transformed[2]);
				maxX = Math.Max(maxX,transformed[0]);
				maxY = Math.Max(maxY,transformed[1]);
				maxZ = Math.Max(maxZ,transformed[2]);
			}
		}
	}
}
