/*
 * Wraps a single language identifier value as a structure object; the property setter stores it
 * unchanged.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    public sealed class EmfPlusLanguageIdentifier : EmfPlusStructureObjectType
    {
        EmfPlusLanguageIdentifierType value;

        public EmfPlusLanguageIdentifier()
        {
        }

        public EmfPlusLanguageIdentifierType Value
        {
            get { return this.value; }
            // this.value is the field, and the bare value is the setter's argument.
            set { this.value = value; }
        }
    }
}
