using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcCurtainWall4 : IfcBuildingElement4
    {
        [EntityAttribute]
        public IfcCurtainWallTypeEnum4? PredefinedType { get; set; }
    }
}
