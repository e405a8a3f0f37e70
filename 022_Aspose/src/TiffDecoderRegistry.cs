/*
 * Tries the registered tag readers in their fixed order and returns the tags of the first one
 * whose TryParseTags succeeds, or null when none does. All readers share one list, so anything a
 * failing reader leaves in it is seen by the next.
 */
using Aspose.PSD.FileFormats.Tiff;
using System.Collections.Generic;

internal static class TiffDecoderRegistry
{
	private static List<ITiffTagReader> readers;

	static TiffDecoderRegistry()
	{
		readers = new List<ITiffTagReader>();
		readers.Add(new TiffDataTypeReader());
		readers.Add(new TiffTagParser());
		readers.Add(new TiffIfdParser());
		readers.Add(new TiffEntryParser());
		readers.Add(new TiffOffsetParser());
		readers.Add(new TiffValueParser());
		readers.Add(new TiffHeaderDetector());
	}

	public static TiffDataType[] DecodeTiffData(byte[] data, bool flag)
	{
		List<TiffDataType> list = new List<TiffDataType>();
		foreach (ITiffTagReader reader in readers)
		{
			if (reader.TryParseTags(data, flag, ref list))
			{
				return list.ToArray();
			}
		}
		return null;
	}
}
