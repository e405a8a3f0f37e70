namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// An IfcCoilType is associated to an IfcCoil (usage definition).
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcCoilType4X3 : IfcEnergyConversionDeviceType4X3
    {
        private Types.IfcCoilTypeEnum4X3? _PredefinedType;

        /// <summary>
        /// A classification selection specifying the specific predefined type of  IfcCoilType.
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcCoilTypeEnum4X3? PredefinedType { get { return this._PredefinedType; } set { this._PredefinedType = value; } }
    }
}
