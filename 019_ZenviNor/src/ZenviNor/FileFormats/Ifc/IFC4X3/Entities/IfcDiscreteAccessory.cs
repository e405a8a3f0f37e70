using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDiscreteAccessory : IfcElementComponent
    {
        /// <summary>
        /// Definition from IFC: Used to indicate the predefined type.
        /// </summary>
        [InversePropertyAttribute]
        public IfcDiscreteAccessoryTypeEnum? PredefinedType { get; set; }

    }
}
