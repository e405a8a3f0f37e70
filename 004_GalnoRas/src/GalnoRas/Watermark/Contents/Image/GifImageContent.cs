/*
 * Loads a GIF as multiframe image content. After the base constructor has loaded the image, it
 * splits the GIF's blocks into frame blocks, turns on palette auto-adjustment, and exposes the
 * frames, numbered from 1, both as Frames and as child parts that watermarks can target. Saving
 * uses GIF save options, and preview goes through the GIF frame provider.
 */
using SelneNo.FileFormats.Gif;
using SelneNo.FileFormats.Gif.Blocks;
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Options;
using GalnoRas.Watermark.Options.Image;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Contents.Image
{
	[ComVisible(false)]
	public sealed class GifImageContent : MultiframeImageContent
	{
		internal GifImageContent(StreamSlice source, WatermarkStrategyRegistry<ContentSource2> registry, GifImageLoadOptions options, WatermarkerSettings settings)
			: base(source, registry, FileType.GIF, options, settings)
		{
			// The cast throws InvalidCastException when the loaded image is not a GifImage.
			GifImage image = (GifImage)GetImage().GetImage();
			GifFrameBlock[] gifFrameBlocks = GifFrameExtractor.ExtractFrameBlocks(image.Blocks);
			image.AutoAdjustPalette = true;
			SetFrames(new ImageFrameCollection(this, gifFrameBlocks, registry, true));
			SetChildren((IReadableList<ContentPart>)Frames);
		}

		internal override void SaveAs(string filePath)
		{
			base.SaveAs(filePath, (SaveOptions)new GifImageSaveOptions());
		}

		internal override void SaveAs(Stream stream)
		{
			base.SaveAs(stream, (SaveOptions)new GifImageSaveOptions());
		}

		internal override void GeneratePreview(PreviewOptions options)
		{
			GifImage gifImage = (GifImage)GetImage().GetImage();
			new GifFrameProvider(options, gifImage).RenderPages();
		}
	}
}
