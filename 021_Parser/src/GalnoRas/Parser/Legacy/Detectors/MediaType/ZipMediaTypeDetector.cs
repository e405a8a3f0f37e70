using System;

namespace GalnoRas.Parser.Legacy.Detectors.MediaType
{
    /// <summary>
    /// Zip media type detector
    /// </summary>
#if NET_35 || NET_40
    public sealed class ZipMediaTypeDetector : MediaTypeDetector
#else
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class ZipMediaTypeDetector : MediaTypeDetector
#endif
    {
        protected override string DetectByExt(string ext)
        {
            return ext != "ZIP" ? null : "application/zip";
        }

        protected override bool CheckMediaType(string mediaType)
        {
            return mediaType == "application/zip";
        }

        private static bool Compare(byte[] arrayA, byte[] arrayB)
        {
            if (arrayA.Length != arrayB.Length)
            {
                return false;
            }
            for (int i = 0; i < arrayA.Length; i++)
            {
                if (arrayA[i] != arrayB[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
