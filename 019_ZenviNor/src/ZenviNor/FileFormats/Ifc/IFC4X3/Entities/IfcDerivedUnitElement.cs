using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDerivedUnitElement : IfcEntityBase
    {
        /// <summary>
        /// Definition from IFC: The named unit that.
        /// </summary>
        [InversePropertyAttribute]
        public IfcNamedUnit Unit { get; set; }

        /// <summary>
        /// Definition from IFC: This exponent is applied to the named unit within a particular unit element (for example, this would be 2 if this named unit were squared).
        /// </summary>
        [InversePropertyAttribute]
        public long Exponent { get; set; }
    }
}
