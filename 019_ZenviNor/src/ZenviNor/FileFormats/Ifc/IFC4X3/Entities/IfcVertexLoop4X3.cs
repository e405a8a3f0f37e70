using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFCModel;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    ///<summary>
    /// Diagram https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcVertexLoop.htm
    ///</summary>   
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcVertexLoop4X3 : IfcLoop4X3   
    { 

        /// <summary> 
        /// Gets or sets the LoopVertex. 
        /// </summary> 
        /// <value> 
        /// The LoopVertex. 
        /// </value> 
        [EntityAttribute] 
        public IfcVertex4X3 LoopVertex { get ; set; }
    } 
}
