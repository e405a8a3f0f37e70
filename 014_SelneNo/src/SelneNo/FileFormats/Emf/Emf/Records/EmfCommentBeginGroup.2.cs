/*
 * Public comment record that opens a group, holding a Rectangle, a description length and the
 * description text as plain settable values.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    public sealed class EmfCommentBeginGroup : EmfCommentPublicRecordType
    {
        private Rectangle rectangle;
        private int descriptionLength;
        private string description;

        public EmfCommentBeginGroup(EmfRecord source) : base(source)
        {
        }

        public Rectangle Rectangle
        {
            get
            {
                return this.rectangle;
            }
            set
            {
                this.rectangle = value;
            }
        }

        /// <summary>
        /// NDescription is stored apart from Description, and nothing here derives one from the
        /// other, so callers must keep the two consistent.
        /// </summary>
        public int NDescription
        {
            get
            {
                return this.descriptionLength;
            }
            set
            {
                this.descriptionLength = value;
            }
        }

        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
            }
        }
    }
}
