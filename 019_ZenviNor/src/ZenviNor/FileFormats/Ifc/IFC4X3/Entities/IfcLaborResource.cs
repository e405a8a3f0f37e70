using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <exclude />
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLaborResource : IfcConstructionResource
    {
        private IfcLaborResourceTypeEnum? predefinedType;
        [EntityAttributeAttribute]
        public IfcLaborResourceTypeEnum? PredefinedType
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
