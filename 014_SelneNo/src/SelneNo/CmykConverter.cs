/*
 * Inverts CMYK byte channels into float values and writes them back as bytes. Channel order is
 * reversed when reverseOrder is set, and the fourth byte is forced to 255 when the source has four
 * channels.
 */
using System.Runtime.CompilerServices;

namespace SelneNo;
using SelneNo.FormatConverters;

internal sealed partial class CmykConverter : DecoderState5
{
	protected override void OnConfigured()
	{
		hasAlphaChannel = SourceFormat.ChannelsCount == 4;
	}

	protected override unsafe void ConvertInvertedRow(float[] values, byte* pixels)
	{
		for (int i = 0; i < inputChannels; i++)
		{
			// Each byte is inverted, so 0 becomes 255 and 255 becomes 0.
			values[i] = (float)(255 - pixels[i]);
		}
	}

	protected override unsafe void WriteColorBytes(float[] values, byte* pixels)
	{
		if (reverseOrder)
		{
			int targetIndex = outputChannels - 1;
			int sourceIndex = 0;
			while (sourceIndex < outputChannels)
			{
				byte* target = pixels;
				int current = targetIndex;
				targetIndex = current - 1;
				target[current] = DecoderState5.ClampToByte(values[sourceIndex++] * 255f);
			}
		}
		else
		{
			base.WriteColorBytes(values, pixels);
		}
		if (hasAlphaChannel)
		{
			pixels[3] = byte.MaxValue;
		}
	}
}
