using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
using System.ComponentModel.DataAnnotations;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcBSplineSurface : IfcBoundedSurface
    {
        #region Attributes

        private IfcInteger uDegree;
        private IfcInteger vDegree;
        private IfcCollection2D<IfcCartesianPoint> controlPointsList;
        private IfcBSplineSurfaceForm? surfaceForm;
        private IfcLogical uClosed;
        private IfcLogical vClosed;
        private IfcLogical selfIntersect;
        #endregion


        #region IfcBSplineSurface

        /// <summary>
        /// Corresponds to IFC attribute UDegree
        /// </summary>
        [IfcAttribute]
        public IfcInteger UDegree
        {
            get { return uDegree; }
            set { uDegree = value; }
        }

        /// <summary>
        /// Corresponds to IFC attribute VDegree
        /// </summary>
        [IfcAttribute]
        public IfcInteger VDegree
        {
            get { return vDegree; }
            set { vDegree = value; }
        }

        /// <summary>
        /// Corresponds to IFC attribute ControlPointsList
        /// </summary>
        [IfcAttribute]
        [ItemType(Type = typeof(IfcCartesianPoint))]
        public IfcCollection2D<IfcCartesianPoint> ControlPointsList
        {
            get { return controlPointsList; }
            set { controlPointsList = value; }
        }

        /// <summary>
        /// Corresponds to IFC attribute SurfaceForm
        /// </summary>
        [IfcAttribute]
        public IfcBSplineSurfaceForm? SurfaceForm
        {
            get { return surfaceForm; }
            set { surfaceForm = value; }
        }

        /// <summary>
        /// Corresponds to IFC attribute UClosed
        /// </summary>
        [IfcAttribute]
        public IfcLogical UClosed
        {
            get { return uClosed; }
            set { uClosed = value; }
        }

        /// <summary>
        /// Corresponds to IFC attribute VClosed
        /// </summary>
        [IfcAttribute]
        public IfcLogical VClosed
        {
            get { return vClosed; }
            set { vClosed = value; }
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
