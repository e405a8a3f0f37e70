/*
 * Searches the slides of a presentation for barcode signatures held in images. For each requested
 * page it walks the shapes and takes either an AutoShape's picture fill or a PictureFrame's image.
 * Each image is re-encoded as PNG into a memory stream handed to the parameters, and then the
 * barcode search runs on it. Every signature found is stamped with the bounds of its shape and
 * added to the result. SetPresentation must be called before Visit.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Aspose.Slides;
using GalnoRas.Signature;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using Rectangle = System.Drawing.Rectangle;

internal sealed class PresentationSignatureSearcher : SearchResultWalker, IPresentationHolder
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Presentation presentation;

	internal PresentationSignatureSearcher(SignatureSettings settings)
		: base(TypeCache<LicenseActivator>.GetOrCreate(), TypeCache<SearchOptionsSource>.GetOrCreate(), settings)
	{
		SetContentHandler(TypeCache<ShapeSearchRule>.GetOrCreate());
	}

	public Presentation Presentation()
	{
		return presentation;
	}

	public void SetPresentation(Presentation value)
	{
		presentation = value;
	}

	internal override void Visit(SearchResult result, SearchOptions options, SignatureSearchParameters parameters, BarcodeVerifier2.SearchHandler handler)
	{
		Presentation document = Presentation();
		// The loader receives the slide count and returns page numbers counted from 1, hence page
		// - 1 below. A null list searches nothing and logs nothing.
		List<int> pages = parameters.GetLoader().Invoke(((ICollection)document.Slides).Count);
		if (pages != null)
		{
			foreach (int page in pages)
			{
				using (IEnumerator<IShape> enumerator = document.Slides[page - 1].Shapes.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						IShape shape = enumerator.Current;
						IPPImage image = null;
						Rectangle rectangle = default(Rectangle);
						AutoShape autoShape = shape as AutoShape;
						if (autoShape != null)
						{
							if (autoShape.FillFormat != null && autoShape.FillFormat.PictureFillFormat != null && autoShape.FillFormat.PictureFillFormat.Picture != null && autoShape.FillFormat.PictureFillFormat.Picture.Image != null)
							{
								image = autoShape.FillFormat.PictureFillFormat.Picture.Image;
								rectangle = GetShapeBounds(autoShape);
							}
						}
						else
						{
							IPictureFrame pictureFrame = shape as PictureFrame;
							if (pictureFrame != null && pictureFrame.PictureFormat != null && pictureFrame.PictureFormat.Picture != null && pictureFrame.PictureFormat.Picture.Image != null)
							{
								image = pictureFrame.PictureFormat.Picture.Image;
								rectangle = GetShapeBounds(pictureFrame);
							}
						}
						if (image != null)
						{
							using (MemoryStream memoryStream = new MemoryStream())
							{
								// The file type is taken from the image before it is re-encoded,
								// so the search context keeps the image's own type even though the
								// stream holds PNG bytes.
								GalnoRas.Signature.Domain.FileType fileType = TransparentSignatureRenderer.GetFileTypeFromImage(image.SystemImage);
								image.SystemImage.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
								// Each image replaces the stream on the shared parameters before
								// its own search runs.
								parameters.SetStream(memoryStream);
								List<BaseSignature> signatures = BarcodeVerifier2.SearchBarcodes(new SearchContext3(options, parameters, page, handler, fileType));
								if (signatures.Count > 0)
								{
									foreach (BaseSignature signature in signatures)
									{
										signature.ApplyBounds(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
									}
									result.Signatures.AddRange(signatures);
								}
							}
						}
					}
				}
				// Checked once per slide, and false skips the remaining pages.
				if (!RaiseProcessProgress())
				{
					break;
				}
			}
			// Logs the number of pages requested, even when the progress check stopped the loop
			// early.
			LogSearchResult(options, pages.Count);
		}
	}

	/// <summary>
	/// Casting truncates toward zero, so an X of 10.7 becomes 10.
	/// </summary>
	internal static Rectangle GetShapeBounds(AutoShape shape)
	{
		return new Rectangle((int)shape.X, (int)shape.Y, (int)shape.Width, (int)shape.Height);
	}

	internal static Rectangle GetShapeBounds(IPictureFrame frame)
	{
		System.Drawing.RectangleF rectangle = frame.Frame.Rectangle;
		// Uses the frame rectangle's left and top, truncated the same way.
		return new Rectangle((int)rectangle.Left, (int)rectangle.Top, (int)rectangle.Width, (int)rectangle.Height);
	}
}
