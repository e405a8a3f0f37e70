namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Model;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.CodeDom.Compiler;
    
    
    /// <remarks>
    /// HISTORY : New entity in IFC Release 2x.
    /// </remarks>
    /// <definition>
    /// An IfcPumpType defines a specific type of pump element that may be used to force flowing substances through pipes and comprises all common attributes for that element type.
    /// .
    /// </definition>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPumpType : IfcFlowMovingDeviceType
    {
        
        private System.Nullable<IfcPumpTypeEnum> predefinedType;

        /// <summary>
        /// Predefined generic type for a Pump that is specified in an enumeration. There may be a property set given specifically for the predefined types.
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcPumpTypeEnum> PredefinedType
        {
            get
            {
                return this.predefinedType;
            }
            set
            {
                this.predefinedType = value;
            }
        }
    }
}
