using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal sealed class RectangleBoundsTracker : BoundsCalculator2<CmxRectangleSpec>
{
	public RectangleBoundsTracker(CmxRectangleSpec spec) : base(spec)
	{
	}

	/// <summary>
	/// Calculate bounds of rectangle by coordinates.
	/// </summary>
	/// <param name="outline">Outline style.</param>
	/// <param name="minBounds">Minimal bounds of object.</param>
	/// <param name="maxBounds">Maximal bounds of object.</param>
	/// <param name="hasBounds">true if bounds are determined by coordinates; otherwise, false.</param>
	public override void VisitOutline(CmxOutline outline, ref PointF minBounds, ref PointF maxBounds, ref bool hasBounds)
	{
		// Builds the unrotated corners around the centre, then rotates them about that centre.
		PointF[] corners = new PointF[4];
		corners[0] = new PointF() { X = state.CenterX - state.Width / 2f, Y = state.CenterY - state.Height / 2f }; //left-top
		corners[1] = new PointF() { X = corners[0].X + state.Width, Y = corners[0].Y };
		corners[2] = new PointF() { X = corners[1].X, Y = corners[1].Y + state.Height };
		corners[3] = new PointF() { X = corners[0].X, Y = corners[2].Y };
		if (state.Angle != 0)
		{
			Matrix matrix = new Matrix();
			matrix.Translate(-state.CenterX, -state.CenterY, MatrixOrder.Append);
			matrix.Rotate((float)AngleConverter.ToDegrees(state.Angle), MatrixOrder.Append);
			matrix.Translate(state.CenterX, state.CenterY, MatrixOrder.Append);
			matrix.TransformPoints(corners);
		}

		// A null outline adds no line width.
		float lineWidth = outline != null ? outline.LineWidth : 0;
		foreach (PointF p in corners)
		{
			ClampMaximum(ref minBounds, p.X, p.Y, lineWidth);
			ClampMinimum(ref maxBounds, p.X, p.Y, lineWidth);
		}
		// Set even when the rectangle has zero size.
		hasBounds = true;
	}
}
