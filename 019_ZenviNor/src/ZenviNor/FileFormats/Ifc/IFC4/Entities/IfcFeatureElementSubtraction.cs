using System.Linq;
using System;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary><para>Faithful implementation</para>
    /// Elements that initiate subtractions from the space defined, e.g., blob subtractions that are needed to define the extent of the final result. They often are used within a boolean operation to define a VoidingElement.
    /// <para>NOTE
    /// − Used in IfcRelVoidsElement to perform a boolean operation so that the related IfcOpeningTypeElement creates an opening in the IfcElement.
    /// − IfcFeatureElementSubtraction is supertype of IfcOpeningElement, and indirect supertype of IfcVoidingFeature serving as a subtractive element in Boolean Operation when related with the IfcRelVoidsElement relationship.
    /// Last changed: 2018-08-28
    /// − IfcFeatureElementSubtraction is supertype of IfcOpeningElement.</para><para>EXPRESS specification:
    /// <code language="express">
    /// ENTITY IfcFeatureElementSubtraction
    ///  ABSTRACT SUPERTYPE OF (ONEOF (IfcEdgeFeature, IfcOpeningElement))
    ///  SUBTYPE OF IfcFeatureElement;
    /// WHERE
    ///  WR31: SIZEOF (SELF\IfcElement.FillsVoids) = 0;
    /// END_ENTITY</code></para></summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcFeatureElementSubtraction : IfcFeatureElement
    {

        #region Methods

        private bool IsVoidedBy(IfcRelVoidsElement relation)
        {
            return relation.RelatedOpeningElement.Equals(this);
        }

#endregion

    }

} // namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
