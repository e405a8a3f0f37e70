/*
 * Exposes a sample buffer as a point cloud, turning each consecutive triple of samples into a 3D
 * point with weight 1.0.
 */
using System;
using System.Collections.Generic;
internal sealed partial class PointCloudDrawable : BoundedDrawable2 {
	protected override DrawableKind GetFlags(
	) {
		return  DrawableKind.PointCloud;
	}
	public override System.Collections.Generic.List<ZenviNor.Primitives.Point3D> GetPoints(
	) {
		SampleBuffer6 samples = (SampleBuffer6)(System.Object)this.GetContainer();
		System.Collections.Generic.List<ZenviNor.Primitives.Point3D> points = new System.Collections.Generic.List<ZenviNor.Primitives.Point3D>();
		// Leftover samples are dropped. With 7 samples, i takes 0 and 3, and sample 6 is ignored.
		for( Int32 i = 0; ( i < ( samples.GetSamples().Length - 2)); i = ( i + 3) ) {
			points.Add( new ZenviNor.Primitives.Point3D((System.Double)samples.GetSamples()[i], (System.Double)samples.GetSamples()[( i + 1)], (System.Double)samples.GetSamples()[( i + 2)], 1.0));
		}
		return  points;
	}
	internal override ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipDrawable CreateClone(
	) {
		// The clone is built over the same container object, and FillClone is then applied to it.
		PointCloudDrawable clone = new PointCloudDrawable((System.Object)this.GetContainer() as SampleBuffer6);
		this.FillClone(clone);
		return  clone;
	}
}
