/*
 * Abstract base for all comment records, adding a plain DataSize value and an abstract
 * CommentIdentifier that each subclass either stores or computes.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;

    public abstract class EmfCommentRecordType : EmfRecord
    {
		private int dataSize;

		protected EmfCommentRecordType(EmfRecord source) : base(source)
		{
		}

		protected EmfCommentRecordType(EmfRecordType type) : base(type)
		{
		}

		public int DataSize
		{
			get
			{
				return this.dataSize;
			}
			set
			{
				this.dataSize = value;
			}
		}

        public abstract CommentIdentifierEnum CommentIdentifier
        {
            get;
            set;
        }

        public enum CommentIdentifierEnum
        {
            /// <summary>
            /// With no explicit value this member is 0, which is also the value of any unset
            /// identifier field.
            /// </summary>
            EMR_COMMENT_EMFSPOOL,
            EMR_COMMENT_EMFPLUS = 0x2B464D45,
            EMR_COMMENT_PUBLIC = 0x43494447
        }
    }
}
