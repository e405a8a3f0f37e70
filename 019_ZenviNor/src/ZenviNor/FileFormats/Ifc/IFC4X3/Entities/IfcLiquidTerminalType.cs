using ZenviNor.FileFormats.Ifc;
using IfcInterface = global::ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    //<summary>The type definition of a liquid terminal.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLiquidTerminalType : IfcFlowTerminalType
    {
        #region Fields
        private Types.IfcLiquidTerminalTypeEnum? predefinedType;
        #endregion
        #region Properties
        [EntityAttribute]
        public Types.IfcLiquidTerminalTypeEnum? PredefinedType 
        { 
            get 
            {
                return predefinedType; 
            } 
            set
            {
                predefinedType = value; 
            } 
        }
        #endregion
    }
}
