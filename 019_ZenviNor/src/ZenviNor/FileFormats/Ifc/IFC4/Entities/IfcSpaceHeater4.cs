namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    /// <summary>A space heater is a device that is used for adding heat into building spaces.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcSpaceHeater4 : IfcFlowTerminal4
    {
        private System.Nullable<IfcSpaceHeaterTypeEnum4> m_preDefinedType;
        
        [EntityAttribute]
        public System.Nullable<IfcSpaceHeaterTypeEnum4> PredefinedType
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
