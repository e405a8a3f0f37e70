/*
 * Loads an image from an operation's input stream, converts formats that need rasterizing or page
 * conversion, records the page count and output format on the operation, and returns the image in
 * a result. The one-argument Extract takes the stream from the operation's input, and the
 * two-argument form passes true so the stream is kept. ReleaseArchive disposes the image the
 * operation holds and clears its document.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Cdr;
using SelneNo.FileFormats.Cmx;
using SelneNo.FileFormats.Tiff;
using SelneNo.ImageOptions;
using ImageFormat = System.Drawing.Imaging.ImageFormat;

internal sealed class ImageSaver : TypeCache<ImageSaver>, IDocumentLoader2
{
	public LoadResult Extract(SignatureOperation operation)
	{
		Stream stream = operation.GetProcessInput().GetStream();
		return Extract(stream, operation);
	}

	public LoadResult Extract(Stream stream, SignatureOperation operation)
	{
		return Extract(stream, operation, true);
	}

	/// <summary>
	/// keepStream is unboxed to bool at the end; true stores the stream on the operation.
	/// </summary>
	public LoadResult Extract(Stream stream, SignatureOperation operation, object keepStream)
	{
		Image image = null;
		Exception error = null;
		try
		{
			operation.LogLoadStart();
			// Rewinds a seekable stream so loading starts at the beginning even if the stream was
			// read before.
			StreamHelper.RewindIfSeekable(stream);
			operation.GetLoadOptions().SetLoadFlag(false);
			image = ImageLoader4.LoadImage(stream);
			image = ConvertToSupportedFormat(operation, image, operation.GetDocumentFormat());
			// One page is the default; TIFF frames or CDR and CMX pages overwrite it, and a null
			// array gives 0.
			operation.SetPageCount(1);
			// Any error while reading page info is swallowed, leaving the last page count set.
			try
			{
				if (image is TiffImage tiffImage)
				{
					operation.SetPageCount(tiffImage.Frames?.Length ?? 0);
				}
				else if (image is CdrImage cdrImage)
				{
					operation.SetPageCount(cdrImage.Pages?.Length ?? 0);
				}
				else if (image is CmxImage cmxImage)
				{
					operation.SetPageCount(cmxImage.Pages?.Length ?? 0);
				}
			}
			catch
			{
			}
			if ((bool)keepStream)
			{
				operation.SetSourceStream(stream);
			}
			operation.LogResult(image);
		}
		catch (Exception ex)
		{
			// The exception is kept so the finally block can log it, then rethrown unchanged.
			error = ex;
			throw;
		}
		finally
		{
			// Runs on success and failure; image is null if the failure came before loading
			// finished.
			operation.LogLoadResult(error, image, null);
		}
		return new SaveResult(image);
	}

	internal static Image ConvertToSupportedFormat(SignatureOperation operation, Image image, DocumentFormat2 format)
	{
		if (image == null)
		{
			return null;
		}
		Image result = image;
		// JPEG is reported for any format not matched below, including CDR and CMX when no TIFF
		// conversion happens.
		ImageFormat imageFormat = ImageFormat.Jpeg;
		switch (format)
		{
			case DocumentFormat2.Png:
			case DocumentFormat2.Webp:
				imageFormat = ImageFormat.Png;
				break;
			case DocumentFormat2.Tiff:
			case DocumentFormat2.Tif:
				imageFormat = ImageFormat.Tiff;
				break;
			case DocumentFormat2.Gif:
				imageFormat = ImageFormat.Gif;
				break;
			case DocumentFormat2.Bmp:
				imageFormat = ImageFormat.Bmp;
				break;
			case DocumentFormat2.Emf:
			case DocumentFormat2.Svg:
				// EMF and SVG are saved as PNG into memory and loaded again; the original image is
				// disposed and the reloaded one is returned.
				using (Stream buffer = new MemoryStream())
				{
					result.Save(buffer, new PngOptions());
					result = ImageLoader4.LoadImage(buffer);
				}
				image.Dispose();
				imageFormat = ImageFormat.Png;
				break;
			case DocumentFormat2.Wmf:
				using (Stream buffer = new MemoryStream())
				{
					// WMF rasterization uses the image's own size as the page size.
					result.Save(buffer, new PngOptions
					{
						VectorRasterizationOptions = new WmfRasterizationOptions
						{
							PageSize = result.Size
						}
					});
					result = ImageLoader4.LoadImage(buffer);
				}
				image.Dispose();
				imageFormat = ImageFormat.Png;
				break;
			case DocumentFormat2.Cdr:
				// Only a SignedDocumentProcessor converts CDR to TIFF; other operations keep the
				// original image.
				if (operation is SignedDocumentProcessor && image is CdrImage cdrImage)
				{
					result = PageImageExporter.ConvertCdrToTiff(cdrImage);
					imageFormat = ImageFormat.Tiff;
				}
				break;
			case DocumentFormat2.Cmx:
				if (operation is SignedDocumentProcessor && image is CmxImage cmxImage)
				{
					result = PageImageExporter.ConvertCmxToTiff(cmxImage);
					imageFormat = ImageFormat.Tiff;
				}
				break;
		}
		// Only ImageSignature3 operations record the chosen format.
		if (operation is ImageSignature3 signature)
		{
			signature.SetImageFormat(imageFormat);
		}
		return result;
	}

	/// <summary>
	/// Disposes any image the operation holds, clears it, and always clears the document.
	/// </summary>
	public void ReleaseArchive(SignatureOperation operation)
	{
		IImageHolder holder = operation as IImageHolder;
		if (holder != null && holder.Image() != null)
		{
			holder.Image().Dispose();
			holder.SetImage(null);
		}
		operation.SetDocument(null);
	}
}
