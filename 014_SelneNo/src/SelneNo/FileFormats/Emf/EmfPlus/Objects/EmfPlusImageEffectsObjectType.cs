/*
 * Empty abstract base that groups the image effect classes under EmfPlusObject.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    public abstract class EmfPlusImageEffectsObjectType : EmfPlusObject
    {
        protected EmfPlusImageEffectsObjectType()
        {
        }
    }
}
