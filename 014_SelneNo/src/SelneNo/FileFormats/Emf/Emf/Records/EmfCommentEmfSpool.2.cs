/*
 * Comment record carrying an array of spool font definition records, the comment identifier and a
 * spool record identifier. When built from scratch, it presets both identifiers to the font
 * definition spool variant. When built from an existing record, both start at their defaults until
 * set.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Emf.EmfSpool;
    using SelneNo.FileFormats.Emf.EmfSpool.Records;

    public sealed class EmfCommentEmfSpool : EmfCommentRecordType
    {
        private CommentIdentifierEnum commentIdentifier;
        private EmfSpoolRecordIdentifierEnum spoolRecordIdentifier;
        private EmfSpoolFontDefinitionRecordType[] spoolRecords;

        public EmfCommentEmfSpool(EmfRecord source) : base(source)
        {
        }

        /// <summary>
        /// The record type is fixed to EMR_COMMENT, and the two assignments below pick the spool
        /// font definition variant.
        /// </summary>
        public EmfCommentEmfSpool() : base(EmfRecordType.EMR_COMMENT)
        {
            this.commentIdentifier = CommentIdentifierEnum.EMR_COMMENT_EMFSPOOL;
            this.spoolRecordIdentifier = EmfSpoolRecordIdentifierEnum.EmfSpoolFontDefinition;
        }

        public override CommentIdentifierEnum CommentIdentifier
        {
            get
            {
                return this.commentIdentifier;
            }
            set
            {
                this.commentIdentifier = value;
            }
        }

        public EmfSpoolRecordIdentifierEnum EmfSpoolRecordIdentifier
        {
            get
            {
                return this.spoolRecordIdentifier;
            }
            set
            {
                this.spoolRecordIdentifier = value;
            }
        }

        public EmfSpoolFontDefinitionRecordType[] EmfSpoolRecords
        {
            get
            {
                return this.spoolRecords;
            }
            set
            {
                this.spoolRecords = value;
            }
        }

        /// <summary>
        /// This enum's only member has a nonzero value, so an unset field of this type (value 0)
        /// matches no named member.
        /// </summary>
        public enum EmfSpoolRecordIdentifierEnum
        {
            EmfSpoolFontDefinition = 1414483526
        }
    }
}
