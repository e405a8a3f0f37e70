using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDerivedUnit : IfcEntityBase
    {
        /// <summary>
        /// Definition from IFC: A list of unit elements.
        /// </summary>
        [InversePropertyAttribute]
        [ListItemType(ItemType = typeof (IfcDerivedUnitElement) )]
        public IfcCollection < IfcDerivedUnitElement> Elements { get; set; }

        /// <summary>
        /// Definition from IFC: The type of quantity that the derived unit represents.
        /// </summary>
        [InversePropertyAttribute]
        public IfcDerivedUnitEnum? UnitType { get; set; }

        /// <summary>
        /// Definition from IFC: When the UnitType is set to .USERDEFINED., the type of unit as a label.
        /// </summary>
        [InversePropertyAttribute]
        public IfcLabel UserDefinedType { get; set; }

        /// <summary>
        /// Definition from IFC: The standard label that is associated with the entity usage.
        /// </summary>
        [InversePropertyAttribute]
        public IfcLabel Name { get; set; }
    }
}
