using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Enums;
namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPropertySetDefinitionSet : IIfcType
    {
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcPropertySetDefinition> valueField;
        [IfcCollectionItemTypeAttribute(ItemType = typeof(ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcPropertySetDefinition))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcPropertySetDefinition> Value
        {
            get
            {
                return valueField;
            }

            set
            {
                valueField = value;
            }
        }
    }
}
