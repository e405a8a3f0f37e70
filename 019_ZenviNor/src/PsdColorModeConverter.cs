/*
 * Applies per-channel levels adjustments from a levels resource to 32-bit pixels. The constructor
 * must find that resource, throwing if it is missing, and then derive the last channel index from
 * the source color mode; Apply relies on both. Each pixel is split into channels and each channel
 * goes through its own levels. RGB and CMYK images then also apply the composite levels to every
 * channel, and the pixel is rebuilt in place with its original top byte.
 */
using System;
using ZenviNor;
using ZenviNor.FileFormats.Psd;

[MarkedCode]
internal sealed partial class PsdColorModeConverter : ColorBalanceBase
{
	/// <summary>
	/// FindLevelsResource runs before InitializeChannelCount, so with no levels resource the object
	/// is disposed and the exception thrown before any channel count is set.
	/// </summary>
	internal PsdColorModeConverter(ImageSource source, ColorItem[] resources) : base(source, (IColorPalette)null, resources)
	{
		SetResourceBlocks(resources);
		FindLevelsResource(resources);
		InitializeChannelCount();
	}

	public IChannalraRexs GetBaseLevels()
	{
		bool hasComposite = HasCompositeChannel();
		IChannalraRexs levels;
		if (hasComposite)
		{
			levels = levelsResource.GetChannalraRexs(0);
		}
		else
		{
			levels = null;
		}

		return levels;
	}

	/// <summary>
	/// Resource entry 0 holds the composite levels, so channel n reads entry n + 1; for example,
	/// channel 0 reads entry 1.
	/// </summary>
	public IChannalraRexs GetLevelsAt(int channel)
	{
		ValidateChannel(channel);
		IChannalraRexs levels = levelsResource.GetChannalraRexs(channel + 1);
		return levels;
	}

	internal override ProcessResult<int[], Rectangle> Apply(Rectangle area, int[] pixels, Point sourcePoint, Point destinationPoint)
	{
		int pixelIndex, channel;
		// Rgb sets the last index to 3, so four channels are adjusted. Bitmap, Indexed and
		// Multichannel set -1, giving empty arrays, so no channel is adjusted but each pixel is
		// still split and rebuilt.
		byte[] channels = new byte[lastChannelIndex + 1];
		int levelIndex, compositeChannel;
		IChannalraRexs[] levels = new IChannalraRexs[lastChannelIndex + 1];
		for (levelIndex = 0; levelIndex < levels.Length; levelIndex++)
		{
			levels[levelIndex] = GetLevelsAt(levelIndex);
		}

		IChannalraRexs baseLevels = GetBaseLevels();
		bool hasComposite = HasCompositeChannel();
		for (pixelIndex = 0; pixelIndex < pixels.Length; pixelIndex++)
		{
			SplitChannels(pixels[pixelIndex], ref channels);
			for (channel = 0; channel <= lastChannelIndex; channel++)
			{
				channels[channel] = ApplyLevels(channels[channel], levels[channel]);
			}

			bool applyComposite = hasComposite;
			if (applyComposite)
			{
				for (compositeChannel = 0; compositeChannel <= lastChannelIndex; compositeChannel++)
				{
					channels[compositeChannel] = ApplyLevels(channels[compositeChannel], baseLevels);
				}
			}

			pixels[pixelIndex] = CombineChannels(channels, (byte)(pixels[pixelIndex] >> 24));
		}

		ProcessResult<int[], Rectangle> result = new ProcessResult<int[], Rectangle>(pixels, area);
		return result;
	}

	/// <summary>
	/// Normalizes the value into the input range, clamps it to 0..255, raises it to the power
	/// 1/gamma, stretches it to the output range and clamps it there. With input 0..255, gamma 1
	/// and output 0..255, the value 128 becomes 128/255, then 128.0, then 128.
	/// </summary>
	private byte ApplyLevels(byte value, IChannalraRexs levels)
	{
		double result = ((double)value - (double)levels.GetInputShadow()) / (levels.GetInputHighlight() - levels.GetInputShadow());
		result = Math.Min(255d, Math.Max(0d, result));
		result = Math.Pow(result, (double)(1f / levels.GetGamma()));
		result = result * (levels.GetOutputHighlight() - levels.GetOutputShadow()) + levels.GetOutputShadow();
		byte adjusted = (byte)Math.Min((double)levels.GetOutputHighlight(), Math.Max((double)levels.GetOutputShadow(), result));
		return adjusted;
	}

	private bool HasCompositeChannel()
	{
		bool hasComposite = GetSourceStream().GetColorMode() == ColorModes.Cmyk || GetSourceStream().GetColorMode() == ColorModes.Rgb;
		return hasComposite;
	}

	/// <summary>
	/// Channels up to the last index pass. Beyond it, Bitmap, Indexed and Multichannel throw
	/// ColorModeException, the other listed modes throw ArgumentOutOfRangeException, and a mode not
	/// listed throws nothing.
	/// </summary>
	private void ValidateChannel(int channel)
	{
		bool isInRange = channel <= lastChannelIndex;
		if (isInRange)
		{
		}
		else
		{
			ColorModes colorMode = GetSourceStream().GetColorMode();
			ColorModes mode = colorMode;
			switch (mode)
			{
				case ColorModes.Bitmap:
				case ColorModes.Indexed:
				case ColorModes.Multichannel:
					throw new ColorModeException(StringTable.GetString(-933795522));
				case ColorModes.Grayscale:
					throw new ArgumentOutOfRangeException(StringTable.GetString(-933795365));
				case ColorModes.Rgb:
					throw new ArgumentOutOfRangeException(StringTable.GetString(-933795431));
				case ColorModes.Cmyk:
					throw new ArgumentOutOfRangeException(StringTable.GetString(-933795755));
				case ColorModes.Duotone:
					throw new ArgumentOutOfRangeException(StringTable.GetString(-933795604));
				case ColorModes.Lab:
					throw new ArgumentOutOfRangeException(StringTable.GetString(-933795668));
			}
		}
	}

	private void InitializeChannelCount()
	{
		var colorMode = GetSourceStream().GetColorMode();
		switch (colorMode)
		{
			case ColorModes.Bitmap:
			case ColorModes.Indexed:
			case ColorModes.Multichannel:
				lastChannelIndex = -1;
				break;
			case ColorModes.Grayscale:
			case ColorModes.Duotone:
				lastChannelIndex = 0;
				break;
			case ColorModes.Rgb:
				lastChannelIndex = 3;
				break;
			case ColorModes.Cmyk:
				lastChannelIndex = 4;
				break;
			case ColorModes.Lab:
				lastChannelIndex = 2;
				break;
		}
	}

	/// <summary>
	/// Keeps the last ColorPaletteResource in the array, since the loop does not stop at a match.
	/// </summary>
	private void FindLevelsResource(ColorItem[] resources)
	{
		foreach (ColorItem item in resources)
		{
			bool isLevels = item is ColorPaletteResource;
			if (isLevels)
			{
				levelsResource = (ColorPaletteResource)item;
			}
		}

		{
			bool isMissing = levelsResource == null;
			if (isMissing)
			{
				Dispose();
				throw new ColorModeException(StringTable.GetString(-933793947));
			}
		}
	}
}
