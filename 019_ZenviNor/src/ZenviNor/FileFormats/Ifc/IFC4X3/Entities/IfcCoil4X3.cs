namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <para>
    /// The function of a coil is to either transfer heat from a warm airstream to a cool airstream or vice-versa depending on the heating or cooling mode of operation.
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcCoil4X3 : IfcEnergyConversionDevice4X3
    {
        private Types.IfcCoilTypeEnum4X3? _PredefinedType;

        /// <summary>
        /// A classification selection specifying the predefined type of this IfcCoil.
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcCoilTypeEnum4X3? PredefinedType { get { return this._PredefinedType; } set { this._PredefinedType = value; } }
    }
}
