namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    /// <summary>The stair flight type defines attributes common to stair flight occurrences.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcStairFlightType4 : IfcBuildingElementType4
    {
        private System.Nullable<IfcStairFlightTypeEnum4> m_preDefinedType;
        
        [EntityAttribute]
        public System.Nullable<IfcStairFlightTypeEnum4> PredefinedType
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
