/*
 * Static adjustments to TiffOptions: a validator run through a resource object, a predictor reset
 * for separated images and a compression remap. Each returns a bool.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.TiffTagTypes;
using SelneNo.ImageOptions;

[Api]
internal static class TiffOptionsHelper
    {
        [Api]
        public static bool InvokeNamedValidator(TiffOptions options, Image image)
            {
            object[] arguments = new object[2];
            arguments[0] = options;
            arguments[1] = image;
            // Passes the options and image as a two-element array to cxrw and returns the result
            // cast to bool.
            return (bool)Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxrw(Resources.OpenResource(), "Ji>MD1,CVh", arguments);
            }

        [Api]
        public static bool ResetPredictorForSeparated(TiffOptions options)
            {
            // Only separated photometric images get their Predictor set to 1, the TIFF value for
            // no prediction.
            if (options.Photometric != TiffPhotometrics.Separated)
            {
                return false;
            }

            // Without a Predictor tag nothing changes, and false is returned.
            if (!options.IsTagPresent(TiffTags.Predictor))
            {
                return false;
            }

            (options.GetTagByType(TiffTags.Predictor) as TiffShortType).Values[0] = 1;
            return true;
            }

        [Api]
        public static bool NormalizeCompression(TiffOptions options)
            {
            TiffCompressions compression = options.Compression;
            // Ojpeg becomes Jpeg and Deflate becomes AdobeDeflate; any other scheme is left
            // unchanged and gives false.
            if (compression == TiffCompressions.Ojpeg)
            {
                options.Compression = TiffCompressions.Jpeg;
                return true;
            }

            if (compression == TiffCompressions.Deflate)
            {
                options.Compression = TiffCompressions.AdobeDeflate;
                return true;
            }

            return false;
            }
    }
