namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    /// <summary>An <code>IfcStackTerminal</code> represents a flue, chimney or exhaust stack, to discharge exhausts, fumes, or emissions.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcStackTerminal4 : IfcFlowTerminal4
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
