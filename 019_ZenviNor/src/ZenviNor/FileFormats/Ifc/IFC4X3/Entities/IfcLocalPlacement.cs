using ZenviNor.FileFormats.Ifc;
using IfcInterface = global::ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    //<summary>The local placement specifies the location and orientation of the object relative to another placement or to the global coordinate system.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLocalPlacement : IfcObjectPlacement, IfcInterface.IIfcLocalPlacement, IfcInterface.IIfcObjectPlacement, IIfcEntity, IDrawingEntity
    {
        #region Fields
        private Types.IfcAxis2Placement relativePlacement;
        #endregion
        #region Properties
        /// <summary>The placement of the object relative to the coordinate system of its immediate context.</summary>
        [EntityAttribute]
        public Types.IfcAxis2Placement RelativePlacement 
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
        #endregion
        #region Instance Methods
        IfcInterface.IIfcObjectPlacement IfcInterface.IIfcLocalPlacement.GetPlacementRelTo()
        {
            return PlacementRelTo;
        }
        IIfcSelect IfcInterface.IIfcLocalPlacement.GetRelativePlacement()
        {
            return RelativePlacement;
        }
        #endregion
    }
}
