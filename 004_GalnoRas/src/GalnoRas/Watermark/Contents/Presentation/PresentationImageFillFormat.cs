/*
 * Maps the image fill contract onto an Aspose.Slides fill format and the shared
 * PresentationContent. BackgroundImage reads the picture fill through the content's GetOrAddImage
 * and writes it by registering the image bytes with the content. TileAsTexture and Transparency
 * act on that picture fill, and their setters call ValidateBackgroundImage first. Transparency is
 * stored as an alpha modulate effect on the picture's image transform.
 */
using System.Runtime.InteropServices;
using Aspose.Slides;
using Aspose.Slides.Effects;
using static ArgumentGuard2;

namespace GalnoRas.Watermark.Contents.Presentation
{
	/// <summary>Image fill format</summary>
	[ComVisible(false)]
	public class PresentationImageFillFormat : OfficeImageFillFormat<PresentationWatermarkableImage> 
	{
		private readonly IFillFormat fillFormat;
		private readonly PresentationContent content;

		internal PresentationImageFillFormat(IFillFormat fillFormat, PresentationContent content) 
		{
			this.fillFormat = fillFormat;
			this.content = content;
		}

		/// <summary>Gets value determining whether background image is tiled or stretched</summary>
		public override bool TileAsTexture 
		{
			get 
			{
				// Reports false whenever there is no picture fill, whatever the stored fill mode.
				return BackgroundImage != null && fillFormat.PictureFillFormat.PictureFillMode == PictureFillMode.Tile;
			}
			set 
			{
				ValidateBackgroundImage();
				fillFormat.PictureFillFormat.PictureFillMode = value ? PictureFillMode.Tile : PictureFillMode.Stretch;
			}
		}

		/// <summary>Gets and sets background image transparency</summary>
		public override double Transparency 
		{
			get 
			{
				if (BackgroundImage == null) return 0;
				IAlphaModulateFixed alphaFixed = FindAlphaModulateEffect();
				// Amount is the opacity percentage, so an Amount of 25 reads as a transparency of
				// 0.75; without the effect the image counts as opaque.
				return alphaFixed != null ? 1 - alphaFixed.Amount / 100f : 0;
			}
			set 
			{
				ValidateBackgroundImage();
				RequireInRange(nameof(value), value, 0, 1);
				// A transparency of 0.3 gives an alpha of 70. An existing effect is updated rather
				// than a second one being added.
				float alpha = (float)(1 - value) * 100;
                IAlphaModulateFixed alphaFixed = FindAlphaModulateEffect();
                if (alphaFixed != null)
                {
                    alphaFixed.Amount = alpha;
                }
                else
                {
                    fillFormat.PictureFillFormat.Picture.ImageTransform.AddAlphaModulateFixedEffect(alpha);
                }
			}
		}

		/// <summary>Gets and sets background image</summary>
		public override PresentationWatermarkableImage BackgroundImage 
		{
			get 
			{
				if (fillFormat.FillType != FillType.Picture) return null;
				return content.GetOrAddImage(fillFormat.PictureFillFormat.Picture.Image);
			}
            set
            {
                EvaluationLimits.ValidatePartChange();
                if (value == null)
                {
                    // A null image resets a picture fill, or a fill type whose numeric value is
                    // -1, to NoFill; other fill types are left unchanged.
                    if (fillFormat.FillType == FillType.Picture || (int)fillFormat.FillType == -1)
                    {
                        fillFormat.FillType = FillType.NoFill;
                    }

                    return;
                }

                value.AttachContent(content);
                // The bytes are added to the presentation only while the image has no slide image
                // yet; later assignments reuse the stored one.
                if (value.GetSlideImage() == null) value.SetSlideImage(content.AddImage(value.GetCachedBytes()));
                fillFormat.FillType = FillType.Picture;
                fillFormat.PictureFillFormat.Picture.Image = value.GetSlideImage();
            }
		}

		private IAlphaModulateFixed FindAlphaModulateEffect() 
		{
            // Searches from the last effect backwards, so the latest alpha modulate effect is the
            // one read and changed.
            for (int i = fillFormat.PictureFillFormat.Picture.ImageTransform.Count - 1; i >= 0; i--)
			{
				var alpha = fillFormat.PictureFillFormat.Picture.ImageTransform[i] as IAlphaModulateFixed;
				if (alpha != null) return alpha;
			}

			return null;
		}
	}
}
