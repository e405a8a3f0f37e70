/*
 * Shared base for public comments, storing the outer comment identifier and the inner
 * public-comment code that subclass attributes select on.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;

    /// <summary>
    /// Base class for EMR_COMMENT records with the public comment identifier.
    /// </summary>
    public abstract class EmfCommentPublicRecordType : EmfCommentRecordType
    {
        /// <summary>
        /// Stored here so subclasses return what was assigned instead of the base property's throw.
        /// </summary>
        private CommentIdentifierEnum commentIdentifier;
        /// <summary>
        /// Picks the public subtype, such as begin-group or multi-formats.
        /// </summary>
        private EmfEmrComment publicCommentIdentifier;

        public override CommentIdentifierEnum CommentIdentifier
        {
            get => this.commentIdentifier;

            set => this.commentIdentifier = value;
        }

        public EmfEmrComment PublicCommentIdentifier
        {
            get => this.publicCommentIdentifier;

            set => this.publicCommentIdentifier = value;
        }
    }
}
