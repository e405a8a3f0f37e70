/*
 * Public comment record that closes a group; it adds no fields and is only built from an existing
 * EmfRecord.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;

    public sealed class EmfCommentEndGroup : EmfCommentPublicRecordType
    {
        public EmfCommentEndGroup(EmfRecord source) : base(source)
        {
        }
    }
}
