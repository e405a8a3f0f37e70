/*
 * Splits the stored StripOffsets and StripByteCounts arrays into equal consecutive slices, one per
 * count from the decoder options, and passes each slice to its own TiffStripDecoder. Each decoder
 * gets newly allocated arrays, so none shares storage with another decoder or with the options.
 */
using SelneNo;
using SelneNo.Exif;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;
using SelneNo.FileFormats.Tiff.PhotometricInterpretations;

internal sealed class  TiffStripLoader : TiffRawDataLoaderBase<TiffRasterLoader2>
{
	#region Fields

    private readonly TiffStripDecoder[] strips;

    private int imageIndex;

    private bool isTiled;

	private RasterLayout layout;

	private IRangeBuffer rangeBuffer;
    /// <summary>
    /// Holds two indices and tests a value against them. MatchesExpected and DiffersFromExpected
    /// always give opposite answers for the same value.
    /// </summary>
    private sealed class  StripMatcher
    {
        public   int ExpectedIndex;
        public   int AlternateIndex;
        internal bool MatchesExpected(int i)
        {
            return i == this.ExpectedIndex;
        }

        internal bool DiffersFromExpected(int j)
        {
            return j != this.ExpectedIndex;
        }

        internal bool MatchesAlternate(int j)
        {
            return j == this.AlternateIndex;
        }
    }

    #endregion Fields

    #region Constructors and Destructors

    public TiffStripLoader(TiffRasterLoader2 ifd, TiffStreamReader reader, RawDataSettings rawDataSettings, IPartialRawDataLoader partialRawDataLoader, Rectangle imageRectangle)
        : base(reader, rawDataSettings, partialRawDataLoader, ifd, imageRectangle)
    {
        int count = this.GetDecoderOptions().bgkv;
        ulong[] offsets = ifd.Options.cwpb(TiffTags.StripOffsets);
        // Example: 12 offsets and a count of 3 give slices of 4, so decoder 1 gets offsets 4 to 7.
        // A count of 0 makes this integer division throw DivideByZeroException.
        int size = offsets.Length / count;

        if (offsets.Length % count != 0)
            throw new SelneNo.CoreExceptions.ImageFormats.TiffImageException(string.Format("RowsPerStrip count mismatch - length is {0}, SamplesPerPixel is {1}", offsets.Length, ifd.Options.SamplesPerPixel));            
        
        // The byte counts are sliced with the offsets' slice size, so byteCounts must hold at
        // least count × size entries or Array.Copy throws ArgumentException.
        ulong[] byteCounts = ifd.Options.cwpb(TiffTags.StripByteCounts);
        if (byteCounts.Length % count != 0)
            throw new SelneNo.CoreExceptions.ImageFormats.TiffImageException(string.Format("StripByteCounts count mismatch - length is {0}, SamplesPerPixel is {1}", byteCounts.Length, ifd.Options.SamplesPerPixel));
                    
        this.strips = new TiffStripDecoder[count];
        for (int i = 0; i < count; i++)
        {
            offsets = new ulong[size];
            byteCounts = new ulong[size];
            System.Array.Copy(ifd.Options.cwpb(TiffTags.StripOffsets), i * size, offsets, 0, size);
            System.Array.Copy(ifd.Options.cwpb(TiffTags.StripByteCounts), i * size, byteCounts, 0, size);
            this.strips[i] = new TiffStripDecoder(reader, ifd.Options, ifd.Height, offsets, byteCounts, base.bbop);
        }            
    }

    #endregion 
}
