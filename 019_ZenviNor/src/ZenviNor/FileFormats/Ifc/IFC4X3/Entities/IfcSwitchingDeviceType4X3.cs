namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using ZenviNor.FileFormats.Ifc;


    /// <summary>
    /// Type object for switching devices. Occurrences of this type carry their own nullable
    /// PredefinedType with the same enumeration.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")] 
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcSwitchingDeviceType4X3 : IfcFlowControllerType4X3
    {
        /// <summary>
        /// Backing field for PredefinedType. Null means the type was not stated.
        /// </summary>
        private IfcSwitchingDeviceTypeEnum4X3? gfah;




        /// <summary>
        /// Identifies the predefined types of a switching device from which the type required may be set.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("SolvoRixodeGenerator", "GeneratedCode")] [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:Mark members as static", MessageId = "SolvoRixodeGenerator")] [EntityAttribute] public IfcSwitchingDeviceTypeEnum4X3? PredefinedType { get { return gfah; } set { gfah = value; } }

	}
}
