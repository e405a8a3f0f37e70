/*
 * Accumulates layer pixels into one buffer of five bytes per pixel, sized from bounds. The first
 * Process call fills the buffer by copying raw layer data. Each later call alpha-blends new data
 * over it using the layer's opacity and, when the layer has more than four channels, its per-pixel
 * fifth channel. Layer must be set before the first call, because both paths read its channel
 * count.
 */
using System;

[Tag]
internal sealed class PixelBlendLoader : SelneNo.IPartialRawDataLoader
{
	private PsdChannelInfo[] channelInformation;

	private PsdLayer layer;

	private readonly int stride;

	private byte[] pixels;

	private SelneNo.Rectangle bounds;

	public PixelBlendLoader(SelneNo.Rectangle bounds)
	{
		this.bounds = bounds;
		// Five bytes per pixel, so a width of 10 gives a row stride of 50.
		stride = bounds.Width * 5;
	}

	public PsdChannelInfo[] ChannelInformation
	{
		get
		{
			PsdChannelInfo[] result = channelInformation;
			return result;
		}
		set
		{
			channelInformation = value;
		}
	}

	public byte[] Pixels
	{
		get
		{
			byte[] result = pixels;
			return result;
		}
	}

	public PsdLayer Layer
	{
		get
		{
			PsdLayer result = layer;
			return result;
		}
		set
		{
			layer = value;
		}
	}

	public void Process(SelneNo.Rectangle rectangle, byte[] data, SelneNo.Point start, SelneNo.Point end)
	{
		int offset;
		byte[] target;
		byte alpha;

		int sourceIndex, targetIndex, readIndex;
		byte[] source;
		int row, column, channels;

		if (pixels == null)
		{
			// The first call only copies. The buffer's fifth byte takes the source's fifth
			// channel, or 255 when the layer has four channels.
			pixels = new byte[stride * bounds.Height];
			channels = layer.GetChannelCount();
			targetIndex = start.Y * stride + start.X * 5;
			column = start.X;
			readIndex = 0;
			while (targetIndex < pixels.Length && readIndex < data.Length)
			{
				pixels[targetIndex] = data[readIndex];
				pixels[targetIndex + 1] = data[readIndex + 1];
				pixels[targetIndex + 2] = data[readIndex + 2];
				pixels[targetIndex + 3] = data[readIndex + 3];
				pixels[targetIndex + 4] = channels > 4 ? data[readIndex + 4] : (byte)255;
				targetIndex += 5;
				readIndex += channels;
				// Reaching rectangle.Right wraps to the next row and skips the bytes outside the
				// rectangle: stride 50 and rectangle width 4 skip 30.
				if (++column == rectangle.Right)
				{
					column = rectangle.Left;
					targetIndex += stride - rectangle.Width * 5;
				}
			}
			return;
		}
		byte opacity, top0, top1, top2, top3, bottom0, bottom1, bottom2, bottom3;
		// Rectangle coordinates index the buffer directly, without subtracting the bounds origin.
		int xOffset = rectangle.X * 5;
		source = data;
		target = pixels;
		opacity = layer.GetOpacity();
		int layerChannels = layer.GetChannelCount();
		sourceIndex = 0;
		for (row = rectangle.Top; row < rectangle.Bottom; row++)
		{
			offset = stride * row + xOffset;
			for (column = 0; column < rectangle.Width; offset += 5, column++)
			{
				top0 = source[sourceIndex++];
				top1 = source[sourceIndex++];
				top2 = source[sourceIndex++];
				top3 = source[sourceIndex++];
				alpha = opacity;
				if (layerChannels > 4)
				{
					// Source alpha is scaled by opacity: 128 at opacity 128 gives round(16384 /
					// 255.0) = 64.
					alpha = (byte)System.Math.Round(source[sourceIndex++] * opacity / 255.0);
				}
				bottom0 = target[offset];
				bottom1 = target[offset + 1];
				bottom2 = target[offset + 2];
				bottom3 = target[offset + 3];

				switch (alpha)
				{
					case 0:
						//没有叠加值，直接返回背景
						target[offset] = bottom0;
						target[offset + 1] = bottom1;
						target[offset + 2] = bottom2;
						target[offset + 3] = bottom3;
						continue;
					case 255:
						//不透明
						target[offset] = top0;
						target[offset + 1] = top1;
						target[offset + 2] = top2;
						target[offset + 3] = top3;
						continue;
				}
				//overlay非0或255
				target[offset] = (byte)(top0 * alpha / 255 + bottom0 * (255 - alpha) / 255);
				target[offset + 1] = (byte)(top1 * alpha / 255 + bottom1 * (255 - alpha) / 255);
				target[offset + 2] = (byte)(top2 * alpha / 255 + bottom2 * (255 - alpha) / 255);
				target[offset + 3] = (byte)(top3 * alpha / 255 + bottom3 * (255 - alpha) / 255);
			}
		}
	}

	/// <summary>
	/// loadOptions is ignored.
	/// </summary>
	public void Process(SelneNo.Rectangle rectangle, byte[] data, SelneNo.Point start, SelneNo.Point end, SelneNo.LoadOptions loadOptions)
	{
		Process(rectangle, data, start, end);
	}
}
