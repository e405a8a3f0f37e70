using ZenviNor.FileFormats.Ifc.IFC2X3.DataTypes;
using ZenviNor.FileFormats.Ifc.IFC2X3.DataTypes.Select;
using ZenviNor.FileFormats.Ifc.IFC2X3.DataTypes.Interface;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcBlock2X3 : IfcCsgPrimitive3D2X3, IIfcBoundedCurve, IIfcEntityWithRepresentation, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 xLength;
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 yLength;
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 zLength;
        double IIfcBoundedCurve.GetLength()
        {
            return XLength.Value.Value;
        }
        double IIfcBoundedCurve.GetRadius()
        {
            return YLength.Value.Value;
        }
        double IIfcBoundedCurve.GetStartAngle()
        {
            return ZLength.Value.Value;
        }
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 XLength
        {
            get
            {
                return this.xLength;
            }
            set
            {
                this.xLength = value;
            }
        }
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 YLength
        {
            get
            {
                return this.yLength;
            }
            set
            {
                this.yLength = value;
            }
        }
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 ZLength
        {
            get
            {
                return this.zLength;
            }
            set
            {
                this.zLength = value;
            }
        }
    }
}
