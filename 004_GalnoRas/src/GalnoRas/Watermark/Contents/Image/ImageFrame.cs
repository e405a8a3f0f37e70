/*
 * One frame of an image content. It holds an image part and asks that part for Height and Width on
 * every access instead of storing them.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Contents.Image
{
	[ComVisible(false)]
	public class ImageFrame : ContentPart
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ImageContentPart _image;

		internal ImageFrame(ImageContent content, WatermarkStrategyRegistry<ContentSource2> registry, ImageContentPart image)
			: base(content, registry)
		{
			SetImage(image);
		}

		public int Height
		{
			get
			{
				int height = GetImage().GetHeight();
				return height;
			}
		}

		public int Width
		{
			get
			{
				int width = GetImage().GetWidth();
				return width;
			}
		}

		internal ImageContentPart GetImage()
		{
			return _image;
		}

		private void SetImage(ImageContentPart value)
		{
			_image = value;
		}
	}
}
