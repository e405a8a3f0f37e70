/*
 * Reads three vertex indices and, when applied, builds a ShapeElement4 from CreateBezier on those
 * vertices, filled with the first vertex's colour at full alpha and transformed by the pass.
 */
using System.Drawing;

internal sealed class TriangleShape2 : RenderPassBase
{
	private long firstIndex;

	private long secondIndex;

	private long thirdIndex;

	private RenderPass pass;

	internal TriangleShape2(PaletteStream a, RenderPass b)
	{
		// The read order decides which index counts as the first vertex, whose colour fills the
		// shape.
		firstIndex = a.ReadUInt32();
		secondIndex = a.ReadUInt32();
		thirdIndex = a.ReadUInt32();
		pass = b;
	}

	internal override void ApplyItems(Vertex[] a)
	{
		PointF porg = new PointF((float)a[firstIndex].afmz, (float)a[firstIndex].afna);
		PointF pv = new PointF((float)a[secondIndex].afmz, (float)a[secondIndex].afna);
		PointF pa = new PointF((float)a[thirdIndex].afmz, (float)a[thirdIndex].afna);
		ShapeElement4 element = ShapeElement4.CreateBezier(porg, pv, pa);
		element.SetFill(new SolidBrush(Color.FromArgb(255, a[firstIndex].afnb)));
		element.SetTransform(pass.arkt().bsgt());
		pass.bunl().aroh(element);
	}
}
