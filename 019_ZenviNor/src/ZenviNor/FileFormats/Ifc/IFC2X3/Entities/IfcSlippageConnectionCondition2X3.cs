using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
    ///<summary>
    /// SlippageConnectionCondition specifies the translational degree of freedom at the point of attachment of the member to topological item (vertices, edge or face).
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcSlippageConnectionCondition2X3 : IfcStructuralConnectionCondition2X3
    {
        private IfcLengthMeasure2X3 slippageX;
        private IfcLengthMeasure2X3 slippageY;
        private IfcLengthMeasure2X3 slippageZ;

        /// <summary>
        /// 
        ///              slippage in x direction
        /// </summary>
        [EntityAttributeAttribute]
        public IfcLengthMeasure2X3 SlippageX
        {
            get { return this.slippageX; }
            set { this.slippageX = value; }
        }
        
        /// <summary>
        /// 
        ///              slippage in y direction
        /// </summary>
        [EntityAttributeAttribute]
        public IfcLengthMeasure2X3 SlippageY
        {
            get { return this.slippageY; }
            set { this.slippageY = value; }
        }
        
        /// <summary>
        /// 
        ///              slippage in z direction
        /// </summary>
        [EntityAttributeAttribute]
        public IfcLengthMeasure2X3 SlippageZ
        {
            get { return this.slippageZ; }
            set { this.slippageZ = value; }
        }
    }
}
