namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.CodeDom.Compiler;

    /// <summary>
    /// Implementation of IFC4 entity: IfcAxis2Placement3D
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcAxis2Placement3D4 : IfcPlacement4, IIfcLinkedEntity, IUnitEntity, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
    {
        private IfcDirection4 axis;
        /// <summary>
        /// The direction of the Z axis of the 3-dimensional local coordinate system, i.e. its orientation relative to the parent coordinate system.
        /// </summary>
        [EntityAttribute]
        public IfcDirection4 Axis
        {
            get { return axis; }
            set { axis = value; }
        }

        private IfcDirection4 refDirection;
        /// <summary>
        /// The direction of the X axis of the 3-dimensional local coordinate system, i.e. its orientation relative to the parent coordinate system.
        /// </summary>
        [EntityAttribute]
        public IfcDirection4 RefDirection
        {
            get { return refDirection; }
            set { refDirection = value; }
        }

        IIfcDoubleList IIfcLinkedEntity.GetSourceValues()
        {
            return Axis;
        }

        IIfcDoubleList IIfcLinkedEntity.GetTargetValues()
        {
            return RefDirection;
        }
    }
}
