using ZenviNor.FileFormats.Ifc;
using IfcInterface = global::ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    //<summary>The linear placement specifies the location and orientation of the object in a linear reference coordinate system.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLinearPlacement : IfcObjectPlacement
    {
        #region Fields
        private IfcAxis2PlacementLinear relativePlacement;
        private IfcAxis2Placement3D cartesianPosition;
        #endregion
        #region Properties
        /// <summary>The placement of the object relative to the linear reference.</summary>
        [EntityAttribute]
        public IfcAxis2PlacementLinear RelativePlacement 
        { 
            get 
            {
                return relativePlacement; 
            } 
            set
            {
                relativePlacement = value; 
            } 
        }
        /// <summary>The cartesian position of the object.</summary>
        [EntityAttribute]
        public IfcAxis2Placement3D CartesianPosition 
        { 
            get 
            {
                return cartesianPosition; 
            } 
            set
            {
                cartesianPosition = value; 
            } 
        }
        #endregion
    }
}
