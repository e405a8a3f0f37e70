/*
 * Wraps a comment record whose payload is an array of EMF+ records, with a comment identifier
 * stored as assigned.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.EmfPlus.Records;

    /// <summary>
    /// EMR_COMMENT Record with GDIP_EMF_SIGNATURE signature;
    /// </summary>
    [EmfRecordSignature(EmfCommentRecordType.CommentIdentifierEnum.EMR_COMMENT_EMFPLUS)]
    public sealed class EmfCommentEmfPlus : EmfCommentRecordType
    {
        /// <summary>
        /// Stored in a field and settable, unlike EmfComment, which reads its identifier from its
        /// bytes.
        /// </summary>
        private CommentIdentifierEnum commentIdentifier;
        
        public override CommentIdentifierEnum CommentIdentifier
        {
            get => this.commentIdentifier;

            set => this.commentIdentifier = value;
        }

        /// <summary>
        /// Stays null until assigned.
        /// </summary>
        private EmfPlusRecord[] emfPlusRecords;

        public EmfPlusRecord[] EmfPlusRecords
        {
            get => this.emfPlusRecords;
            set => this.emfPlusRecords = value;
        }
    }
}
