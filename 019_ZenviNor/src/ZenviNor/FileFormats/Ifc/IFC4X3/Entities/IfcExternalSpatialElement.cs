using System;
using ZenviNor.Internal.Ifc;

using Types = ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <pre class="code">
    /// ENTITY IfcExternalSpatialElement
    ///  SUBTYPE OF (IfcExternalSpatialStructureElement);
    ///  PredefinedType : OPTIONAL IfcExternalSpatialElementTypeEnum;
    /// WHERE
    ///  WR21 : IfcCorrectExternalSpatialStructureElementAggregation(SELF);
    ///  WR22 : (NOT (SIZEOF(USEDIN(SELF,'IFCREL&#95;REFERENCED&#95;IN&#95;SPATIAL&#95;STRUCTURE')) = 1)) OR
    ///         (NOT (USEDIN(SELF, 'IFCREL&#95;REFERENCED&#95;IN&#95;SPATIAL&#95;STRUCTURE')[1].RelatingStructure :&lt;&gt;: SELF));
    ///  WR30 : SIZEOF(QUERY(temp &lt;* USEDIN(SELF, 'IFCRELSPACEBOUNDARY&#95;RELATEDSPACE') | temp.RelatingSpace = SELF)) = 0;
    /// END_ENTITY;
    /// </pre>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcExternalSpatialElement : IfcExternalSpatialStructureElement
    {
        /// <summary>
        /// PredefinedType attribute of entity IfcExternalSpatialElement
        /// </summary>
        [zkb]
        public Types.IfcExternalSpatialElementTypeEnum? PredefinedType { get; set; }

        /// <summary>
        /// WR30 query - whether the space boundary's relating space is this element
        /// </summary>
        private bool ifcExternalSpatialElementWr30(IfcRelSpaceBoundary a) { return (a.RelatingSpace != null) && (a.RelatingSpace.Equals(this)); }

    } // IfcExternalSpatialElement

} // ZenviNor.FileFormats.Ifc.IFC4X3.Entities
