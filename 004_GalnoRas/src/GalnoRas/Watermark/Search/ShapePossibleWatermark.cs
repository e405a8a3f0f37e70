/*
 * Adapts a shape wrapper to the possible-watermark API. Position and size come from the base class
 * through the shape as ITwoDObject. Page number, text, formatted fragments and image data are
 * forwarded to the ShapeSearchAdapter, whose default members return null or throw.
 */
using System.Runtime.InteropServices;
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Contents.Image;
using GalnoRas.Watermark.Watermarks;

namespace GalnoRas.Watermark.Search
{
	/// <summary>
	/// Used for the shapes.
	/// </summary>
	/// <typeparam name="T">Shape type.</typeparam>
	[ComVisible(false)]
	public abstract class ShapePossibleWatermark<T> : TwoDObjectPossibleWatermark where T : ShapeSearchAdapter, ITwoDObject
	{
		private readonly T shape;
		/// <summary>
		/// This is the collection that holds the shape; Detach removes the shape from it.
		/// </summary>
		private readonly RemoveOnlyListBase<T> shapesCollection;

		internal ShapePossibleWatermark(T shape, RemoveOnlyListBase<T> shapesCollection) : base(shape)
		{
			this.shape = shape;
			this.shapesCollection = shapesCollection;
		}

		/// <inheritdoc />
		public override int? PageNumber => this.shape.GetPageNumber();

		/// <inheritdoc />
		public override double RotateAngle
		{
			get
			{
				// Shapes that do not implement IRotatableTwoDObject report an angle of 0.
				if (this.shape is IRotatableTwoDObject rotatableShape)
				{
					return rotatableShape.RotateAngle;
				}

				return 0;
			}
		}

		/// <inheritdoc />
		public override FormattedTextFragmentCollection FormattedTextFragments => this.shape.GetFormattedFragments() ?? base.FormattedTextFragments;

		/// <inheritdoc />
		public override string Text
		{
			get { return this.shape.GetText(); }
			// ShapeSearchAdapter.SetText throws by default, so setting text works only where a
			// derived adapter overrides it.
			set { this.shape.SetText(value); }
		}

		internal override WatermarkableImage GetWatermarkableImage()
		{
			return this.shape.GetWatermarkableImage();
		}

		internal override void SetImageData(byte[] watermarkBuffer)
		{
			this.shape.SetData(watermarkBuffer);
		}

		internal override void Detach()
		{
			this.shapesCollection.Remove(this.shape);
		}
	}
}
