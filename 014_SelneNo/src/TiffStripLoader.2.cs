/*
 * Prepares strip reading for a TIFF image by splitting the StripOffsets and StripByteCounts tags
 * into one equal slice per sample and building one TiffStripReader for each slice.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;

internal sealed class TiffStripLoader : TiffRawTileReader<TiffLoaderBase>
{
	public TiffStripLoader(TiffLoaderBase dataContainer, TiffStreamReader reader, RawDataSettings rawDataSettings, IPartialRawDataLoader rawDataLoader, Rectangle rect) : base(reader, rawDataSettings, rawDataLoader, dataContainer, rect)
	{
		int samplesPerPixel = this.GetAdditionalParameters().SamplesPerPixel;
		ulong[] array = dataContainer.FileDirectory.ReadUInt64ArrValue(TiffTags.StripOffsets);
		// With 12 offsets and 3 samples each sample gets 4 strips, slice i taking entries 4i
		// through 4i+3.
		int num = array.Length / samplesPerPixel;
		// Both arrays must divide evenly by samplesPerPixel, otherwise a TiffImageException
		// reports the count and the directory's SamplesPerPixel.
		bool flag = array.Length % samplesPerPixel != 0;
		if (flag)
		{
			throw new TiffImageException(string.Format(StringTable.GetString(1523048351), array.Length, dataContainer.FileDirectory.SamplesPerPixel));
		}
		ulong[] array2 = dataContainer.FileDirectory.ReadUInt64ArrValue(TiffTags.StripByteCounts);
		bool flag2 = array2.Length % samplesPerPixel != 0;
		if (flag2)
		{
			throw new TiffImageException(string.Format(StringTable.GetString(1523048019), array2.Length, dataContainer.FileDirectory.SamplesPerPixel));
		}
		this.readers = new TiffStripReader[samplesPerPixel];
		for (int i = 0; i < samplesPerPixel; i++)
		{
			array = new ulong[num];
			array2 = new ulong[num];
			// Each reader gets its own newly allocated offset and count arrays.
			Array.Copy(dataContainer.FileDirectory.ReadUInt64ArrValue(TiffTags.StripOffsets), i * num, array, 0, num);
			Array.Copy(dataContainer.FileDirectory.ReadUInt64ArrValue(TiffTags.StripByteCounts), i * num, array2, 0, num);
			this.readers[i] = new TiffStripReader(reader, dataContainer.FileDirectory, dataContainer.CompressionType, array, array2, this.CcittUseStripsOptions);
		}
	}

	private readonly TiffStripReader[] readers;

	private int stripIndex;

	private bool initialized;

	private TiffSubsampledWriter subsampledWriter;

	private IGlyphRun glyphRun;
}
