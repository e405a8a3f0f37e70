/*
 * Empty abstract base linking EMF+ objects to MetaObject.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Records;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    public abstract class EmfPlusObject : MetaObject
    {
        protected EmfPlusObject()
        {
        }
    }
}
