/*
 * Loads DICOM pixel data into a destination rectangle. ReadPixels does no decoding itself: it
 * packs its arguments into an array and passes them, with a resource stream, to a shared engine
 * from ScriptResourceLoader. The nested ColorMapPixelLoader converts raw samples to ARGB32 and
 * forwards them to a wrapped scan-line loader. It picks the conversion from an interpretation
 * code: a window lookup table for codes 0 and 1, the palette tables for code 2, and an exception
 * for code 3. Int samples of either MONOCHROME type go through the window lookup table before they
 * are forwarded.
 */
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Dicom;
using System;
using System.IO;

/// <summary>
/// DICOM raw image data load impl
/// </summary>
internal sealed class DicomPixelLoader : DicomPixelLoaderBase
{
    public DicomPixelLoader(Stream stream, DicomImageInfo imageInfo, DicomImageBase imageLoader) : base(stream, imageInfo, imageLoader)
    {
    }


    protected override void ReadPixels(DicomImage image, Rectangle destinationRectangle, int bitsPerSample,
        IPartialArgb32PixelLoader loader)
    {
        // The engine receives the values in this order: this loader, the image, the destination
        // rectangle, the bits per sample, then the target loader.
        object[] parameters = { this, image, destinationRectangle, bitsPerSample, loader };

        var selector = ScriptResourceLoader.GetSharedEngine();
        selector.nzs(ScriptResourceLoader.GetResourceStream(), "", parameters);

        return;

    }

    private sealed class ColorMapPixelLoader : IPartialArgb32PixelLoader, IPartialRawDataLoader, IScaler
    {
        private readonly byte[] _reds;
        private readonly byte[] _greens;
        private readonly byte[] _blues;

        private readonly IPartialArgb32PixelLoader _scanLineLoader;
        private readonly DicomImageInfo _imageInfo;
        /// <summary>
        /// Code chosen by the caller; ConvertToArgb32 switches on it, and any value outside 0–3
        /// makes that method return null.
        /// </summary>
        private readonly int _interpretation;

        public ColorMapPixelLoader(int interpretation, DicomImageInfo imageInfo, IPartialArgb32PixelLoader scanLineLoader)
        {
            _reds = imageInfo.Reds;
            _greens = imageInfo.Greens;
            _blues = imageInfo.Blues;

            _scanLineLoader = scanLineLoader;

            _interpretation = interpretation;
            _imageInfo = imageInfo;
        }

        private string GetPhotoInterpretation()
        {
            // A null info object or a null interpretation both become an empty string, so the
            // MONOCHROME1 test below is simply false instead of throwing.
            return _imageInfo?.PhotoInterpretation ?? string.Empty;
        }

        public void Process(Rectangle area, byte[] data, Point startPoint, Point endPoint)
        {
            if (data == null)
                throw new ImageLoadException("Trying to process unexists data");

            // MONOCHROME1 is inverted in place before conversion, so 0 becomes 255 and 200 becomes
            // 55; the caller's array is modified.
            if (this.GetPhotoInterpretation() == "MONOCHROME1")
            {
                for (int i = 0; i < data.Length; ++i)
                {
                    data[i] = (byte)(255 - data[i]);
                }
            }
            var argb32Data = this.ConvertToArgb32(area.Width, area.Height, data);
            // The full area is forwarded from its location to its right and bottom edges, and the
            // startPoint and endPoint arguments are ignored.
            this._scanLineLoader.Process(area, argb32Data, area.Location,
                new Point(area.Right, area.Bottom));

        }

        public void Process(Rectangle area, byte[] data, Point startPoint, Point endPoint, LoadOptions loadOptions)
        {
            Process(area, data, startPoint, endPoint);
        }

        public void Process(Rectangle area, int[] data, Point startPoint, Point endPoint)
        {
            // Only the two monochrome interpretations are windowed; int data of any other
            // interpretation is forwarded unchanged.
            if (_imageInfo.PhotoInterpretation == "MONOCHROME1" || _imageInfo.PhotoInterpretation == "MONOCHROME2")
            {
                var smh = new DicomWindowLut(_imageInfo, data, false);
                data = smh.ComputeLookupTable();
            }
            var location = area.Location;
            this._scanLineLoader.Process(area, data, location, new Point(area.Right, area.Bottom));
        }

        public long Scale(long count)
        {
            // Four bytes per int sample, plus whatever the wrapped loader reports if it also
            // scales. For example, a count of 100 gives 400 plus the inner amount.
            var res = count * sizeof(int);

            if (this._scanLineLoader is IScaler special)
            {
                res += special.Scale(count);
            }

            return res;
        }

        private int[] ApplyLookupTable(byte[] uncompressedPixelData)
        {
            var smh = new DicomWindowLut(_imageInfo, uncompressedPixelData, false);

            return smh.ComputeLookupTable();
        }
        private int[] ApplyColorMap(int width, int height, byte[] uncompressedPixelData)
        {
            // The output is sized width × height, and each input byte indexes all three palette
            // tables. For example, byte 5 with reds[5]=0x12, greens[5]=0x34 and blues[5]=0x56
            // gives opaque 0xFF123456.
            var rgbData = new int[height * width];
            for (int i = 0; i < uncompressedPixelData.Length; ++i)
            {
                rgbData[i] = unchecked((int)0xff000000)
                             | (_reds[uncompressedPixelData[i]] << 16)
                             | (_greens[uncompressedPixelData[i]] << 8)
                             | _blues[uncompressedPixelData[i]];
            }

            return rgbData;
        }


        private int[] ConvertToArgb32(int width, int height, byte[] uncompressedPixelData)
        {
            int[] res = null;
            // Codes 0 and 1 share the lookup-table path, and width and height are used only by the
            // palette path.
            switch (_interpretation)
            {
                case 0:
                case 1:
                    res = ApplyLookupTable(uncompressedPixelData);
                    break;
                case 2:
                    res = ApplyColorMap(width, height, uncompressedPixelData);
                    break;
                case 3://"YBR_RCT"
                    throw new NotSupportedException("The YBR_RCT photometric intepretation is not supported.");
            }

            return res;
        }
    }
}
