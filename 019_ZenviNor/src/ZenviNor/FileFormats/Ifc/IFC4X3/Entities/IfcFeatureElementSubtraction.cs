using System;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <see cref="IfcFeatureElementSubtraction"/> represents a feature formed by an opening in a <see cref="IfcElement"/>.
    /// It may provide a geometric location and/or direction for the building element part penetration.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcFeatureElementSubtraction : IfcFeatureElement
    {
        #region Metadata

        #endregion

        #region Functions

        #region HIDDEN

        /// <summary>
        /// Gets whether the element is related to this subtraction.
        /// </summary>
        private bool IsVoidsElementRelFeatureElement(IfcRelVoidsElement a)
        {
            if (a.RelatedOpeningElement.Equals(this)) return true;
            return false;
        }

        #endregion

        #endregion
    }
}
