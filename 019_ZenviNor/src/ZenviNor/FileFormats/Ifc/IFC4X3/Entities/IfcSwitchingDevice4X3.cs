namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using ZenviNor.FileFormats.Ifc;


    /// <summary>
    /// A switching device occurrence. The predefined type is optional and held as a nullable enum,
    /// so null means no predefined type was given. When the type is USERDEFINED, ObjectType carries
    /// the actual subtype.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")] 
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcSwitchingDevice4X3 : IfcFlowController4X3
    {
        /// <summary>
        /// Backing field for PredefinedType. It stays null until a value is read or assigned.
        /// </summary>
        private IfcSwitchingDeviceTypeEnum4X3? gfag;




        /// <summary>
        /// Predefined generic type for a switching device that is specified in an enumeration. There may be a property set given specifying the permitted attribute values. If both attributes PredefinedType and ObjectType are given and if PredefinedType is set to USERDEFINED, then the user defined sub type specified by ObjectType is checked to be one of the permitted enumeration items of the predefined type. If ObjectType is present but PredefinedType is given and not set to USERDEFINED, then PredefinedType overrides ObjectType.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("SolvoRixodeGenerator", "GeneratedCode")] [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:Mark members as static", MessageId = "SolvoRixodeGenerator")] [EntityAttribute] public IfcSwitchingDeviceTypeEnum4X3? PredefinedType { get { return gfag; } set { gfag = value; } }

	}
}
