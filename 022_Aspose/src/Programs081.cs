/// <summary>
/// Supplies a shared zero-length array per element type, and a strip loader for TIFF data. The
/// TiffStripLoader3 constructor reads the strip offset and byte-count tables, takes the rows per
/// strip and computes a byte stride for one row. It then splits both tables into equal contiguous
/// runs, one per plane, and builds a TiffStripReader for each run, sharing the stream reader and
/// rows per strip.
/// </summary>
internal static class EmptyArray<T>
{
	public static readonly T[] Empty = new T[0];
}
internal sealed class TiffStripLoader3 : TiffRawDataLoaderBase
{
	private readonly TiffImageLoaderBase loader;

	private readonly Aspose.PSD.Rectangle bounds;

	private readonly TiffStripReader[] stripReaders;

	private readonly int rowsPerStrip;

	private readonly int rowStride;

	private int currentStrip;

	private int currentRow;

	private bool isInitialized;

	private YCbCrSubsampledImage subsampledImage;

	private IStateMachine2 stateMachine;

	public TiffStripLoader3(TiffImageLoaderBase loader, Aspose.PSD.FileFormats.Tiff.FileManagement.TiffStreamReader reader, Aspose.PSD.RawDataSettings settings, Aspose.PSD.IPartialRawDataLoader rawDataLoader, Aspose.PSD.Rectangle bounds) : base(reader, settings, rawDataLoader, loader)
	{
		this.loader = loader;
		this.bounds = bounds;
		uint[] array = loader.asny().aodj(Aspose.PSD.FileFormats.Tiff.Enums.TiffTags.StripOffsets);
		uint[] array2 = loader.asny().aodj(Aspose.PSD.FileFormats.Tiff.Enums.TiffTags.StripByteCounts);
		rowsPerStrip = loader.zhv();
		int bitsPerSample = lrk().yxv;
		// Bits per row are rounded up to whole bytes. An asnx() of 100 at 12 bits per sample gives
		// 1200 bits, and (1200 + 7) / 8 = 150 bytes.
		rowStride = (this.loader.asnx() * bitsPerSample + 7) / 8;
		int planes = lrk().yxw;
		int num = array.Length / planes;
		// Both tables must divide evenly among the planes, otherwise a TiffImageException is
		// thrown.
		if (array.Length % planes != 0)
		{
			throw new Aspose.PSD.CoreExceptions.ImageFormats.TiffImageException(string.Format(StringTable.DecodeString(2109497078), array.Length, loader.asny().SamplesPerPixel));
		}
		if (array2.Length % planes != 0)
		{
			throw new Aspose.PSD.CoreExceptions.ImageFormats.TiffImageException(string.Format(StringTable.DecodeString(2109496882), array2.Length, loader.asny().SamplesPerPixel));
		}
		stripReaders = new TiffStripReader[planes];
		for (int i = 0; i < planes; i++)
		{
			// Each plane gets its own slice of both tables. With 6 entries and 3 planes, num is 2,
			// and plane i gets entries 2i and 2i + 1.
			array = new uint[num];
			array2 = new uint[num];
			System.Array.Copy(loader.asny().aodj(Aspose.PSD.FileFormats.Tiff.Enums.TiffTags.StripOffsets), i * num, array, 0, num);
			System.Array.Copy(loader.asny().aodj(Aspose.PSD.FileFormats.Tiff.Enums.TiffTags.StripByteCounts), i * num, array2, 0, num);
			stripReaders[i] = new TiffStripReader(reader, loader.asny(), loader.zhs(), array, array2, rowsPerStrip);
		}
	}

	private sealed class StripRange
	{
		public int Start;

		public int Length;
	}
}
