/*
 * Grows the inherited bounds over every vertex of the source OBJ image. Each vertex becomes a
 * point with w set to 1 and is transformed by the matrix from gfxh, or by a new Matrix4 when gfxh
 * gives null. The transformed point is then folded into the running minimum and maximum fields.
 */
using System;
using ZenviNor.FileFormats.Obj.VertexData;
using ZenviNor.Primitives;
internal sealed class ObjBoundsCalculator : ObjectBoundsBase
{
	public override void Calculate()
	{
		foreach (ZenviNor.FileFormats.Obj.VertexData.ObjVertex vertex in ((ZenviNor.FileFormats.Obj.ObjImage)sourceImage).ObjRoot.Vertices)
		{
			ZenviNor.Primitives.Point3D point = new ZenviNor.Primitives.Point3D((double)vertex.X, (double)vertex.Y, (double)vertex.Z, 1.0);
			Matrix4 transform = this.etto.gfxh();
			if (transform == null)
			{
				transform = new Matrix4();
			}
			point.gjmq(transform);
			ettp = System.Math.Min(ettp, point.X);
			minY = System.Math.Min(minY, point.Y);
			ettr = System.Math.Min(ettr, point.Z);
			etts = System.Math.Max(etts, point.X);
			ettt = System.Math.Max(ettt, point.Y);
			ettu = System.Math.Max(ettu, point.Z);
		}
	}
}
