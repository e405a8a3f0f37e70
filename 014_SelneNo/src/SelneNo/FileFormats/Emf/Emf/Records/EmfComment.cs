/*
 * Keeps an EMR_COMMENT record's private bytes as one array and derives the comment identifier from
 * them instead of storing it.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using System;
    using SelneNo.FileFormats.Emf.Emf.Consts;

    /// <summary>
    /// EMR_COMMENT Record
    ///The EMR_COMMENT record contains an array of private comment data.
    /// </summary>
    [EmfRecordSignature(EmfRecordType.EMR_COMMENT)]
    public sealed class EmfComment : EmfCommentRecordType
    {
        private byte[] privateData;

        public byte[] PrivateData
        {
            get => this.privateData;
            set => this.privateData = value;
        }

        public override CommentIdentifierEnum CommentIdentifier
        {
            get
            {
                // Reads the first four bytes in machine byte order, and a null or shorter array
                // makes BitConverter throw.
                var value = BitConverter.ToInt32(this.privateData, 0);
                return (CommentIdentifierEnum)value;
            }
            // Setting is refused because the value always comes from PrivateData.
            set => throw new NotSupportedException();
        }
    }
}
