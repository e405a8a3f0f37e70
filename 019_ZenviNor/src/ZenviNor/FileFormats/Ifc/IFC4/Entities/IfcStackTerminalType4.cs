namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    /// <summary>The <code>IfcStackTerminalType</code> defines attributes common to a type of stack terminal.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcStackTerminalType4 : IfcFlowTerminalType4
    {
        private System.Nullable<IfcStackTerminalTypeEnum4> m_preDefinedType;
        
        [EntityAttribute]
        public System.Nullable<IfcStackTerminalTypeEnum4> PredefinedType
        {
            get
            {
                return this.m_preDefinedType;
            }
            set
            {
                this.m_preDefinedType = value;
            }
        }
    }
}
