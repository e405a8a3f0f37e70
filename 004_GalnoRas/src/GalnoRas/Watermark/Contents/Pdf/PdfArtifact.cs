using System.Runtime.InteropServices;
using DraneZo;

namespace GalnoRas.Watermark.Contents.Pdf
{
	/// <summary>
	/// Represents a PDF artifact.
	/// </summary>
	[ComVisible(false)]
	public class PdfArtifact : PdfShape
	{
		private readonly DraneZo.Matrix matrix;

		private readonly DoublePoint size;

		private readonly DoublePoint2 position;

		private readonly DraneZo.XForm contentXForm;

		private PdfPage page;

		private DraneZo.Artifact artifact;

		internal PdfArtifact(DraneZo.Artifact artifact, PdfPage page)
			: base(page)
		{
			SetArtifact(artifact);
			// Starts from page rotation. Each ConcatenateMatrix in the artifact contents is
			// multiplied in front of the running matrix, in the order found.
			matrix = page.GetAsposePage().RotationMatrix;
			foreach (DraneZo.Operator content in GetArtifact().Contents)
			{
				if (content is DraneZo.Operators.ConcatenateMatrix)
				{
					matrix = ((DraneZo.Operators.ConcatenateMatrix)content).Matrix.Multiply(matrix);
				}
			}
			// For form artifacts, nested form matrices are added as well. If the innermost form
			// has no contents, size and position stay unassigned.
			if (GetArtifact().Form != null)
			{
				matrix = PdfXFormUtilities.GetAccumulatedMatrix(GetArtifact().Form, matrix);
				contentXForm = PdfXFormUtilities.GetInnermostForm(artifact.Form);
				if (PdfXFormUtilities.HasContents(contentXForm))
				{
					size = PdfXFormUtilities.GetScaledSize(contentXForm.Rectangle, matrix);
					DraneZo.Rectangle transformedRectangle = matrix.Transform(contentXForm.Rectangle);
					position = new DoublePoint2(transformedRectangle.LLX, transformedRectangle.LLY);
				}
			}
			else if (GetArtifact().Image != null)
			{
				// An image is placed by mapping the unit square, so transforming (0,0)-(1,1) gives
				// its corner and extent. For example, a 200 by 100 scale yields that size.
				DraneZo.Rectangle rectangle = matrix.Transform(new DraneZo.Rectangle(0.0, 0.0, 1.0, 1.0, isTrueFitSquare: true));
				position = new DoublePoint2(rectangle.LLX, rectangle.LLY);
				size = new DoublePoint(rectangle.Width, rectangle.Height);
			}
			else
			{
				// Artifacts with neither a form nor an image report zero position and size.
				position = new DoublePoint2(0.0, 0.0);
				size = new DoublePoint(0.0, 0.0);
			}
			SetPage(page);
		}

		/// <summary>
		/// Gets PDF page where this artifact is located.
		/// </summary>
		public PdfPage Page
		{
			get
			{
				return page;
			}
		}

		private void SetPage(PdfPage value)
		{
			page = value;
		}

		/// <summary>
		/// Artifact's text.
		/// </summary>
		public override string Text
		{
			get
			{
				return GetArtifact().Text;
			}
			// The setter goes to the base class, while the getter always reads the artifact's own
			// text.
			set
			{
				base.Text = value;
			}
		}

		/// <summary>
		/// Gets the PDF artifact type.
		/// </summary>
		public PdfArtifactType ArtifactType => (PdfArtifactType)GetArtifact().Type;

		/// <summary>
		/// Gets the PDF artifact subtype.
		/// </summary>
		public PdfArtifactSubtype ArtifactSubtype => (PdfArtifactSubtype)GetArtifact().Subtype;

		/// <summary>
		/// Gets the opacity.
		/// </summary>
		public double Opacity => GetArtifact().Opacity;

		/// <summary>
		/// Gets the X coordinate.
		/// </summary>
		public override double X => position.GetX();

		/// <summary>
		/// Gets the Y coordinate.
		/// </summary>
		public override double Y => position.GetY();

		/// <summary>
		/// Gets the rotate angle.
		/// </summary>
		public override double RotateAngle
		{
			get
			{
				// Rotation is recomputed from the stored matrix on every read.
				return PdfXFormUtilities.GetRotationAngle(matrix);
			}
		}

		/// <summary>
		/// Gets the width.
		/// </summary>
		public override double Width => size.GetY();

		/// <summary>
		/// Gets the height.
		/// </summary>
		public override double Height => size.GetX();

		internal DraneZo.Artifact GetArtifact()
		{
			return artifact;
		}

		private void SetArtifact(DraneZo.Artifact value)
		{
			artifact = value;
		}

		internal override DraneZo.XForm GetValsaVoForm()
		{
			return GetArtifact().Form;
		}

		internal override DraneZo.XForm GetContentXForm()
		{
			return contentXForm;
		}
	}
}
