using ZenviNor.FileFormats.Ifc;
using IfcInterface = global::ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    //<summary>A directional light source casts light evenly throughout a space in parallel directions.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLightSourceDirectional : IfcLightSource
    {
        #region Fields
        private IfcDirection orientation;
        #endregion
        #region Properties
        /// <summary>The direction of the parallel rays of light.</summary>
        [EntityAttribute]
        public IfcDirection Orientation 
        { 
            get 
            {
                return orientation; 
            } 
            set
            {
                orientation = value; 
            } 
        }
        #endregion
    }
}
