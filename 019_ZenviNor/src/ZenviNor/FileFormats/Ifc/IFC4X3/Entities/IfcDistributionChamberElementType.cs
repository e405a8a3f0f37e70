using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDistributionChamberElementType : IfcDistributionFlowElementType
    {
        /// <summary>
        /// Definition from IFC: Identifies the predefined types of a distribution chamber element type.
        ///  The .USERDEFINED. option requires the UserDefinedType attribute to be given.
        ///  The .NOTDEFINED. option refers to the ObjectType attribute, whereby either a user defined type or one of the predefined types needs to be given.
        /// </summary>
        [InversePropertyAttribute]
        public IfcDistributionChamberElementTypeEnum? PredefinedType { get; set; }
    }
}
