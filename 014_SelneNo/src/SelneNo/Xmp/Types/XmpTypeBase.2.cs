/*
 * Base for XMP types: ToString returns GetXmpRepresentation. Clone returns a shallow memberwise
 * copy, which subclasses may override.
 */
namespace SelneNo.Xmp.Types
{
    using System;

    public abstract class XmpTypeBase : IXmpType, ICloneable
    {
        public abstract string GetXmpRepresentation();

        public override string ToString()
        {
            return this.GetXmpRepresentation();
        }

        public virtual object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
