using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFCCore;
using ZenviNor.FileFormats.Ifc.IFCSchema;
using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAxis2Placement2D : IfcPlacement, IIfcAxis2Placement2D
    {
        private IfcDirection _refDirection;
        IIfcDirection IIfcAxis2Placement2D.RefDirection => RefDirection;
        [IfcAttribute]
        public IfcDirection RefDirection { get { return _refDirection; } set { _refDirection = value; } }
    }
}
