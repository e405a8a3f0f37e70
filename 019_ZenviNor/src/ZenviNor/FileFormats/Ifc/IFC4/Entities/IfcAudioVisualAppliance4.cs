namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using System.Linq;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.CodeDom.Compiler;

    /// <summary>
    /// Implementation of IFC4 entity: IfcAudioVisualAppliance
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcAudioVisualAppliance4 : IfcFlowTerminal4
    {
        private System.Nullable<IfcAudioVisualApplianceTypeEnum4> predefinedType;
        /// <summary>
        /// Identifies the predefined types of a flow terminal type element from which the type required may be set.
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcAudioVisualApplianceTypeEnum4> PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }
        
        
    }
}
