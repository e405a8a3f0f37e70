using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;
using SelneNo.IO;

namespace SelneNo.FileFormats.Emf.Emf.Objects
{
	/// <summary>
	/// The EmfLogPen object defines the style, width, and color of a logical pen.
	/// </summary>
	public sealed class EmfLogPen : EmfBasePen
	{
		private EmfPenStyle penStyle;

		/// <summary>
		/// Type of the pen.
		/// </summary>
		public override EmfPenStyle PenStyle { get => this.penStyle; set => this.penStyle = value; }

		/// <summary>
		/// Width is held as a point. AffectWidth exposes its X component as the scalar width.
		/// </summary>
		private Point width;

		/// <summary>
		/// Width of the pen.
		/// </summary>
		public Point Width { get => this.width; set => this.width = value; }

		/// <summary>
		/// Width of the pen before any scaling is applied.
		/// </summary>
		public int AffectWidth
		{
			// Only the X component of Width is read or written here. Width.Y keeps whatever value
			// it already had.
			get => this.width.X;
			set => this.width.X = value;
		}

		private int argb32ColorRef;

		/// <summary>
		/// An EmfColorRef object that specifies the color of the pen.
		/// </summary>
		public override int Argb32ColorRef
		{
			get => this.argb32ColorRef;
			set => this.argb32ColorRef = value;
		}

		/// <inheritdoc />
		internal override MetaObject DeepCopy()
		{
			return (EmfBasePen) base.DeepCopy();
		}
	}
}
