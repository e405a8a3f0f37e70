using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcCompositeProfileDef4 : IfcProfileDef4, IIfcEntityIndex, IProfileDefinition, IIfcEntity, IDrawingEntity
    {
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcProfileDef4))]
        public IfcCollection<IfcProfileDef4> Profiles { get; set; } 

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 Label{get; set;} 

        IfcCollection<IProfileDefinition> IIfcEntityIndex.GetItems()
        {
            return this.Profiles.Select<IProfileDefinition>(a => a);
        }
    }
}
