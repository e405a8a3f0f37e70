using System.Linq;
using ZenviNor.FileFormats.Ifc.IfcExceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcCompositeProfileDef2X3 : IfcProfileDef2X3,
        IIfcEntityIndex, IProfileDefinition, IIfcEntity, IDrawingEntity
    {
        //public properties

        //14.3.2  IfcCompositeProfileDef

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcProfileDef2X3))]
        public IfcCollection<IfcProfileDef2X3> Profiles { get; set; }	//LIST OF IfcProfileDef2X3

        [EntityAttribute]
        public IfcLabel2X3 Label { get; set; }	//IfcLabel2X3


        //derived

        IfcCollection<IProfileDefinition> IIfcEntityIndex.GetProfiles()
        {
            return this.Profiles.Select(item => (IProfileDefinition)item);
        }
    }
}
