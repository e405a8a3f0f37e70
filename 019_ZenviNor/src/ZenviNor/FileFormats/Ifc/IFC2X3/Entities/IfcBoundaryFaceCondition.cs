using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFCCore;
using ZenviNor.FileFormats.Ifc.IFCSchema;
using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBoundaryFaceCondition : IfcBoundaryCondition
    {
        private IfcModulusOfSubgradeReactionMeasure _linearStiffnessByAreaX;
        private IfcModulusOfSubgradeReactionMeasure _linearStiffnessByAreaY;
        private IfcModulusOfSubgradeReactionMeasure _linearStiffnessByAreaZ;
        [IfcAttribute]
        public IfcModulusOfSubgradeReactionMeasure LinearStiffnessByAreaX { get { return _linearStiffnessByAreaX; } set { _linearStiffnessByAreaX = value; } }
        [IfcAttribute]
        public IfcModulusOfSubgradeReactionMeasure LinearStiffnessByAreaY { get { return _linearStiffnessByAreaY; } set { _linearStiffnessByAreaY = value; } }
        [IfcAttribute]
        public IfcModulusOfSubgradeReactionMeasure LinearStiffnessByAreaZ { get { return _linearStiffnessByAreaZ; } set { _linearStiffnessByAreaZ = value; } }
    }
}
