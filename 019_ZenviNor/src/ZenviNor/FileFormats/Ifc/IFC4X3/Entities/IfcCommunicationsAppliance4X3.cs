namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <para>
    /// The IfcCommunicationsAppliance is an electrical transmitter/receiver.
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcCommunicationsAppliance4X3 : IfcFlowTerminal4X3
    {
        private Types.IfcCommunicationsApplianceTypeEnum4X3? _PredefinedType;

        /// <summary>
        /// A classification selection specifying the predefined type of IfcCommunicationsAppliance.
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcCommunicationsApplianceTypeEnum4X3? PredefinedType { get { return this._PredefinedType; } set { this._PredefinedType = value; } }
    }
}
