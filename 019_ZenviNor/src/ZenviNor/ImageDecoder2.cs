/*
 * Decodes an image entity from a header stream. One byte selects the pixel format, two bytes give
 * width and height, and then width × height × bytes-per-pixel raw bytes are read as the payload. A
 * null state, a non-ByteTagNode element, a null header or any exception while reading yields
 * false. The processing step does nothing and reports success.
 */
using System;

namespace ZenviNor
{
	internal sealed class ImageDecoder2 : CodecBase4
	{
		private readonly int[] bytesPerPixel;

		public ImageDecoder2()
		{
			// Index 0 means 3 bytes per pixel and index 1 means 4; the tag byte read first picks
			// the entry.
			bytesPerPixel = new int[2] { 3, 4 };
		}

		internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480()
		{
			return new ByteTagNode();
		}

		internal override bool ReadEntity(IRenderState2 state, StyledElement element)
		{
			if (state == null)
			{
				return false;
			}
			int width = 0;
			int height = 0;
			ByteTagNode node = element as ByteTagNode;
			if (node == null)
			{
				return false;
			}
			if (state.GetHeader() == null)
			{
				return false;
			}
			try
			{
				node.SetTagValue(state.GetHeader().__n58bdc1ade8140a15f907e032(1)[0]);
				byte b = state.GetHeader().__n58bdc1ade8140a15f907e032(1)[0];
				byte b2 = state.GetHeader().__n58bdc1ade8140a15f907e032(1)[0];
				width = b;
				height = b2;
				// A zero byte stands for 256, so each side ranges from 1 to 256; bytes 0 and 16
				// give 256×16.
				if (width == 0)
				{
					width = 256;
				}
				if (height == 0)
				{
					height = 256;
				}
				node.SetTagType(new PixelPoint(width, height));
				// Tag 1 at 256×16 needs 256*16*4 = 16384 bytes; a tag above 1 indexes past the
				// table and the catch turns that into false.
				int num = width * height * bytesPerPixel[(int)node.GetTagValue()];
				node.SetPayload(state.GetHeader().__n58bdc1ade8140a15f907e032(num));
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}

		internal override bool ProcessEntity(IRenderState2 state, StyledElement element)
		{
			return true;
		}
	}
}
