using ZenviNor.FileFormats.Ifc.IFC2X3.DataTypes;
using ZenviNor.FileFormats.Ifc.IFC2X3.DataTypes.Select;
using ZenviNor.FileFormats.Ifc.IFC2X3.DataTypes.Interface;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcBSplineCurve2X3 : IfcBoundedCurve2X3, IIfcWrapper, ICurveEntity, ICurve, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        private long degree;
        private IfcCollection<IfcCartesianPoint2X3> controlPointsList;
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcBSplineCurveForm2X3> curveForm;
        private System.Nullable<bool> closedCurve;
        private System.Nullable<bool> selfIntersect;

        IfcCollection<IValueSeries> IIfcWrapper.GetItems()
        {
            return ControlPointsList.Select<IValueSeries>(point => point);
        }

        System.Nullable<bool> IIfcWrapper.GetFlag()
        {
            return ClosedCurve;
        }
        [EntityAttribute]
        public long Degree
        {
            get
            {
                return this.degree;
            }
            set
            {
                this.degree = value;
            }
        }
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcCartesianPoint2X3))]
        public IfcCollection<IfcCartesianPoint2X3> ControlPointsList
        {
            get
            {
                return this.controlPointsList;
            }
            set
            {
                this.controlPointsList = value;
            }
        }
        [EntityAttribute]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcBSplineCurveForm2X3> CurveForm
        {
            get
            {
                return this.curveForm;
            }
            set
            {
                this.curveForm = value;
            }
        }
        [EntityAttribute]
        public System.Nullable<bool> ClosedCurve
        {
            get
            {
                return this.closedCurve;
            }
            set
            {
                this.closedCurve = value;
            }
        }
        [EntityAttribute]
        public System.Nullable<bool> SelfIntersect
        {
            get
            {
                return this.selfIntersect;
            }
            set
            {
                this.selfIntersect = value;
            }
        }
    }
}
