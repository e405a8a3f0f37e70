using System.IO;

namespace GalnoRas.Parser.Detectors.MediaType
{
    /// <summary>
    /// Represents a media type detector for a CHM files.
    /// </summary>
    public sealed class ChmMediaTypeDetector : MediaTypeDetector
    {
        #region Methods

        /// <summary>
        /// Detects a media type of a stream by stream content.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns>
        /// Returns a media type of a stream or null if stream could not be detected.
        /// </returns>
        protected override string DetectByContent(Stream stream)
        {
            // Detection rests wholly on ChmContent.IsValid; any other stream gives null so other
            // detectors can try.
            return ChmContent.IsValid(stream) ? MediaType.ChmMedia : null;
        }

        /// <summary>
        /// Detects a media type of a specified extension.
        /// </summary>
        /// <param name="ext">The extension.</param>
        /// <returns>
        /// Returns a media type of a specified extension or null if extension could not be detected.
        /// </returns>
        protected override string DetectByExt(string ext)
        {
            // Exact match to the CHM extension constant, so case and form must be the same.
            return ext == MediaType.ChmExt ? MediaType.ChmMedia : null;
        }

        /// <summary>
        /// Checks if detectable media type.
        /// </summary>
        /// <param name="mediaType">The media type.</param>
        /// <returns>
        /// Returns True if type is processed by detector.
        /// </returns>
        protected override bool CheckMediaType(string mediaType)
        {
            return mediaType == MediaType.ChmMedia;
        }

        #endregion
    }
}
