namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    /// <summary>Stairs provide circulation between multiple levels or stories within a building by means of a series of steps.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcStair4 : IfcBuildingElement4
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
