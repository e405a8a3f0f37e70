/*
 * Exposes the position and size of a two-dimensional object as possible-watermark properties,
 * always in points. Each value is read from the wrapped shape on every access, so later changes to
 * the shape show up.
 */
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Search
{
	/// <summary>
	/// PossibleWatermark for the shapes.
	/// </summary>
	[ComVisible(false)]
	public abstract class TwoDObjectPossibleWatermark : PossibleWatermark
	{
		private readonly ITwoDObject shape;

		internal TwoDObjectPossibleWatermark(ITwoDObject shape)
		{
			this.shape = shape;
		}

		/// <inheritdoc />
		public override double Width => this.shape.Width;

		/// <inheritdoc />
		public override double Height => this.shape.Height;

		/// <inheritdoc />
		public override double X => this.shape.X;

		/// <inheritdoc />
		public override double Y => this.shape.Y;

		/// <inheritdoc />
		public override double RotateAngle => 0;

		/// <inheritdoc />
		public override UnitOfMeasurement UnitOfMeasurement => UnitOfMeasurement.Point;
	}
}
