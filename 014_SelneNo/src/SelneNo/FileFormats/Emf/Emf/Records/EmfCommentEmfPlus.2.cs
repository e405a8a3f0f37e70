/*
 * Comment record that stores its identifier in a field and carries an array of EmfPlusRecord
 * objects. It has only a constructor from an existing EmfRecord, so instances come from a record
 * that has already been read.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.EmfPlus.Records;

    public sealed class EmfCommentEmfPlus : EmfCommentRecordType
    {
        private CommentIdentifierEnum commentIdentifier;
        private EmfPlusRecord[] emfPlusRecords;

        public EmfCommentEmfPlus(EmfRecord source) : base(source)
        {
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

        /// <summary>
        /// The array reference is stored and returned as given; no copy is taken.
        /// </summary>
        public EmfPlusRecord[] EmfPlusRecords
        {
            get
            {
                return this.emfPlusRecords;
            }
            set
            {
                this.emfPlusRecords = value;
            }
        }
    }
}
