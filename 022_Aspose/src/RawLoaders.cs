/*
 * Holds a nested loader that takes raw line data as it is decoded. Its constructor sizes three
 * per-pixel buffers from the given dimensions. Both Process overloads pass their data straight to
 * hrt, so callers get the same result whichever interface method is used.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;

internal static partial class RawLoaders
{
    #region Nested type: PartialRawLoader

    private sealed partial class PartialRawLoader : IPartialRawDataLoader
    {
        #region Fields

        private readonly int width;
        private readonly int height;
        private readonly byte[] primaryData;
        private readonly byte[] secondaryData;
        private readonly bool[] processed;
        private int position;

        #endregion Fields

        #region Constructors

        public PartialRawLoader(int width, int height)
        {
            this.width = width;
            this.height = height;
            // The pixel count is width times height in int arithmetic; for a 100 by 50 image each
            // of the three arrays gets 5000 entries, one per pixel.
            int numPixels = width * height;

            primaryData = new byte[numPixels];
            secondaryData = new byte[numPixels];
            // One flag per pixel, in the same index space as the two byte arrays.
            processed = new bool[numPixels];
        }

        #endregion Constructors

        #region IPartialRawDataLoader Members

        public void Process(Rectangle area, byte[] rawData, Point start, Point pairEnd)
        {
            // Area, raw bytes, start and pair end are passed to hrt unchanged.
            hrt(area, rawData, start, pairEnd);
        }

        /// <summary>
        /// Processes the line of raw data.
        /// </summary>
        /// <param name="area">The area.</param>
        /// <param name="rawData">Raw data of the line.</param>
        /// <param name="start">Start of the line.</param>
        /// <param name="pairEnd">End of the other pair of the line.</param>
        /// <param name="loadOptions">The load options.</param>
        public void Process(Rectangle area, byte[] rawData, Point start, Point pairEnd, LoadOptions loadOptions)
        {
            // The load options are ignored, so this overload does exactly what the four-argument
            // one does.
            hrt(area, rawData, start, pairEnd);
        }

        #endregion IPartialRawDataLoader Members
    }

    #endregion Nested type: PartialRawLoader
}
