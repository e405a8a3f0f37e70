namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using ZenviNor.FileFormats.Ifc;


    /// <summary>
    /// A tank occurrence. Its nullable predefined type is null when it was not stated.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")] 
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcTank4X3 : IfcFlowStorageDevice4X3
    {
        /// <summary>
        /// Backing field for PredefinedType. It uses the same enumeration as the tank type.
        /// </summary>
        private IfcTankTypeEnum4X3? gfbi;




        /// <summary>
        /// Identifies the predefined types of a tank element from which the type required may be set.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("SolvoRixodeGenerator", "GeneratedCode")] [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:Mark members as static", MessageId = "SolvoRixodeGenerator")] [EntityAttribute] public IfcTankTypeEnum4X3? PredefinedType { get { return gfbi; } set { gfbi = value; } }

	}
}
