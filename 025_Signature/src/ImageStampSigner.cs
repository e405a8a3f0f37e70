/*
 * Draws image stamp signatures onto a loaded raster image by walking the context's sign options
 * and handling only ImagesStampSignOptions. Options sized in percents or millimeters first get a
 * crop area computed from the image size, and then the stamp is drawn and one progress step is
 * raised.
 */
using SelneNo;

using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

/// <summary>
/// Handles image stamp signing.
/// </summary>
internal sealed class ImageStampSigner : SingletonBase<ImageStampSigner>, ISignHandler
{
	#region Public Methods

	/// <summary>
	/// Signs the image with stamp signatures.
	/// </summary>
	/// <param name="cache">The cache.</param>
	public void Sign(SigningContext cache)
	{
		Image image = cache.GetDocument() as Image;
		if (image != null)
		{
			foreach (SignOptions option in cache.GetSignOptions().GetItems())
			{
				ImagesStampSignOptions stampSignOptions = option as ImagesStampSignOptions;
				if (stampSignOptions != null)
				{
					try {
						// Relative sizes have to be resolved against this image's pixel size
						// before drawing, so the crop area is stored on the option itself.
						if (stampSignOptions.SizeMeasureType == MeasureType.Percents ||
							stampSignOptions.SizeMeasureType == MeasureType.Millimeters)
						{
							System.Drawing.SizeF imageSize = new System.Drawing.SizeF(image.Width, image.Height);
							PlacementLayout layout =
								new PlacementLayout(stampSignOptions);
							stampSignOptions.SetCropArea(layout.ComputeRectangle(imageSize));
						}

						ImageStamper.DrawSignatureImage(image, stampSignOptions.EnsureImageStream(), stampSignOptions.RotationAngle,
							option, cache.GetSource());

						cache.RaiseProgress();
					} finally {
						// Runs whether drawing succeeds or throws, so each option's resources are
						// cleared before the next option or before the exception propagates.
						stampSignOptions.ClearResources();
					}
				}
			}
		}
	}
	#endregion
}
