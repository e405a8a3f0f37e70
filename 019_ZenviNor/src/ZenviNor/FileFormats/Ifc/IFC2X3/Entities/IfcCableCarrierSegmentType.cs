using System;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// The IfcCableCarrierSegmentType defines common properties of IfcCableCarrierSegment occurrences.
    /// 
    /// HISTORY: New entity in IFC Release 2x.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCableCarrierSegmentType : IfcFlowSegmentType
    {
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcCableCarrierSegmentTypeEnum> predefinedType;

        // PredefinedType
        /// <summary>
        /// Predefined types of a cable carrier segment.
        /// </summary>		
        [zkb]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcCableCarrierSegmentTypeEnum> PredefinedType
        {
            get
            {
                return predefinedType;
            }

            set
            {
                predefinedType = value; }
        }
    }

}
