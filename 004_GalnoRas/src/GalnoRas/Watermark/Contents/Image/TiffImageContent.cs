/*
 * Loads a TIFF as multiframe content. Once the base constructor has loaded the image, the TIFF's
 * frames become ImageFrame objects numbered from 1 and are set as both Frames and children. Saving
 * passes TIFF save options to the two-argument overloads, and preview renders through
 * TiffFramePreview.
 */
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Options;
using GalnoRas.Watermark.Options.Image;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Contents.Image
{
	[ComVisible(false)]
	public class TiffImageContent : MultiframeImageContent
	{
		internal TiffImageContent(StreamSlice source, WatermarkStrategyRegistry<ContentSource2> registry, TiffImageLoadOptions options, WatermarkerSettings settings)
			: base(source, registry, FileType.TIFF, options, settings)
		{
			// The cast throws InvalidCastException when the loaded image is not a TiffImage.
			global::SelneNo.FileFormats.Tiff.TiffImage image = (global::SelneNo.FileFormats.Tiff.TiffImage)GetImage().GetImage();
			SetFrames(new ImageFrameCollection(this, image.Frames, registry, true));
			SetChildren((IReadableList<ContentPart>)Frames);
		}

		internal override void SaveAs(string filePath)
		{
			SaveAs(filePath, (SaveOptions)new TiffImageSaveOptions());
		}

		internal override void SaveAs(Stream stream)
		{
			SaveAs(stream, (SaveOptions)new TiffImageSaveOptions());
		}

		internal override void GeneratePreview(PreviewOptions options)
		{
			global::SelneNo.FileFormats.Tiff.TiffImage tiffImage = (global::SelneNo.FileFormats.Tiff.TiffImage)GetImage().GetImage();
			new TiffFramePreview(options, tiffImage).RenderPages();
		}
	}
}
