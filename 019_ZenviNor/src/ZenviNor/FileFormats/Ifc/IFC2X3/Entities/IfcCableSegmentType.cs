using System;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// The IfcCableSegmentType defines common properties of IfcCableSegment occurrences.
    /// 
    /// HISTORY: New entity in IFC Release 2x.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCableSegmentType : IfcFlowSegmentType
    {
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcCableSegmentTypeEnum> predefinedType;

        // PredefinedType
        /// <summary>
        /// Predefined types of a cable segment.
        /// </summary>		
        [zkb]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcCableSegmentTypeEnum> PredefinedType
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
