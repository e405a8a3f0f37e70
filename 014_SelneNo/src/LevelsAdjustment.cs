/*
 * Applies a levels correction to 32-bit ARGB pixels, using settings from a PSD channel-map
 * resource. The constructor keeps the last ChannelMapRecord in the resource blocks, or disposes
 * and throws if there is none. It then derives the highest channel index from the header's colour
 * mode. Process reads one Levels per channel from record entries 1 and up, and in RGB and CMYK
 * mode also the composite entry 0. Each pixel goes through its channel curve and then, in those
 * modes, through the composite curve. The alpha byte passes through unchanged.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Psd;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class LevelsAdjustment : ImageSourceBase
{
	[JsonProperty]
	private int channelMaxIndex;

	[JsonProperty]
	private ChannelMapRecord levlResource;

	internal LevelsAdjustment(PsdHeader header, ResourceBase[] resourceBlocks)
		: base(header, null, resourceBlocks)
	{
		SetResources(resourceBlocks);
		CheckLevelsResource(resourceBlocks);
		SetChannelMaxIndex();
	}

	/// <summary>
	/// Returns null outside RGB and CMYK, so callers and Process must not use the composite result
	/// in other modes.
	/// </summary>
	public Levels GetCompositeLevels()
	{
		if (!NeedAddAllChannelsCorrection())
		{
			return null;
		}
		return levlResource.GetOrCreateChannel(0);
	}

	/// <summary>
	/// The index is shifted by one because record entry 0 holds the composite levels. Channel 0 of
	/// an RGB image reads entry 1.
	/// </summary>
	public Levels GetChannalraRexs(int channelIndex)
	{
		// Only indexes above channelMaxIndex are rejected; negative indexes are not checked here.
		ThrowIfChannelIndexIsInvalid(channelIndex);
		return levlResource.GetOrCreateChannel(channelIndex + 1);
	}

	internal override Pair<int[], Rectangle> Process(Rectangle bounds, int[] argbs, Point source, Point dest)
	{
		// Sized channelMaxIndex + 1, for example 4 bytes for RGB (index 3), matching the channel
		// count ConvertToBytes fills.
		byte[] allChannelsColor0125 = new byte[channelMaxIndex + 1];
		Levels[] channelColorLevel = new Levels[channelMaxIndex + 1];
		for (int channelIndex = 0; channelIndex < channelColorLevel.Length; channelIndex++)
		{
			channelColorLevel[channelIndex] = GetChannalraRexs(channelIndex);
		}
		// Both values are fetched once, outside the pixel loop, because they do not change per
		// pixel.
		Levels allChannelsColorLevel = GetCompositeLevels();
		bool addAllChannelsCorrection = NeedAddAllChannelsCorrection();
		for (int ai = 0; ai < argbs.Length; ai++)
		{
			ConvertToBytes(argbs[ai], ref allChannelsColor0125);
			for (int channelIndex2 = 0; channelIndex2 <= channelMaxIndex; channelIndex2++)
			{
				allChannelsColor0125[channelIndex2] = ScaleLevels(allChannelsColor0125[channelIndex2], channelColorLevel[channelIndex2]);
			}
			// The composite curve runs after the per-channel curve, so a channel value is remapped
			// twice in RGB and CMYK.
			if (addAllChannelsCorrection)
			{
				for (int channelIndex3 = 0; channelIndex3 <= channelMaxIndex; channelIndex3++)
				{
					allChannelsColor0125[channelIndex3] = ScaleLevels(allChannelsColor0125[channelIndex3], allChannelsColorLevel);
				}
			}
			// The top byte of the original pixel is passed back, so alpha is never touched by
			// either curve.
			argbs[ai] = ToArgb(allChannelsColor0125, (byte)(argbs[ai] >> 24));
		}
		return new Pair<int[], Rectangle>(argbs, bounds);
	}

	/// <summary>
	/// Maps a byte through one levels curve. Example: shadow 10, highlight 245, midtone 1, output 0
	/// to 255, input 127 gives (127-10)/235 ≈ 0.498. Pow with exponent 1 keeps 0.498, times 255
	/// plus 0 is about 126.9, and the byte cast yields 126.
	/// </summary>
	private byte ScaleLevels(byte byteLevel, Levels levels)
	{
		double dblLevel = (((double)(int)byteLevel) - (double)(int)levels.InputShadowLevel) / ((double)(int)levels.InputHighlightLevel - (double)(int)levels.InputShadowLevel);
		// Values below the shadow level come out negative here and are raised to 0 before the
		// power step.
		dblLevel = Math.Min(255.0, Math.Max(0.0, dblLevel));
		// A midtone above 1 brightens mid values: with midtone 2, 0.25 becomes 0.25^(1/2) = 0.5.
		dblLevel = Math.Pow(dblLevel, 1f / levels.InputMidtoneLevel);
		dblLevel = dblLevel * (double)(int)((float)((int)levels.OutputHighlightLevel - (int)levels.OutputShadowLevel)) + (double)(int)levels.OutputShadowLevel;
		// The result is clamped into the output shadow-to-highlight range before the byte cast
		// truncates it.
		return (byte)Math.Min(levels.OutputHighlightLevel, Math.Max(levels.OutputShadowLevel, dblLevel));
	}

	private bool NeedAddAllChannelsCorrection()
	{
		return GetHeader().GetColorMode() == ColorModes.Cmyk || GetHeader().GetColorMode() == ColorModes.Rgb;
	}

	private void ThrowIfChannelIndexIsInvalid(int channelIndex)
	{
		if (channelIndex <= channelMaxIndex)
		{
			return;
		}
		// Colour modes not listed fall to default and accept any index.
		switch (GetHeader().GetColorMode())
		{
		default:
			return;
		case ColorModes.Bitmap:
		case ColorModes.Indexed:
		case ColorModes.Multichannel:
			throw new ResourceException2("This code cannot be processed");
		case ColorModes.Grayscale:
			throw new ArgumentOutOfRangeException("channelIndex", Resources.ImageOptionsBundle.ChannelIndexShouldBeEqual(1));
		case ColorModes.Rgb:
			throw new ArgumentOutOfRangeException("channelIndex", Resources.ImageOptionsBundle.ChannelIndexShouldBeEqual(3));
		case ColorModes.Cmyk:
			throw new ArgumentOutOfRangeException("channelIndex", Resources.ImageOptionsBundle.ChannelIndexShouldBeEqual(4));
		case ColorModes.Duotone:
			throw new ArgumentOutOfRangeException("channelIndex", Resources.ImageOptionsBundle.ChannelIndexShouldBeEqual(1));
		case ColorModes.Lab:
			throw new ArgumentOutOfRangeException("channelIndex", Resources.ImageOptionsBundle.ChannelIndexShouldBeEqual(2));
		}
	}

	/// <summary>
	/// Must run after the header is available. Lab falls through the switch to 2, and modes not
	/// listed leave the field as it was.
	/// </summary>
	private void SetChannelMaxIndex()
	{
		switch (GetHeader().GetColorMode())
		{
		default:
			return;
		case ColorModes.Bitmap:
		case ColorModes.Indexed:
		case ColorModes.Multichannel:
			channelMaxIndex = -1;
			return;
		case ColorModes.Grayscale:
		case ColorModes.Duotone:
			channelMaxIndex = 0;
			return;
		case ColorModes.Rgb:
			channelMaxIndex = 3;
			return;
		case ColorModes.Cmyk:
			channelMaxIndex = 4;
			return;
		case ColorModes.Lab:
			break;
		}
		channelMaxIndex = 2;
	}

	/// <summary>
	/// If several ChannelMapRecord blocks are present, the loop keeps the last one.
	/// </summary>
	private void CheckLevelsResource(ResourceBase[] resourceBlocks)
	{
		ResourceBase[] array = resourceBlocks;
		foreach (ResourceBase resourceBlock in array)
		{
			if (resourceBlock is ChannelMapRecord)
			{
				levlResource = (ChannelMapRecord)resourceBlock;
			}
		}
		if (levlResource == null)
		{
			// The partly built object is disposed before throwing, because the caller never
			// receives a reference it could dispose.
			Dispose();
			throw new ResourceException2("This code cannot be processed");
		}
	}
}
