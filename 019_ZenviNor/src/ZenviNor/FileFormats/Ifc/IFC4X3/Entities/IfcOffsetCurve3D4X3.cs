using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    ///  A 3D curve that corresponds to all points at a given distance vector from a basis curve.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcOffsetCurve3D4X3 : IfcOffsetCurve4X3, IIfcRepresentation, ICurve, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        private IfcLengthMeasure4X3 distance;
        private IfcLogical4X3 selfIntersect;
        private IfcDirection4X3 refDirection;
        ICurve IIfcRepresentation.GetNext()
        {
            return BasisCurve;
        }

        double IIfcRepresentation.GetLength()
        {
            return Distance.Value;
        }

        IIfcDoubleList IIfcRepresentation.GetBounds()
        {
            return RefDirection;
        }

        [EntityAttribute]
        public IfcLengthMeasure4X3 Distance
        {
            get { return distance; }
            set { distance = value; }
        }

        [EntityAttribute]
        public IfcLogical4X3 SelfIntersect
        {
            get { return selfIntersect; }
            set { selfIntersect = value; }
        }

        [EntityAttribute]
        public IfcDirection4X3 RefDirection
        {
            get { return refDirection; }
            set { refDirection = value; }
        }
    }
}
