using System;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary><para>Faithful implementation</para>
    /// Elements that initiate additions in space, e.g., blob additions that are needed to define the extent of the final result.
    /// <para>NOTE
    /// − IfcFeatureElementAddition is supertype of IfcProjectionElement.
    /// Last changed: 2018-08-28</para><para>EXPRESS specification:
    /// <code language="express">
    /// ENTITY IfcFeatureElementAddition
    ///  ABSTRACT SUPERTYPE OF (ONEOF (IfcProjectionElement, IfcSurfaceReinforcementArea, IfcReinforcementBar))
    ///  SUBTYPE OF IfcFeatureElement;
    /// WHERE
    ///  WR31: SIZEOF (SELF\IfcElement.FillsVoids) = 0;
    /// END_ENTITY</code></para></summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcFeatureElementAddition : IfcFeatureElement
    {

        #region Methods

        private bool IsProjectedBy(IfcRelProjectsElement relation)
        {
            return relation.RelatedFeatureElement.Equals(this);
        }

#endregion

    }

} // namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
