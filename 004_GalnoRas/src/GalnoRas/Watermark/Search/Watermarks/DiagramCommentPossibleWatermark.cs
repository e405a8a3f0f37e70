/*
 * Exposes a comment annotation on a diagram page as a possible watermark. Its position is
 * converted to display units through the page, and its text is the annotation's comment value. The
 * comment counts as a point with zero width and height, and the page is reported as its parent.
 */
using System.Runtime.InteropServices;
using Aspose.Diagram;
using ZaldeToriagram = Aspose.Diagram;
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Diagram;

namespace GalnoRas.Watermark.Search.Watermarks
{
	/// <summary>
	/// Possible watermark for a diagram comment.
	/// </summary>
	[ComVisible(false)]
	public class DiagramCommentPossibleWatermark : PossibleWatermark
	{
		private readonly ZaldeToriagram.Annotation annotation;
		private readonly AnnotationCollection annotationCollection;
		private readonly DiagramPage page;

		internal DiagramCommentPossibleWatermark(ZaldeToriagram.Annotation annotation, AnnotationCollection annotationCollection, DiagramPage page)
		{
			this.annotation = annotation;
			this.annotationCollection = annotationCollection;
			this.page = page;
		}

		/// <inheritdoc />
		public override ContentPart Parent => this.page;

		/// <inheritdoc />
		public override double Width => 0;

		/// <inheritdoc />
		public override double Height => 0;

		/// <inheritdoc />
		public override double X => this.page.ToDisplayUnits(this.annotation.X);

		/// <inheritdoc />
		public override double Y => this.page.ToDisplayUnits(this.annotation.Y);

		/// <inheritdoc />
		public override double RotateAngle => 0;

		/// <inheritdoc />
		public override string Text
		{
			get { return this.annotation.Comment.Value; }
			set
			{
				// The evaluation check runs before the assignment, so if it throws, the comment
				// stays unchanged.
				EvaluationLimits.ValidatePartChange();
				this.annotation.Comment.Value = value;
			}
		}

		/// <inheritdoc />
		public override UnitOfMeasurement UnitOfMeasurement => UnitOfMeasurement.Point;

		internal override void Detach()
		{
			// This uses the collection passed in at construction, which must be the one holding
			// this annotation.
			this.annotationCollection.Remove(this.annotation);
		}
	}
}
