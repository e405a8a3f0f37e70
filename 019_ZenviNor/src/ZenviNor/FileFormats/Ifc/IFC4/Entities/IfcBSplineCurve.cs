using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcBSplineCurve : IfcBoundedCurve, IIfcBSplineCurve
    {
        #region Attributes

        private IfcInteger degree;
        private IfcCollection<IfcCartesianPoint> controlPointsList;
        private IfcBSplineCurveForm? curveForm;
        private IfcLogical closedCurve;
        private IfcLogical selfIntersect;
        #endregion


        #region IfcBSplineCurve
    
        IfcCollection<IIfcCartesianPoint> IIfcBSplineCurve.GetControlPoints()
        {
            return ControlPointsList.Select<IIfcCartesianPoint>(point => point);
        }
    
        bool? IIfcBSplineCurve.ClosedCurve
        {
            get
            {
                return ClosedCurve.Value;
            }
        }
    
        /// <summary>
        /// Corresponds to IFC attribute Degree
        /// </summary>
        [IfcAttribute]
        public IfcInteger Degree
        {
            get { return degree; }
            set { degree = value; }
        }

        /// <summary>
        /// Corresponds to IFC attribute ControlPointsList
        /// </summary>
        [IfcAttribute]
        [ItemType(Type = typeof(IfcCartesianPoint))]
        public IfcCollection<IfcCartesianPoint> ControlPointsList
        {
            get { return controlPointsList; }
            set { controlPointsList = value; }
        }

        /// <summary>
        /// Corresponds to IFC attribute CurveForm
        /// </summary>
        [IfcAttribute]
        public IfcBSplineCurveForm? CurveForm
        {
            get { return curveForm; }
            set { curveForm = value; }
        }

        /// <summary>
        /// Corresponds to IFC attribute ClosedCurve
        /// </summary>
        [IfcAttribute]
        public IfcLogical ClosedCurve
        {
            get { return closedCurve; }
            set { closedCurve = value; }
        }

        /// <summary>
        /// Corresponds to IFC attribute SelfIntersect
        /// </summary>
        [IfcAttribute]
        public IfcLogical SelfIntersect
        {
            get { return selfIntersect; }
            set { selfIntersect = value; }
        }

        #endregion
    }

}
