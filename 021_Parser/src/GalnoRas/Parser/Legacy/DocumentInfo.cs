using System;

namespace GalnoRas.Parser.Legacy
{
    /// <summary>
    /// Represents information about a document.
    /// </summary>
#if NET_35 || NET_40
    public sealed class DocumentInfo
#else
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class DocumentInfo
#endif
    {
        private readonly bool hasText;
        private readonly bool hasFormattedText;
        private readonly bool hasMetadata;
        private readonly bool isContainer;

        public DocumentInfo(bool hasText, bool hasFormattedText, bool hasMetadata, bool isContainer)
        {
            this.hasText = hasText;
            this.hasFormattedText = hasFormattedText;
            this.hasMetadata = hasMetadata;
            this.isContainer = isContainer;
        }
        /// <summary>
        /// Gets a value indicating whether this instance contains text.
        /// </summary>
        /// <value><c>true</c> if instance contains text; otherwise, <c>false</c>.</value>
        public bool HasText
        {
            get { return hasText; }
        }
        /// <summary>
        /// Gets a value indicating whether this instance contains formatted text.
        /// </summary>
        /// <value><c>true</c> if instance contains formatted text; otherwise, <c>false</c>.</value>
        public bool HasFormattedText
        {
            get { return hasFormattedText; }
        }
        /// <summary>
        /// Gets a value indicating whether this instance contains metadata.
        /// </summary>
        /// <value><c>true</c> if this instance contains metadata; otherwise, <c>false</c>.</value>
        public bool HasMetadata
        {
            get { return hasMetadata; }
        }
        /// <summary>
        /// Gets a value indicating whether this instance is container.
        /// </summary>
        /// <value><c>true</c> if this instance is container; otherwise, <c>false</c>.</value>
        public bool IsContainer
        {
            get { return isContainer; }
        }
    }
}
