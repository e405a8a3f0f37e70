/*
 * Checks that each block, given by an offset and a size, starts close enough after the previous
 * block ends.
 */
using GalnoRas.Metadata.Exceptions;

internal static class OffsetValidator
{
	public static bool IsWithinGapLimit(uint[] offsets, uint[] sizes, uint maxGap)
	{
		if (offsets.Length != sizes.Length)
		{
			throw new GalnoRasMetadataException("Invalid offsets data.");
		}
		for (int i = 0; i < offsets.Length - 1; i++)
		{
			// The gap is the next offset minus the previous block's end; for example, 100 - (10 +
			// 80) = 10 fails when maxGap is 10.
			if (offsets[i + 1] - (offsets[i] + sizes[i]) >= maxGap)
			{
				return false;
			}
		}
		return true;
	}
}
