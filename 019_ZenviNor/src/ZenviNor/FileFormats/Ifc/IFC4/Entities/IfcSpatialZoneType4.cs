namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    /// <summary>A zone type defines attributes common to space occurrences.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcSpatialZoneType4 : IfcSpatialElementType4
    {
        private System.Nullable<IfcSpatialZoneTypeEnum4> m_preDefinedType;
        
        private IfcLabel4 m_longName;
        
        [EntityAttribute]
        public System.Nullable<IfcSpatialZoneTypeEnum4> PredefinedType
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
        
        [EntityAttribute]
        public IfcLabel4 LongName
        {
            get
            {
                return this.m_longName;
            }
            set
            {
                this.m_longName = value;
            }
        }
    }
}
