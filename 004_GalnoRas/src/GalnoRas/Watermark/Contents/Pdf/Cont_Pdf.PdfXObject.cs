/*
 * Base for images and forms drawn on a PDF page. It fixes the page and the placement matrix at
 * construction and derives the rotation angle from that matrix. It also holds a size and a
 * position that subclass constructors fill in. Subclasses implement RemoveFromResources to delete
 * the object's resource from the page.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using DraneZo;

namespace GalnoRas.Watermark.Contents.Pdf
{
	[ComVisible(false)]
	public abstract class PdfXObject : PdfShape
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PdfPage page;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Matrix matrix;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DoublePoint size = new DoublePoint(0.0, 0.0);

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DoublePoint2 position = new DoublePoint2(0.0, 0.0);

		internal PdfXObject(Matrix matrix, PdfPage page)
			: base(page)
		{
			SetPage(page);
			SetMatrix(matrix);
		}

		public PdfPage Page => page;

		public override double X => position.GetX();

		public override double Y => position.GetY();

		public override double Width => size.GetY();

		public override double Height => size.GetX();

		public override double RotateAngle => PdfXFormUtilities.GetRotationAngle(GetMatrix());

		internal Matrix GetMatrix()
		{
			return matrix;
		}

		internal abstract void RemoveFromResources();

		private void SetMatrix(Matrix matrix)
		{
			this.matrix = matrix;
		}

		private void SetPage(PdfPage page)
		{
			this.page = page;
		}

		internal void SetSize(DoublePoint size)
		{
			this.size = size;
		}

		internal void SetPosition(DoublePoint2 location)
		{
			position = location;
		}
	}
}
