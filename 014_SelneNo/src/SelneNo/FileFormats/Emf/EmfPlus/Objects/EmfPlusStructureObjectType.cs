/*
 * Abstract base for EmfPlus structure objects; its protected constructor only calls the
 * EmfPlusObject base.
 */
namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    /// EmfPlus Sructure Object
    /// </summary>
    public abstract class EmfPlusStructureObjectType : EmfPlusObject
    {
        protected EmfPlusStructureObjectType()
            : base()
        {
        }
    }
}
