using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFCCore;
using ZenviNor.FileFormats.Ifc.IFCSchema;
using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBlock : IfcCsgPrimitive3D, IIfcBlock
    {
        private IfcPositiveLengthMeasure _xLength;
        private IfcPositiveLengthMeasure _yLength;
        private IfcPositiveLengthMeasure _zLength;
        double IIfcBlock.XLength => XLength.Value.Value;
        [IfcAttribute]
        public IfcPositiveLengthMeasure XLength { get { return _xLength; } set { _xLength = value; } }
        double IIfcBlock.YLength => YLength.Value.Value;
        [IfcAttribute]
        public IfcPositiveLengthMeasure YLength { get { return _yLength; } set { _yLength = value; } }
        double IIfcBlock.ZLength => ZLength.Value.Value;
        [IfcAttribute]
        public IfcPositiveLengthMeasure ZLength { get { return _zLength; } set { _zLength = value; } }
    }
}
