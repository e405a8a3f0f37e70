using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDamper : IfcFlowController
    {
        /// <summary>
        /// Definition from IFC: PredefinedType of the damper.
        /// </summary>
        [InversePropertyAttribute]
        public IfcDamperTypeEnum? PredefinedType { get; set; }
    }
}
