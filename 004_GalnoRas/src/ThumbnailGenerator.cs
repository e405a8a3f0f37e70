/*
 * Renders the chosen slides of a presentation stream into images, one ImageResult per slide, then
 * registers the whole list before returning it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.IO;
using Aspose.Slides;

#pragma warning disable
internal sealed class ThumbnailGenerator : IEntryReader
{
	public List<ImageResult> GenerateThumbnails(Stream stream, RenderOptions3 options)
	{
		var dimensions = new Dimensions4(options.GetPayload(), options.GetName());
		using (var loader = new PresentationLoader7(stream, dimensions, true))
		{
			// The scale is Limit over 96; for example, 192 gives a scale of 2, which doubles each
			// dimension.
			float scale = options.Limit() / 96F;
			// Scaling is used unless both Position and Offset are positive. In that case they give
			// an explicit width and height.
			bool useScale = options.Position() <= 0 || options.Offset() <= 0;
			var size = new Size((int)loader.Presentation.SlideSize.Size.Width, (int)loader.Presentation.SlideSize.Size.Height);
			if (options.Position() > 0 && options.Offset() > 0)
			{
				size = new Size(options.Position(), options.Offset());
			}

			List<ImageResult> results = new List<ImageResult>();
			foreach (int slideNumber in options.GetShardIdsOrDefault(loader.Presentation.Slides.Count))
			{
				// Slide numbers are one-based.
				ISlide slide = loader.Presentation.Slides[slideNumber - 1];
				Bitmap bitmap = useScale ? slide.GetThumbnail(scale, scale) : slide.GetThumbnail(size);
				// The image stream is not disposed here; it is passed on inside the returned
				// ImageResult.
				var imageStream = new MemoryStream();
				bitmap.Save(imageStream, SaveFormatMapper.ToBitmapFormat(options.Format()));
				bitmap.Dispose();
				ImageResult result = new ImageResult(slideNumber, imageStream);
				results.Add(result);
			}

			// Registration happens only after every slide renders. If any slide throws,
			// registration is skipped, and the using block still disposes the loader.
			ThumbnailRegistry.Register(results);
			return results;
		}
	}
}
#pragma warning restore
