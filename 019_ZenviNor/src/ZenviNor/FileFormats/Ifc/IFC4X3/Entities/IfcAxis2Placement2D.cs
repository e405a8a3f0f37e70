using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAxis2Placement2D : IfcPlacement, ISelectRefDirection, IIfcAxis2Placement, IIfcGeometricRepresentationItem, IIfcRepresentationItem, IIfcEntity, IDrawingEntity
    {
        private IfcDirection _refDirection;

        IIfcDirection ISelectRefDirection.GetRefDirection()
        {
            return RefDirection;
        }

        [LateLoader]
        public IfcDirection RefDirection
        {
            get => _refDirection;
            set => _refDirection = value;
        }
    }
}
