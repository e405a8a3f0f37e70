namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    /// <summary>The space heater type defines attributes common to a type of space heater.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcSpaceHeaterType4 : IfcFlowTerminalType4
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
