using GalnoRas.Parser.Data;

namespace GalnoRas.Parser.Detectors.MediaType
{
    /// <summary>
    /// Media type detector for ZIP files.
    /// </summary>
    public sealed class ZipMediaTypeDetector : MediaTypeDetector
    {
        /// <summary>
        /// Detects document's media type by extension.
        /// If document's media type cannot be detected, <see langword="null"/> is returned.
        /// </summary>
        /// <param name="ext">Document extension with dot.</param>
        /// <returns>Document's media type.</returns>
        protected override string DetectByExt(string ext)
        {
            // This is an exact, case-sensitive comparison, so an upper-case extension is not
            // recognised as ZIP.
            if (ext != Signatures.ZipExtention)
            {
                return null;
            }

            return MediaType.Zip;
        }

        /// <summary>
        /// Checks whether the specified media type is the ZIP media type.
        /// </summary>
        /// <param name="mediaType">Media type.</param>
        /// <returns><see langword="true"/> if media type is supported and <see langword="false"/> otherwise.</returns>
        protected override bool CheckMediaType(string mediaType)
        {
            return mediaType == MediaType.Zip;
        }

        /// <summary>
        /// Checks signatures.
        /// </summary>
        /// <param name="a">Signature in stream.</param>
        /// <param name="b">Signature needed.</param>
        /// <returns>True if signature is right, false if not.</returns>
        static bool IsEqual(byte[] a, byte[] b)
        {
            // Arrays of different length never match, which also covers a short read that returns
            // fewer bytes than the signature.
            if (a.Length != b.Length)
            { return false; }
            for (int i = 0; i < a.Length; i++)
            { if (a[i] != b[i]) { return false; } }
            return true;
        }
    }
}
