namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using System.Linq;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.CodeDom.Compiler;

    /// <summary>
    /// Implementation of IFC4 entity: IfcAudioVisualApplianceType
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcAudioVisualApplianceType4 : IfcFlowTerminalType4
    {
        private System.Nullable<IfcAudioVisualApplianceTypeEnum4> predefinedType;
        /// <summary>
        /// The predefined types of audio visual appliance  from which the type required may be set.
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcAudioVisualApplianceTypeEnum4> PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }
        
        
    }
}
