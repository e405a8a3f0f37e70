using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcArbitraryClosedProfileDef4X3 : IfcProfileDef4X3, IIfcPlacement, IProfileDefinition, IIfcEntity, IDrawingEntity
    {
        ICurve IIfcPlacement.GetPlacement()
        {
            return OuterCurve;
        }

        [EntityAttribute]
        public IfcCurve4X3 OuterCurve {get;set;}
    }
}
