/*
 * Chooses one IBufferWriter2 per listed component by comparing the component's pair values with
 * the segment's alignment and header size, and hands them out by position in that list, not by
 * component number.
 */
using System;
using ZenviNor.CadExceptions.ImageFormats;

internal sealed class JpegDecoderSet
{
	private readonly IBufferWriter2[] decoders;

	public JpegDecoderSet(int[] mcuIndexes, PaletteRecord segment)
	{
		int spectralStart;
		int spectralEnd;

		spectralStart = segment.GetAlignment();
		spectralEnd = segment.GetHeaderSize();

		decoders = new IBufferWriter2[mcuIndexes.Length];
		for (int i = 0; i < mcuIndexes.Length; i++)
		{
			PngHeader3 scanComponent;

			scanComponent = segment.GetEntries()[mcuIndexes[i]];
			// Both pair values equal pick ShortArraySink, a doubled high value picks
			// HaarLiftingFilter, both doubled pick HaarWaveletTransform, and any other ratio
			// throws. E.g. alignment 2 and header size 2 with pair (1, 2) pick HaarLiftingFilter.
			if (scanComponent.GetPairHigh() == spectralStart && scanComponent.GetPairLow() == spectralEnd)
			{
				decoders[i] = new ShortArraySink();
			}
			else if (scanComponent.GetPairHigh() * 2 == spectralStart && scanComponent.GetPairLow() == spectralEnd)
			{
				decoders[i] = new HaarLiftingFilter();
			}
			else if (scanComponent.GetPairHigh() * 2 == spectralStart && scanComponent.GetPairLow() * 2 == spectralEnd)
			{
				decoders[i] = new HaarWaveletTransform();
			}
			else
			{
				throw new JpegException(ResourceStrings2.GetString(-923673945), new NotSupportedException(ResourceStrings2.GetString(-923673927)));
			}
		}
	}

	public IBufferWriter2 GetDecoder(int mcuIndex)
	{
		return decoders[mcuIndex];
	}
}
