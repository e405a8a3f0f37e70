using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDistributionBoard : IfcFlowController
    {
        /// <summary>
        /// Definition from IFC: Predefined generic types for a distribution board that are specifically named in this schema. If a type other than those listed in the enumeration is required, the value .USERDEFINED. is to be set and the attribute ObjectType (as inherited from IfcObject) used to provide the required type information. The .NOTDEFINED. value shall not be used.
        /// </summary>
        [InversePropertyAttribute]
        public IfcDistributionBoardTypeEnum? PredefinedType { get; set; }
    }
}
