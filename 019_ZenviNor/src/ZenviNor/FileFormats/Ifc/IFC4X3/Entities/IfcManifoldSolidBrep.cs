using ZenviNor.FileFormats.Ifc;
using IfcInterface = global::ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    //<summary>The IfcManifoldSolidBrep defines a boundary representation solid by a single closed shell, that is a manifold.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcManifoldSolidBrep : IfcSolidModel, IfcInterface.IIfcManifoldSolidBrep, IfcInterface.IIfcSolidModel, IfcInterface.IIfcGeometricRepresentationItem, IfcInterface.IIfcRepresentationItem, IIfcEntity, IDrawingEntity
    {
        #region Fields
        private IfcClosedShell outer;
        #endregion
        #region Properties
        /// <summary>The closed shell defining the exterior boundary of the solid.</summary>
        [EntityAttribute]
        public IfcClosedShell Outer 
        { 
            get 
            {
                return outer; 
            } 
            set
            {
                outer = value; 
            } 
        }
        #endregion
        #region Instance Methods
        IfcInterface.IIfcClosedShell IfcInterface.IIfcManifoldSolidBrep.GetOuter()
        {
            return Outer;
        }
        #endregion
    }
}
