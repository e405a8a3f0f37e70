namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    /// <summary>The stair type contains attributes common to a stair occurrence.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcStairType4 : IfcBuildingElementType4
    {
        private System.Nullable<IfcStairTypeEnum4> m_preDefinedType;
        
        [EntityAttribute]
        public System.Nullable<IfcStairTypeEnum4> PredefinedType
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
