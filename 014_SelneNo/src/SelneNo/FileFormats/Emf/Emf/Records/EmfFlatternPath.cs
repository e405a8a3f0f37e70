namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Emf.Emf.Objects;

    /// <summary>
    /// Path bracket record with no fields of its own; only the record type is set.
    /// </summary>
    public sealed class EmfFlatternPath : EmfPathBracketRecordType
    {
        public EmfFlatternPath() : base(EmfRecordType.EMR_FLATTENPATH)
        {
        }
    }
}
