using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFCCore;
using ZenviNor.FileFormats.Ifc.IFCSchema;
using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAxis2Placement3D : IfcPlacement, IIfcAxis2Placement3D
    {
        private IfcDirection _axis;
        private IfcDirection _refDirection;
        IIfcDirection IIfcAxis2Placement3D.Axis => Axis;
        [IfcAttribute]
        public IfcDirection Axis { get { return _axis; } set { _axis = value; } }
        IIfcDirection IIfcAxis2Placement3D.RefDirection => RefDirection;
        [IfcAttribute]
        public IfcDirection RefDirection { get { return _refDirection; } set { _refDirection = value; } }
    }
}
