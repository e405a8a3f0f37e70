using SelneNo.FileFormats.Emf.Emf.Consts;

namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// Base class for EMF state record type 
    /// </summary>
    public abstract class EmfStateRecordType : EmfRecord
    {
        /// <summary>
        /// Defaul, internal EMF record constructor
        /// </summary>
        /// <param name="source">Source SelneNo.EmfUtils record</param>
        protected EmfStateRecordType(EmfRecord source) : base(source)
        {
        }
        /// <summary>
        /// User EMF or EMF+ record constructor.
        /// </summary>
        protected EmfStateRecordType(EmfRecordType type) : base(type)
        {
        }
    }
}
