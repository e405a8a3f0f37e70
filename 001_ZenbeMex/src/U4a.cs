/*
 * Builds an image shape from the reader; Picture-kind shapes are set inline and passed to Lists.Q
 * before base processing.
 */
using ZenbeMex.Drawing;

internal sealed class U4a : T4a
{
	public U4a(X4a shapeReader) : base(shapeReader, new ZenbeMex.Drawing.Shape(shapeReader.T(), ZenbeMex.Drawing.ShapeType.Image))
	{
	}

	internal override void W3a1RIg()
	{
		if (this.k().d() == g4a.Picture)
		{
			this.I().WrapType = WrapType.Inline;
			this.l().Lists.Q(this.I());
		}
		base.W3a1RIg();
	}
}
