namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using System;

    /// <summary>
    /// The Emf Comment Record Type.
    /// </summary>
    public abstract class EmfCommentRecordType : EmfRecord
    {
        /// <summary>
        /// The Comment Identifier
        /// </summary>
        public enum CommentIdentifierEnum
        {
            /// <summary>
            /// The EMR_COMMENT_EMFSPOOL Comment Identifier
            /// </summary>
            EMR_COMMENT_EMFSPOOL = 0,

            /// <summary>
            /// The EMR_COMMENT_EMFPLUS Comment Identifier
            /// </summary>
            EMR_COMMENT_EMFPLUS = 0x2B464D45,

            /// <summary>
            /// The EMR_COMMENT_PUBLIC Comment Identifier
            /// </summary>
            EMR_COMMENT_PUBLIC = 0x43494447,
        }

        private int dataSize;

        /// <summary>
        /// Gets or sets the size of the comment data.
        /// </summary>
        public int DataSize
        {
            get => this.dataSize;
            set => this.dataSize = value;
        }

        /// <summary>
        /// Gets or sets the comment identifier.
        /// </summary>
        public virtual CommentIdentifierEnum CommentIdentifier
        {
            // The base accessors throw NotSupportedException, so every subclass must override
            // them. EmfComment derives the identifier from PrivateData and rejects sets, while the
            // other subclasses store it in a field. Reading this on a subclass that does not
            // override it throws.
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }
    }
}
