using System;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// The IfcCableCarrierFittingType defines common properties of IfcCableCarrierFitting occurrences.
    /// 
    /// HISTORY: New entity in IFC Release 2x.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCableCarrierFittingType : IfcFlowFittingType
    {
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcCableCarrierFittingTypeEnum> predefinedType;

        // PredefinedType
        /// <summary>
        /// Predefined types of a cable carrier fitting
        /// </summary>		
        [zkb]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcCableCarrierFittingTypeEnum> PredefinedType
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
