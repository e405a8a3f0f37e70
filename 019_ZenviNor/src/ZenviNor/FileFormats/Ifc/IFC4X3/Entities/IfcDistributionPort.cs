using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDistributionPort : IfcPort
    {
        /// <summary>
        /// Definition from IFC: Flow direction on the port, either sink port, source port or source/sink port (for round flow direction only, NOTDEFINED may also be used).
        /// </summary>
        [InversePropertyAttribute]
        public IfcFlowDirectionEnum? FlowDirection { get; set; }

        /// <summary>
        /// Definition from IFC: In this built-in version of the port definition type the predefined properties of SystemType define the valid systems that use this port type definition. We will distinguish between port system types and element system types. If a predefined type other that those listed in the enumeration is required, the value .USERDEFINED. is to be set and the attribute ObjectType (as inherited from IfcObject) used to provide the required type information.  The .NOTDEFINED. value shall not be used.  
        ///  HISTORY New attribute at IFC2x Edition 2 Addendum 1, made non optional in IFC2x4.
        /// </summary>
        [InversePropertyAttribute]
        public IfcDistributionPortTypeEnum? PredefinedType { get; set; }

        /// <summary>
        /// Definition from IFC: In this built-in version of the port definition type the predefined properties of SystemType define the valid systems that use this port type definition. We will distinguish between port system types and element system types. If a predefined type other that those listed in the enumeration is required, the value .USERDEFINED. is to be set and the attribute ObjectType (as inherited from IfcObject) used to provide the required type information.  The .NOTDEFINED. value shall not be used.  
        ///  HISTORY New attribute at IFC2x Edition 3.
        /// </summary>
        [InversePropertyAttribute]
        public IfcDistributionSystemEnum? SystemType { get; set; }

    }
}
