/*
 * Describes a two-color linear gradient fill with an angle. CreateBrush turns it into a
 * System.Drawing gradient brush covering a width-by-height rectangle at the origin. The gradient
 * is laid across exactly that area, so callers pass the size of the shape they fill.
 */
using GalnoRas.Signature.Domain;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GalnoRas.Signature.Domain.Extensions
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class LinearGradientBrush : Brush
	{
		private Color startColor;

		private Color endColor;

		private float angle;

		public Color StartColor
		{
			get
			{
				return startColor;
			}
			set
			{
				startColor = value;
			}
		}

		public Color EndColor
		{
			get
			{
				return endColor;
			}
			set
			{
				endColor = value;
			}
		}

		public float Angle
		{
			get
			{
				return angle;
			}
			set
			{
				angle = value;
			}
		}

		public LinearGradientBrush(Color startColor, Color endColor, float angle = 0f)
		{
			StartColor = startColor;
			EndColor = endColor;
			Angle = angle;
		}

		/// <summary>
		/// The settings argument is not read. With the default 1x1 size the whole gradient fits
		/// inside a single pixel. The returned brush is new and disposable, so the caller owns it
		/// and must dispose it. Angle is passed through to System.Drawing, which takes it in
		/// degrees.
		/// </summary>
		internal override System.Drawing.Brush CreateBrush(SignatureSettings settings, int width = 1, int height = 1)
		{
			Rectangle rect = new Rectangle(0, 0, width, height);
			return new System.Drawing.Drawing2D.LinearGradientBrush(rect, StartColor, EndColor, Angle);
		}
	}
}
