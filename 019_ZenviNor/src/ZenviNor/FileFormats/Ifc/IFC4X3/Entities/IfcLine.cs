using ZenviNor.FileFormats.Ifc;
using IfcInterface = global::ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    //<summary>A line defined by a point and a direction vector.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLine : IfcCurve, IfcInterface.IIfcLine, IfcInterface.IIfcCurve, IfcInterface.IIfcGeometricRepresentationItem, IfcInterface.IIfcRepresentationItem, IIfcEntity, IDrawingEntity
    {
        #region Fields
        private IfcCartesianPoint pnt;
        private IfcVector dir;
        #endregion
        #region Properties
        /// <summary>The location of the line.</summary>
        [EntityAttribute]
        public IfcCartesianPoint Pnt 
        { 
            get 
            {
                return pnt; 
            } 
            set
            {
                pnt = value; 
            } 
        }
        /// <summary>The direction of the line.</summary>
        [EntityAttribute]
        public IfcVector Dir 
        { 
            get 
            {
                return dir; 
            } 
            set
            {
                dir = value; 
            } 
        }
        #endregion
    }
}
