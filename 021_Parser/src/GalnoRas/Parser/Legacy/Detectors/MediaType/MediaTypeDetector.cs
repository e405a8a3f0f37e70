using System;
using System.IO;

namespace GalnoRas.Parser.Legacy.Detectors.MediaType
{
    /// <summary>
    /// Base class. Public Detect methods check their input and normalise it before calling the
    /// protected hooks, so subclasses get an upper-case extension and a rewound, non-empty stream.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public abstract class MediaTypeDetector
    {
        /// <summary>
        /// Detect MIME type by file extension.
        /// </summary>
        /// <param name="ext">File extensions starting with period in upper case (or null).</param>
        /// <returns>MIME type.</returns>
        protected abstract string DetectByExt(string ext);

        /// <summary>
        /// Check MIME type.
        /// </summary>
        /// <param name="mediaType">MIME type in upper case.</param>
        /// <returns>Whether this MIME type is supported or not.</returns>
        protected abstract bool CheckMediaType(string mediaType);

        /// <summary>
        /// Detect MIME type.
        /// </summary>
        /// <param name="stream">Input stream</param>
        /// <returns>MIME type or null if it is impossible to determine MIME type.</returns>
        public virtual string Detect(Stream stream)
        {
            return this.Detect(stream, null);
        }

        /// <summary>
        /// Detect MIME type.
        /// </summary>
        /// <param name="stream">Input stream</param>
        /// <param name="loadOptions">Load options.</param>
        /// <returns>MIME type or null if it is impossible to determine MIME type.</returns>
        public virtual string Detect(Stream stream, LoadOptions loadOptions)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            // Content detectors read from position zero and rewind afterwards, so the stream must
            // be both readable and seekable.
            if (!stream.CanRead || !stream.CanSeek)
            {
                throw new GalnoRasParserException("Stream should allow seeking and reading.");
            }

            stream.Position = 0;
            try
            {
                // An empty stream always gives null without any detector being called.
                return stream.Length == 0 ? null : this.DetectByContent(stream, loadOptions);
            }
            finally
            {
                // The position is reset even when detection throws, so a detector run afterwards
                // starts at zero.
                stream.Position = 0;
            }
        }

        /// <summary>
        /// Detect MIME type by filename.
        /// </summary>
        /// <param name="fileName">Input filename</param>
        /// <returns>MIME type or null if it is impossible to determine MIME type.</returns>
        public virtual string Detect(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("Filename should not be null or empty.", nameof(fileName));
            }

            // Only the extension is used, upper-cased invariantly. For example, "a.Xlsx" becomes
            // ".XLSX", and a name without an extension gives null.
            string ext = Path.GetExtension(fileName).ToUpperInvariant();
            if (!string.IsNullOrEmpty(ext))
            {
                return this.DetectByExt(ext);
            }

            return null;
        }

        /// <summary>
        /// Determine whether MIME type is supported by this detector or not.
        /// </summary>
        /// <param name="mediaType">MIME type.</param>
        /// <returns>Whether it is supported.</returns>
        public virtual bool Supports(string mediaType)
        {
            if (!string.IsNullOrEmpty(mediaType))
            {
                // Upper-cases the media type so that CheckMediaType compares against upper-case
                // constants.
                return this.CheckMediaType(mediaType.ToUpperInvariant());
            }
            return false;
        }

        /// <summary>
        /// Detect MIME type by file content. Override this method or DetectByContent(Stream, LoadOptions) method.
        /// </summary>
        /// <param name="stream">Input stream</param>
        /// <returns>MIME type or null if it is impossible to determine MIME type.</returns>
        [Obsolete("Override DetectByContent(Stream, LoadOptions) method instead.")]
        protected virtual string DetectByContent(Stream stream)
        {
            return null;
        }

        /// <summary>
        /// Detect MIME type by file content. Override this method or DetectByContent(Stream, LoadOptions) method.
        /// </summary>
        /// <param name="stream">Input stream</param>
        /// <param name="loadOptions">Load options.</param>
        /// <returns>MIME type or null if it is impossible to determine MIME type.</returns>
        protected virtual string DetectByContent(Stream stream, LoadOptions loadOptions)
        {
            // By default this falls back to the single-argument overload, which returns null
            // unless a subclass overrides it.
            return this.DetectByContent(stream);
        }
    }
}
