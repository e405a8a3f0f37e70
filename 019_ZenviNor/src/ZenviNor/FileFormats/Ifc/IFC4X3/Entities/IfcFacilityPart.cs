using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <see cref="IfcFacilityPart"/> is a type of specialized <see cref="IfcSpatialStructureElement"/>, a physical,
    /// nonmaterial representation of an occurrence along a <see cref="IfcAlignment"/> from which a partial approximation
    /// or abstraction of the portion of the physical <see cref="IfcFacility"/> may be constructed. The attribute 
    /// <strong>UsageType</strong> allows the assignment of structured long names to recognized subtypes of 
    /// <see cref="IfcFacilityPart"/>; for example, Exterior Substructure, Primary Support Structure, Leaf, Leaflet,
    /// Primary Bridge Superstructure, Bridge Pier Span, Upper Deck, Box Culvert Wing Wall, etc. The attribute 
    /// <strong>ObjectType</strong> allows further user-defined types to be defined and named.<br>Abstract IFC subtype
    /// of <see cref="IfcSpatialStructureElement"/>
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcFacilityPart : IfcSpatialStructureElement
    {
        #region Metadata

        #endregion

        #region Attributes

        private IfcFacilityUsageEnum? usageType;

        /// <summary>
        /// Component of attribute UsageType.
        /// </summary>
        [EntityAttribute]
        public IfcFacilityUsageEnum? UsageType { get => usageType; set => usageType = value; }

        #endregion
    }
}
