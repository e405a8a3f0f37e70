using System;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <see cref="IfcFeatureElementAddition"/> represents a feature formed by an addition to a <see cref="IfcElement"/>.
    /// It may provide a location and/or direction for the building element part insertion or addition.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcFeatureElementAddition : IfcFeatureElement
    {
        #region Metadata

        /// <summary>
        /// Gets whether the element is related to this addition.
        /// </summary>
        private bool IsProjectingElementRelFeatureElement(IfcRelProjectsElement a)
        {
            if (a.RelatedFeatureElement.Equals(this)) return true;
            return false;
        }

        #endregion
    }
}
