/*
 * Comment record that keeps its private payload as raw bytes and derives its comment identifier
 * from those bytes instead of storing it.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Emf.EmfPlus;
    using SelneNo.FileFormats.Emf.EmfPlus.Records;
    using System;

    public sealed class EmfComment : EmfCommentRecordType
    {
        private byte[] privateData;

        public EmfComment(EmfRecord source) : base(source)
        {
        }

        public byte[] PrivateData
        {
            get
            {
                return this.privateData;
            }
            set
            {
                this.privateData = value;
            }
        }

        public override CommentIdentifierEnum CommentIdentifier
        {
            get
            {
                // Reads the first four bytes of PrivateData as an Int32 in machine byte order, so
                // PrivateData needs at least four bytes. Because the value is derived, the setter
                // refuses with NotSupportedException.
                return (CommentIdentifierEnum) BitConverter.ToInt32(this.privateData, 0);
            }
            set
            {
                throw new NotSupportedException();
            }
        }
    }
}
