/*
 * Wraps one library annotation of a PDF page and works out its page-space position, size and
 * rotation once, in the constructor, from the annotation's normal appearance form. The form's box
 * is scaled to the annotation's width and height and moved to the lower-left corner of its rect.
 * The page rotation matrix and any nested form matrices are then folded in. Angle, size and
 * position come from the innermost form, or from the annotation rect when that form is empty.
 * Every getter afterwards returns these cached values.
 */
using System.Runtime.InteropServices;
using DraneZo.Annotations;

namespace GalnoRas.Watermark.Contents.Pdf
{
	/// <summary>
	/// Represents a PDF annotation.
	/// </summary>
	[ComVisible(false)]
	public class PdfAnnotation : PdfShape
	{
		private readonly DoublePoint size;

		private readonly DoublePoint2 position;

		private readonly DraneZo.XForm valsaVoForm;

		private readonly DraneZo.XForm contentXForm;

		private readonly double rotateAngle;

		private PdfPage page;

		private DraneZo.Annotations.Annotation annotation;

		internal PdfAnnotation(DraneZo.Annotations.Annotation annotation, PdfPage page)
			: base(page)
		{
			SetAnnotation(annotation);
			SetPage(page);
			// Geometry is computed only when a non-null normal appearance exists; otherwise both
			// forms stay null and position, size and angle keep their default values.
			if (annotation.Appearance.ContainsKey("N") && annotation.Appearance["N"] != null)
			{
				valsaVoForm = annotation.Appearance["N"];
				double scaleX = 1.0;
				double scaleY = 1.0;
				// Example: an annotation 200 wide with a form box 100 wide gives scaleX 2; when
				// the form is empty the scale stays 1.
				if (PdfXFormUtilities.HasContents(valsaVoForm))
				{
					scaleX = GetAnnotation().Width / valsaVoForm.BBox.Width;
					scaleY = GetAnnotation().Height / valsaVoForm.BBox.Height;
				}
				// Scales form space to the annotation's size, then translates it so the form
				// origin lands on the annotation rect's lower-left corner.
				DraneZo.Matrix matrix = new DraneZo.Matrix(scaleX, 0.0, 0.0, scaleY, GetAnnotation().Rect.LLX, GetAnnotation().Rect.LLY);
				// Adds the page rotation, so the derived values are in the page's rotated
				// coordinates.
				matrix = matrix.Multiply(page.GetAsposePage().RotationMatrix);
				matrix = PdfXFormUtilities.GetAccumulatedMatrix(valsaVoForm, matrix);
				rotateAngle = PdfXFormUtilities.GetRotationAngle(matrix);
				contentXForm = PdfXFormUtilities.GetInnermostForm(valsaVoForm);
				if (PdfXFormUtilities.HasContents(contentXForm))
				{
					DraneZo.Rectangle unitRectangle = new DraneZo.Rectangle(0.0, 0.0, 1.0, 1.0, isTrueFitSquare: true);
					// A content rectangle equal to the unit square, tested with double.Epsilon (so
					// equality must be practically exact), is replaced by the form's BBox.
					DraneZo.Rectangle rectangle = (contentXForm.Rectangle.NearEquals(unitRectangle, double.Epsilon) ? contentXForm.BBox : contentXForm.Rectangle);
					size = PdfXFormUtilities.GetScaledSize(rectangle, matrix);
					DraneZo.Rectangle transformedRectangle = matrix.Transform(rectangle);
					position = new DoublePoint2(transformedRectangle.LLX, transformedRectangle.LLY);
				}
				else
				{
					// Fallback: the unscaled annotation rect gives the size, and only the page
					// rotation is applied to place it.
					size = new DoublePoint(annotation.Rect.Width, annotation.Rect.Height);
					DraneZo.Rectangle rectangle = page.GetAsposePage().RotationMatrix.Transform(annotation.Rect);
					position = new DoublePoint2(rectangle.LLX, rectangle.LLY);
				}
			}
		}

		/// <summary>
		/// Gets PDF page where this annotation is located.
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
		/// Gets the PDF annotation type.
		/// </summary>
		public PdfAnnotationType AnnotationType
		{
			get
			{
				// The cast relies on PdfAnnotationType sharing the library enum's numeric values.
				return (PdfAnnotationType)GetAnnotation().AnnotationType;
			}
		}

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
				return rotateAngle;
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

		internal DraneZo.Annotations.Annotation GetAnnotation()
		{
			return annotation;
		}

		private void SetAnnotation(DraneZo.Annotations.Annotation value)
		{
			annotation = value;
		}

		/// <summary>
		/// Null when the annotation has no normal appearance.
		/// </summary>
		internal override DraneZo.XForm GetValsaVoForm()
		{
			return valsaVoForm;
		}

		internal override DraneZo.XForm GetContentXForm()
		{
			return contentXForm;
		}
	}
}
