/*
 * Declares what a primitive builder supplies: counts, types, vertex groups and shape creation. It
 * also shares ApplyLineStyle, which gives a ShapeGroup a solid pen in one color; a null ShapeGroup
 * is left alone.
 */
using System.Collections.Generic;
using System.Numerics;
using ZenviNor.FileFormats.GLB;

internal abstract class PrimitiveBuilderBase
{
	public abstract int CountPrimitives();

	public abstract List<PrimitiveType> GetPrimitiveTypes();

	public abstract List<Vector3[]> GetVertexGroups(IMeshData2 edge3D);

	public abstract ShapeGroup CreateShape(Vector3[] vertor, GltfRasterizer props, ColorRgba color, Matrix4x4 matrix);

	protected void ApplyLineStyle(ShapeGroup materials, GltfRasterizer rasterizer, ColorRgba color)
	{
		if (materials != null)
		{
			// Channels in 0 to 1 scale to 0 to 255 and truncate: alpha 0.5 gives 127.
			ArgbColor3 color2 = new ArgbColor3((int)(255f * color.GetAlpha()), (int)(255f * color.GetRed()), (int)(255f * color.GetGreen()), (int)(255f * color.GetBlue()));
			// The width factor is the reciprocal of the zoom-dependent scale, so a scale of 4
			// gives 0.25.
			float factor = (float)(1.0 / LineWeightCalculator.ComputeScale(1.0, rasterizer.GetZoom(), rasterizer.GetScaleMethod()));
			materials.__n19e5a9addd6a0a6ef4851aa5(DashPatternHelper.CreatePenFromLine(new TransformEntry(color2, factor)));
			float[] array = CadLineStyleScaler.GetLineStylePattern(ZenviNor.FileFormats.Cad.CadConsts.CadLineStyle.Solid, rasterizer.GetZoom());
			// Without a pattern, the pen keeps its default pattern and caps.
			if (array != null)
			{
				materials.__n09ddfa621a3ff899c84a3726().eqyw(array);
				materials.__n09ddfa621a3ff899c84a3726().eqyg(LineCap3.Flat);
				materials.__n09ddfa621a3ff899c84a3726().eqyi(LineCap3.Flat);
			}
		}
	}
}
