/*
 * Base drawing element for a redaction area with bounds, a label, a fill color and an effective
 * color that falls back to white when the given color is empty. Bounds and visibility can change
 * after construction, while the label and colors cannot.
 */
using System.Drawing;

	internal abstract class RedactionRegion : DrawingElement2
	{
		private RectangleF bounds;

		private readonly string label;

		private readonly ArgbColor3 effectiveColor;

		private readonly ArgbColor3 fillColor;

		private bool isVisible = true;

		private static readonly ArgbColor3 DefaultColor = ArgbColor3.White;

		protected RedactionRegion(RectangleF bounds, string label, ArgbColor3 fillColor, ArgbColor3 color)
		{
			this.bounds = bounds;
			this.label = label;
			this.fillColor = fillColor;
			this.effectiveColor = (color.IsEmpty() ? RedactionRegion.DefaultColor : color);
		}

		/// <summary>
		/// Uses RectangleF.Bottom, which is Y plus Height: bounds at (10, 20) sized 30 by 40 give
		/// (10, 60).
		/// </summary>
		[ExposedMember]
		public PointF BottomLeft()
		{
			return new PointF(this.Bounds().Left, this.Bounds().Bottom);
		}

		[ExposedMember]
		public RectangleF Bounds()
		{
			return this.bounds;
		}

		public void SetBounds(RectangleF value)
		{
			this.bounds = value;
		}

		public string Label()
		{
			return this.label;
		}

		public bool IsVisible()
		{
			return this.isVisible;
		}

		public void SetVisible(bool value)
		{
			this.isVisible = value;
		}

		public ArgbColor3 FillColor()
		{
			return this.fillColor;
		}

		public ArgbColor3 EffectiveColor()
		{
			return this.effectiveColor;
		}
	}
