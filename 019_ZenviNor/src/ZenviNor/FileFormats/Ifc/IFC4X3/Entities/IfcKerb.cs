using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <exclude />
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcKerb : IfcBuiltElement
    {
        private IfcKerbTypeEnum? predefinedType;
        [EntityAttributeAttribute]
        public IfcKerbTypeEnum? PredefinedType
        {
            get
            {
                return this.predefinedType;
            }

            set
            {
                this.predefinedType = value;
            }
        }
    }
}
