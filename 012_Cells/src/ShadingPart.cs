/*
 * Builds a shading item from a two-colour brush. The constructor derives a Shading from the
 * brush's two colours and a rectangle from its two points. WriteShading writes an entry holding
 * fixed keys, the bounds and the shading's id, then lets the shading write itself.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ShadingPart : IdentifiedItem
{
	public ShadingPart(ElementContext2 page, ColorPairBrush oOm) : base(page)
	{
		this.brush = oOm;
		this.shading = new Shading(page, oOm.cacu(), oOm.cact());
		System.Drawing.PointF pf = oOm.cacw();
		// Width and height are the differences between the brush's two points. For example, points
		// (10,20) and (110,70) give a 100 x 50 rectangle.
		this.bounds = new System.Drawing.RectangleF(pf.X, pf.Y, oOm.cacv().X - pf.X, oOm.cacv().Y - pf.Y);
	}

	internal void WriteShading(ITableWriter out1)
	{
		out1.bxzt(this);
		out1.boew();
		out1.boet(StringPool.Lookup(-187834316), 2);
		out1.boet(StringPool.Lookup(-187834367), this.bounds);
		out1.boet(StringPool.Lookup(-187831557), StringPool.Lookup(-187834345));
		out1.boet(StringPool.Lookup(-187834138), this.shading.GetIdText());
		out1.boex();
		out1.bxzu();
		// The shading is written after the referring entry has been closed by bxzu.
		this.shading.Process(out1);
	}

	public override void Process(ITableWriter out1)
	{
		this.WriteShading(out1);
	}

	protected int GetRevision()
	{
		return 2;
	}

	internal override Kind3 GetKind()
	{
		return Kind3.Shading;
	}

	private ColorPairBrush brush;

	private System.Drawing.RectangleF bounds;

	private Shading shading;
}
