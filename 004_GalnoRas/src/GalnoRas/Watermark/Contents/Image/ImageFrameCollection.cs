/*
 * Builds the read-only frame list of an image content by wrapping each source image in an
 * ImageFrame.
 */
using GalnoRas.Watermark.Common;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Contents.Image
{
	[ComVisible(false)]
	public class ImageFrameCollection : ReadOnlyListBase<ImageFrame>
	{
		internal ImageFrameCollection(ImageContent content, IEnumerable<global::SelneNo.Image> imageFrames, WatermarkStrategyRegistry<ContentSource2> registry, bool hasFrames = false)
		{
			int frameIndex = 1;
			foreach (global::SelneNo.Image imageFrame in imageFrames)
			{
				// Multiframe sources get frame indexes counting from 1 in enumeration order, e.g.
				// three TIFF frames become 1, 2 and 3. Single images get a null index.
				if (hasFrames)
					GetItems().Add(new ImageFrame(content, registry, new ImageContentPart(imageFrame, frameIndex++)));
				else
					GetItems().Add(new ImageFrame(content, registry, new ImageContentPart(imageFrame, (int?)null)));
			}
		}
	}
}
