/*
 * Represents a comment record that carries spool data as an array of embedded font-definition
 * records. The constructor presets the comment identifier and the spool record identifier, so a
 * new instance already reports the spool and font-definition kinds. Either value can be replaced
 * later through its setter.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.EmfSpool.Records;

    /// <summary>
    /// EMR_COMMENT Record with EMF_SPOOL_ID signature;
    /// Currently, only one record type is supported: EmfCommentEmfSpool with FontDefinitionRecord embedded
    /// </summary>
    [EmfRecordSignature(EmfCommentRecordType.CommentIdentifierEnum.EMR_COMMENT_EMFSPOOL)]
    public sealed class EmfCommentEmfSpool : EmfCommentRecordType
    {
        /// <summary>
        /// The EmfSpool Record Identifier;
        /// </summary>
        public enum EmfSpoolRecordIdentifierEnum
        {
            /// <summary>
            ///  Requires Emf Spool Font Definition record;
            /// </summary>
            EmfSpoolFontDefinition = 0x544F4E46,
        }

        private CommentIdentifierEnum commentIdentifier;
        private EmfSpoolRecordIdentifierEnum emfSpoolRecordIdentifier;

        public override CommentIdentifierEnum CommentIdentifier
        {
            get => this.commentIdentifier;

            set => this.commentIdentifier = value;
        }

        public EmfSpoolRecordIdentifierEnum EmfSpoolRecordIdentifier
        {
            get => this.emfSpoolRecordIdentifier;

            set => this.emfSpoolRecordIdentifier = value;
        }

        /// <summary>
        /// Null until assigned, and its element type admits only font-definition records.
        /// </summary>
        private EmfSpoolFontDefinitionRecordType[] emfSpoolRecords;

        /// <summary>
        /// Passes EMR_COMMENT to the base constructor because spool data travels inside a comment
        /// record.
        /// </summary>
        public EmfCommentEmfSpool()
            : base(Consts.EmfRecordType.EMR_COMMENT)
        {
            // EMR_COMMENT_EMFSPOOL is 0, the field's default, so this assignment restates the
            // value rather than changing it.
            this.commentIdentifier = CommentIdentifierEnum.EMR_COMMENT_EMFSPOOL;
            // Font definition is the enum's only member, so it becomes the starting value.
            this.emfSpoolRecordIdentifier = EmfSpoolRecordIdentifierEnum.EmfSpoolFontDefinition;
        }

        public EmfSpoolFontDefinitionRecordType[] EmfSpoolRecords
        {
            get => this.emfSpoolRecords;
            set => this.emfSpoolRecords = value;
        }
    }
}
