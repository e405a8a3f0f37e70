/*
 * Wraps a native slide shape and exposes its rotation, text, geometry type and image. Text goes
 * through a fragment collection created on first access. An auto shape with a text frame gets a
 * live collection over its portions; any other shape gets a collection of type NoFormattedText.
 * Images come from the picture of a picture frame or, for other shapes, from the fill's background
 * image, and SetData picks the side from the shape kind. New images are registered with the
 * presentation content once, and their slide image is reused afterwards.
 */
using System.Runtime.InteropServices;
using Aspose.Slides;
using GalnoRas.Watermark.Contents.Image;
using GalnoRas.Watermark.Search;
using static ArgumentGuard2;

namespace GalnoRas.Watermark.Contents.Presentation 
{
	/// <summary>Presentation shape element</summary>
	[ComVisible(false)]
	public class PresentationShape : PresentationBaseShape, IRotatableTwoDObject
	{
		/// <summary>
		/// Built on first access and kept, so its fragments are the portions loaded at that moment.
		/// </summary>
		private FormattedTextFragmentCollection formattedTextFragments;

		/// <summary>Gets and sets the rotation angle of shape or text</summary>
		public double RotateAngle 
		{
			get { return GetShape().Rotation; }
			set { GetShape().Rotation = (float)value; }
		}

		/// <summary>Gets and sets the text string</summary>
		public string Text 
		{
			get { return FormattedTextFragments.GetText(); }
			set { FormattedTextFragments.SetText(value); }
		}

		/// <summary>Gets collection of formatted text fragments</summary>
		public FormattedTextFragmentCollection FormattedTextFragments
		{
			get 
			{
				if (formattedTextFragments == null) 
				{
					var autoShape = GetShape() as IAutoShape;
                    if (autoShape != null && autoShape.TextFrame != null)
                    {
						formattedTextFragments = new PresentationFormattedTextFragmentCollection(autoShape);
					}
					else
                    {
						formattedTextFragments = new FormattedTextFragmentCollection(FormattedTextFragmentCollectionType.NoFormattedText);
                    }
				}

				return formattedTextFragments;
			}
		}

        /// <summary>Gets the type of shape</summary>
        public PresentationShapeType ShapeType
        {
	        get
	        {
		        if (!(GetShape() is IGeometryShape geometryShape))
		        {
			        return PresentationShapeType.NotDefined;
		        }
                // The native shape type is cast by numeric value, so the two enums must keep
                // matching values.
                return (PresentationShapeType)geometryShape.ShapeType;
	        }
        }

		/// <summary>Gets and sets image of shape</summary>
		public PresentationWatermarkableImage Image 
		{
			get 
			{
				if (GetShape() is IPictureFrame pictureFrame) 
				{
					IPPImage presImage = pictureFrame.PictureFormat.Picture.Image;
					return Presentation.GetContent4().GetOrAddImage(presImage);
				}

				return null;
			}
			set 
			{
				EvaluationLimits.ValidatePartChange();
                // Shapes other than picture frames reject image assignment through
                // ThrowImageNotSettable.
                if (!(GetShape() is IPictureFrame pictureFrame))
                {
			        ThrowImageNotSettable();
			        return;	
                }
                if (value == null)
                {
                    pictureFrame.PictureFormat.Picture.Image = null;
                }
                else
                {
                    value.AttachContent(Presentation.GetContent4());
                    if (value.GetSlideImage() == null) value.SetSlideImage(Presentation.GetContent4().AddImage(value.GetCachedBytes()));
                    pictureFrame.PictureFormat.Picture.Image = value.GetSlideImage();
                }
             }
		}

		internal override GalnoRas.Watermark.Contents.Image.WatermarkableImage GetWatermarkableImage()
		{
			// A picture frame's own image comes first, and the fill background is the fallback.
			return Image ?? ImageFillFormat.BackgroundImage;
		}
		internal override void SetData(byte[] imageData)
		{
			var bmp = imageData != null ? new PresentationWatermarkableImage(imageData) : null;
			if (GetShape() is IPictureFrame) 
			{
				// For picture frames the fill background is cleared so that only the frame picture
				// holds the image; null data clears both.
				ImageFillFormat.BackgroundImage = null;
				Image = bmp;
			}
			else
			{
				ImageFillFormat.BackgroundImage = bmp;
			}
		}
		internal override GalnoRas.Watermark.Search.FormattedTextFragmentCollection GetFormattedFragments()
		{
			return FormattedTextFragments;
		}
		internal override string GetText()
		{
			return Text;
		}
		internal override void SetText(string text)
		{
			Text = text;
		}
	}
}
