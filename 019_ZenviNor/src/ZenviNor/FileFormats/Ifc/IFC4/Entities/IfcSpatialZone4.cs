namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    /// <summary>A zone may be either a thermal or non-thermal zone. Spaces may or may not make up a zone.  Characteristics of a zone include the maximum and minimum temperature ranges, ventilation rates, and comfort and safety limits.  Spaces may exist in more than one zone at a time.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcSpatialZone4 : IfcSpatialElement4
    {
        private System.Nullable<IfcSpatialZoneTypeEnum4> m_preDefinedType;
        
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
    }
}
