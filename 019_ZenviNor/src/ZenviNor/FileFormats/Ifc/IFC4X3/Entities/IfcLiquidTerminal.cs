using ZenviNor.FileFormats.Ifc;
using IfcInterface = global::ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    //<summary>A Liquid Terminal is a device used to supply a particular fluid to the system.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLiquidTerminal : IfcFlowTerminal
    {
        #region Fields
        private Types.IfcLiquidTerminalTypeEnum? predefinedType;
        #endregion
        #region Properties
        /// <summary>This attribute defines the type of liquid terminal</summary>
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
