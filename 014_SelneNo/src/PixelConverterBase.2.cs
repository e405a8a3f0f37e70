/*
 * Converts pixels between two colour profiles through a cached pipeline. SetStreams builds the
 * pipeline from source and target profile streams, each paired with a default profile resource,
 * then calls Initialize. Initialize needs SourceFormat and TargetFormat, runs only once, and sizes
 * the channel buffers, masks and a colour cache. ConvertPixel then maps sourcePixel to targetPixel
 * through the cache, and WriteTargetPixel stores the result in 4, 3 or 1 bytes.
 */
using System.IO;
using System.Runtime.CompilerServices;
using SelneNo;

internal partial class PixelConverterBase : PixelRowConverterBase
{
	static PixelConverterBase()
	{
		// ByteScale is 1/255, which maps a byte from 0..255 to 0..1.
		ByteScale = 0.003921569f;
	}

	public PixelConverterBase()
	{
		initialized = false;
	}

	public virtual void SetStreams(StreamContainer sourceProfile, StreamContainer targetProfile, bool firstFlag, bool secondFlag)
	{
		SetStreams(sourceProfile.Stream, targetProfile.Stream, firstFlag, secondFlag);
	}

	private void Initialize()
	{
		bool skip = initialized || SourceFormat == null || TargetFormat == null;
		if (!skip)
		{
			int sourceChannelCount = SourceFormat.ChannelsCount;
			int targetChannelCount = TargetFormat.ChannelsCount;
			sourceChannels = sourceChannelCount;
			targetChannels = targetChannelCount;
			sourceMask = GetChannelMask(sourceChannelCount);
			targetMask = GetChannelMask(targetChannelCount);
			sourceChannelBytes = new byte[sourceChannelCount];
			sourceChannelValues = ((sourceChannelValues != null) ? sourceChannelValues : new float[sourceChannelCount]);
			targetChannelValues = ((targetChannelValues != null) ? targetChannelValues : new float[targetChannelCount]);
			sourceChannelBytes = new byte[sourceChannelCount];
			targetChannelBytes = new byte[targetChannelCount];
			// The cache holds SourceStride entries, or 1000 when the stride is below 2.
			int cacheSize = ((SourceStride >= 2) ? SourceStride : 1000);
			cache = new ColorCache(cacheSize);
			initialized = true;
		}
	}

	public void SetStreams(Stream sourceProfile, Stream targetProfile, bool firstFlag, bool secondFlag)
	{
		PipelineProcessor processor = new PipelineProcessor(true, firstFlag, secondFlag);
		ByteStreamAdapter sourceStream = new ByteStreamAdapter(sourceProfile);
		processor.AddProfile(sourceStream, new ByteStreamAdapter(ResourceLoader.GetDefaultSourceProfile().Stream));
		ByteStreamAdapter targetStream = new ByteStreamAdapter(targetProfile);
		processor.AddProfile(targetStream, new ByteStreamAdapter(ResourceLoader.GetDefaultTargetProfile().Stream));
		pipeline = processor;
		Initialize();
	}

	protected int GetChannelMask(int channelCount)
	{
		switch (channelCount)
		{
			case 4:
				return -1;
			case 3:
				return 16777215;
			case 1:
				return 255;
			// Only 4, 3 and 1 channels are supported; any other count throws.
			default:
				throw new UnsupportedPixelFormatException(NameLookup.GetString(342403230));
		}
	}

	private unsafe void WriteTargetPixel(byte* buffer)
	{
		switch (targetChannels)
		{
			case 4:
				*(int*)buffer = targetPixel;
				break;
			case 3:
				*buffer = (byte)targetPixel;
				buffer[1] = (byte)(targetPixel >> 8);
				buffer[2] = (byte)(targetPixel >> 16);
				break;
			case 1:
				*buffer = (byte)targetPixel;
				break;
		}
	}

	protected virtual void OnBeforeConvert()
	{
	}

	protected virtual void OnAfterConvert()
	{
	}

	protected void ConvertPixel()
	{
		bool cached = cache.TryGet(ref sourcePixel, out targetPixel);
		if (!cached)
		{
			// The key is copied before ConvertPixelCore so the entry is filed under the looked-up
			// value, whatever the core does to sourcePixel.
			int key = sourcePixel;
			ConvertPixelCore();
			cache.Add(ref key, ref targetPixel);
		}
	}

	internal static int ReorderPixelBytes(int value, int mask)
	{
		int result;
		switch (mask)
		{
			default:
				// Reverses all four bytes: 0x11223344 becomes 0x44332211.
				result = (int)((uint)value >> 24) | ((value & 0xFF0000) >> 8) | ((value & 0xFF00) << 8) | (value << 24);
				break;
			case 255:
				result = (value & 0xFF);
				break;
			case 16777215:
				value &= 16777215;
				// Swaps bytes 0 and 2 of the low three: 0x112233 becomes 0x332211.
				result = ((value & 0xFF) << 16) | (value & 0xFF00) | ((value & 0xFF0000) >> 16);
				break;
		}
		return result;
	}

	/// <summary>
	/// Limits to 0..255: -5 gives 0 and 300 gives 255.
	/// </summary>
	internal static byte ClampToByte(int value)
	{
		byte clamped = (byte)((value <= 0) ? 0 : ((value >= 255) ? 255 : value));
		return clamped;
	}
}
