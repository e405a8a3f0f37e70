/*
 * Checks QR code verify options against the pictures on a presentation's slides. Each option is
 * reset to invalid, resolved to the slide numbers it covers, and then checked slide by slide, with
 * VerifySlide rendering every picture on a slide to PNG and passing it to the QR code check. The
 * overall answer is read back from the options collection, not from a local variable.
 */
using System.IO;
using System.Collections.Generic;

using Aspose.Slides;

using GalnoRas.Signature.Options;

/// <summary>
/// Handles slides document QR code verification.
/// </summary>
internal sealed class SlidesQrCodeVerifier : SingletonBase<SlidesQrCodeVerifier>, IVerifier
{
	#region Public Methods

	/// <summary>
	/// Verifies the QR code options of the presentation.
	/// </summary>
	/// <param name="cache">The cache.</param>
	/// <returns>True if verification succeeded.</returns>
	public bool IsValid(VerifyOptionsHolder cache)
	{
		// The direct cast throws InvalidCastException if the holder is not a PresentationSource.
		Presentation presentation = ((PresentationSource)cache).GetPresentation();
		if (presentation != null)
		{
			foreach (VerifyOptions verifyOption in cache.VerifyOptions().GetItems())
			{
				SlidesVerifyQRCodeOptions option = verifyOption as SlidesVerifyQRCodeOptions;
				option.SetValid(false);
				// The numbers are 1-based and are turned into indexes by subtracting 1 when each
				// slide is fetched.
				List<int> slideNumbers = option.GetPageNumbers(presentation.Slides.Count);
				if (slideNumbers == null || slideNumbers.Count <= 0) {
					continue;
				}

				// With a page selection the option starts valid and must stay valid on every
				// slide; without one it starts invalid and needs just one matching slide.
				option.SetValid(option.HasPageSelection());
				foreach (int number in slideNumbers)
				{
					// Decides whether this slide still needs checking; without a selection and
					// slides 1, 2 and 3, a failure on 1 leads to checking 2, and a match on 2
					// keeps the option valid while 3 is skipped.
					bool flag = option.HasPageSelection() && option.IsValid || option.HasPageSelection() == false && option.IsValid == false;
					option.SetValid(flag ? VerifySlide(option, presentation.Slides[number - 1]) : option.IsValid);
					// Progress is raised for every listed slide, including those skipped by the
					// flag.
					cache.RaiseProgress();
				}
			}
		}
		return cache.VerifyOptions().IsValid;
	}
	#endregion

	private bool VerifySlide(SlidesVerifyQRCodeOptions option, ISlide slide)
	{
		// An empty expected text fails the slide at once, without scanning its shapes.
		bool valid = !string.IsNullOrEmpty(option.Text);
		if (valid)
		{
			bool found = false;
			foreach (IShape shape in slide.Shapes)
			{
				IPPImage image = null;
				// A picture can be an AutoShape's picture fill or a PictureFrame's image; every
				// other shape has no image and leaves found unchanged.
				if (shape is AutoShape)
				{
					AutoShape autoShape = (AutoShape)shape;
					if (autoShape.FillFormat != null && autoShape.FillFormat.PictureFillFormat != null && autoShape.FillFormat.PictureFillFormat.Picture != null && autoShape.FillFormat.PictureFillFormat.Picture.Image != null)
					{
						image = autoShape.FillFormat.PictureFillFormat.Picture.Image;
					}
				}
				else if (shape is PictureFrame)
				{
					IPictureFrame pf = (IPictureFrame)shape;
					if (pf.PictureFormat != null && pf.PictureFormat.Picture != null && pf.PictureFormat.Picture.Image != null)
					{
						image = pf.PictureFormat.Picture.Image;
					}
				}

				if (image != null)
				{
					using (MemoryStream msForImage = new MemoryStream())
					{
						// Each picture is converted to PNG in memory so that the QR check always
						// gets one format.
						image.SystemImage.Save(msForImage, System.Drawing.Imaging.ImageFormat.Png);
						found = BarcodeHelper.VerifyQRCode(msForImage, option);
					}
				}

				if (found) {
					break;
				}
			}
			valid = found;
		}
		return valid;
	}
}
