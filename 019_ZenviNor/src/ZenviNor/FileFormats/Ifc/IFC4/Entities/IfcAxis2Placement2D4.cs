namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.CodeDom.Compiler;

    /// <summary>
    /// Implementation of IFC4 entity: IfcAxis2Placement2D
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcAxis2Placement2D4 : IfcPlacement4, IIfcEntityWrapper, IUnitEntity, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
    {
        private IfcDirection4 refDirection;
        /// <summary>
        /// The direction of the X axis of the local coordinate system, i.e. the placement location constitutes the origin of the local coordinate system of dimension 2.
        /// </summary>
        [EntityAttribute]
        public IfcDirection4 RefDirection
        {
            get { return refDirection; }
            set { refDirection = value; }
        }

        IIfcDoubleList IIfcEntityWrapper.GetValues()
        {
            return RefDirection;
        }
    }
}
