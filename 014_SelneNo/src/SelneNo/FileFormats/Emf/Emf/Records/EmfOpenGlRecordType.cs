/*
 * Abstract base for EMF OpenGL records. It adds no data and can only wrap an existing record.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Emf.Emf.Objects;

    public abstract class EmfOpenGlRecordType : EmfRecord
    {
        protected EmfOpenGlRecordType(EmfRecord source) : base(source)
        {
        }
    }
}
