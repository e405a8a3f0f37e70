using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFCCore;
using ZenviNor.FileFormats.Ifc.IFCSchema;
using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBoundaryEdgeCondition : IfcBoundaryCondition
    {
        private IfcModulusOfLinearSubgradeReactionMeasure _linearStiffnessByLengthX;
        private IfcModulusOfLinearSubgradeReactionMeasure _linearStiffnessByLengthY;
        private IfcModulusOfLinearSubgradeReactionMeasure _linearStiffnessByLengthZ;
        private IfcModulusOfRotationalSubgradeReactionMeasure _rotationalStiffnessByLengthX;
        private IfcModulusOfRotationalSubgradeReactionMeasure _rotationalStiffnessByLengthY;
        private IfcModulusOfRotationalSubgradeReactionMeasure _rotationalStiffnessByLengthZ;
        [IfcAttribute]
        public IfcModulusOfLinearSubgradeReactionMeasure LinearStiffnessByLengthX { get { return _linearStiffnessByLengthX; } set { _linearStiffnessByLengthX = value; } }
        [IfcAttribute]
        public IfcModulusOfLinearSubgradeReactionMeasure LinearStiffnessByLengthY { get { return _linearStiffnessByLengthY; } set { _linearStiffnessByLengthY = value; } }
        [IfcAttribute]
        public IfcModulusOfLinearSubgradeReactionMeasure LinearStiffnessByLengthZ { get { return _linearStiffnessByLengthZ; } set { _linearStiffnessByLengthZ = value; } }
        [IfcAttribute]
        public IfcModulusOfRotationalSubgradeReactionMeasure RotationalStiffnessByLengthX { get { return _rotationalStiffnessByLengthX; } set { _rotationalStiffnessByLengthX = value; } }
        [IfcAttribute]
        public IfcModulusOfRotationalSubgradeReactionMeasure RotationalStiffnessByLengthY { get { return _rotationalStiffnessByLengthY; } set { _rotationalStiffnessByLengthY = value; } }
        [IfcAttribute]
        public IfcModulusOfRotationalSubgradeReactionMeasure RotationalStiffnessByLengthZ { get { return _rotationalStiffnessByLengthZ; } set { _rotationalStiffnessByLengthZ = value; } }
    }
}
