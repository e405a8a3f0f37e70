/*
 * Base for image content with several frames, such as GIF and TIFF. The ImageContent constructor
 * loads the image, then the subclass builds the frame list and installs it with SetFrames and as
 * the children. Document info reports one page per frame, numbered from 1 with each frame's own
 * size, so three frames give pages 1, 2 and 3.
 */
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Options;
using GalnoRas.Watermark.Options.Image;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Contents.Image
{
	[ComVisible(false)]
	public abstract partial class MultiframeImageContent : ImageContent
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ImageFrameCollection _frames;

		public ImageFrameCollection Frames
		{
			get
			{
				return _frames;
			}
		}

		internal void SetFrames(ImageFrameCollection frames)
		{
			_frames = frames;
		}

		internal override IDocumentInfo GetDocumentInfo()
		{
			IList<PageInfo> pages = new List<PageInfo>(Frames.Count);
			for (var index = 0; index < Frames.Count; index++)
			{
				pages.Add(new PageInfo(index + 1, Frames[index].Width, Frames[index].Height));
			}
			return new DocumentInfo3(GetFileType(), false, Frames.Count, GetSource().GetLength(), pages);
		}

		internal override void ApplyWatermark(Watermark watermark, WatermarkOptions options)
		{
			MultiframeImageWatermarkOptions imageWatermarkOptions = options as MultiframeImageWatermarkOptions;
			if (imageWatermarkOptions != null)
			{
				// A FrameIndex of -1 targets the whole image, and any other value is a zero-based
				// position in Frames. Options of any other type also watermark the whole image.
				if (imageWatermarkOptions.FrameIndex == -1)
					ScanWatermark(watermark);
				else
					Frames[imageWatermarkOptions.FrameIndex].ScanWatermark(watermark);
			}
			else
				ScanWatermark(watermark);
		}
	}
}
