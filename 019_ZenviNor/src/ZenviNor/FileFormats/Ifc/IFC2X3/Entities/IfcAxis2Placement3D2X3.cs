using ZenviNor.FileFormats.Ifc.IFC2X3.DataTypes;
using ZenviNor.FileFormats.Ifc.IFC2X3.DataTypes.Select;
using ZenviNor.FileFormats.Ifc.IFC2X3.DataTypes.Interface;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcAxis2Placement3D2X3 : IfcPlacement2X3, IIfcLinkedEntity, IUnitEntity, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        private IfcDirection2X3 axis;
        private IfcDirection2X3 refDirection;

        IIfcDoubleList IIfcLinkedEntity.GetSourceValues()
        {
            return Axis;
        }
        IIfcDoubleList IIfcLinkedEntity.GetTargetValues()
        {
            return RefDirection;
        }
        [EntityAttribute]
        public IfcDirection2X3 Axis
        {
            get
            {
                return this.axis;
            }
            set
            {
                this.axis = value;
            }
        }
        [EntityAttribute]
        public IfcDirection2X3 RefDirection
        {
            get
            {
                return this.refDirection;
            }
            set
            {
                this.refDirection = value;
            }
        }
    }
}
