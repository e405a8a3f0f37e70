/*
 * Base for DICOM region loaders. The constructor maps the image's photometric interpretation
 * string to an id from 0 to 3 that subclasses read. LoadRegion locks the image's data stream
 * container and then hands off to the subclass's DecodePixels, so region loads on one image run
 * one at a time. ValidateRegion lets subclasses reject rectangles wider or taller than the image.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Dicom;

internal abstract class DicomPixelLoader : IDicomRegionLoader
{
	protected readonly System.IO.Stream dataStream;
	protected readonly ImageBase loaderContext;
	protected readonly int photoInterpretationId;
	private DicomImageInfo imageInfo;

	protected abstract void DecodePixels(DicomImage image, Rectangle rectangle, int loadOption, IPartialArgb32PixelLoader pixelLoader);

	protected DicomPixelLoader(System.IO.Stream stream, DicomImageInfo info, ImageBase context)
	{
		dataStream = stream;
		SetImageInfo(info);
		loaderContext = context;
		// An interpretation matching none of the four strings leaves photoInterpretationId at its
		// default of 0, the same value as the first match.
		string interpretation = info.PhotoInterpretation;
		if (interpretation == StringDecoder.DecodeString(312610390))
		{
			photoInterpretationId = 0;
		}
		else if (interpretation == StringDecoder.DecodeString(312610404))
		{
			photoInterpretationId = 1;
		}
		else if (interpretation == StringDecoder.DecodeString(312610418))
		{
			photoInterpretationId = 2;
		}
		else if (interpretation == StringDecoder.DecodeString(312610334))
		{
			photoInterpretationId = 3;
		}
	}

	protected DicomImageInfo GetImageInfo()
	{
		return imageInfo;
	}

	protected void SetImageInfo(DicomImageInfo info)
	{
		imageInfo = info;
	}

	public void LoadRegion(DicomImage image, Rectangle rectangle, int loadOption, IPartialArgb32PixelLoader pixelLoader)
	{
		lock (image.DataStreamContainer.SyncRoot)
		{
			DecodePixels(image, rectangle, loadOption, pixelLoader);
		}
	}

	protected void ValidateRegion(Rectangle rectangle, int loadOption)
	{
		// Only width and height are compared with the image; the rectangle's position is not
		// checked.
		if (rectangle.Width > GetImageInfo().Width || rectangle.Height > GetImageInfo().Height)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312670672), StringDecoder.DecodeString(312670695));
		}
	}
}
