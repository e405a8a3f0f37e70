namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using ZenviNor.FileFormats.Ifc;


    /// <summary>
    /// Type object for tanks. The nullable predefined type may differ from, or be absent on,
    /// individual tank occurrences.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")] 
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcTankType4X3 : IfcFlowStorageDeviceType4X3
    {
        /// <summary>
        /// Backing field for PredefinedType. Null means the type was left unspecified.
        /// </summary>
        private IfcTankTypeEnum4X3? gfbj;




        /// <summary>
        /// Identifies the predefined types of a tank type from which the type required may be set.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("SolvoRixodeGenerator", "GeneratedCode")] [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:Mark members as static", MessageId = "SolvoRixodeGenerator")] [EntityAttribute] public IfcTankTypeEnum4X3? PredefinedType { get { return gfbj; } set { gfbj = value; } }

	}
}
