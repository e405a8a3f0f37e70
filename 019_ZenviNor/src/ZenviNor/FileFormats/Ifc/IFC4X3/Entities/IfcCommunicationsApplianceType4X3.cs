namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <para>
    /// The IfcCommunicationsApplianceType defines a type for a communication appliance, including the identification of a predefined type. Commonly used to declare type-level attributes and property sets that are shared by all occurrences of this communication appliance type.
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcCommunicationsApplianceType4X3 : IfcFlowTerminalType4X3
    {
        private Types.IfcCommunicationsApplianceTypeEnum4X3? _PredefinedType;

        /// <summary>
        /// A classification selection specifying the predefined type of this IfcCommunicationsApplianceType.
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcCommunicationsApplianceTypeEnum4X3? PredefinedType { get { return this._PredefinedType; } set { this._PredefinedType = value; } }
    }
}
