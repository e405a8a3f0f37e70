namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcEvaporatorType2X3 : IfcEnergyConversionDeviceType2X3
    {
        Types.IfcEvaporatorTypeEnum2X3? _predefinedType; // : IfcEvaporatorTypeEnum;

        [EntityAttribute]
        public  Types.IfcEvaporatorTypeEnum2X3? PredefinedType { get { return (Types.IfcEvaporatorTypeEnum2X3?)this._predefinedType; } set { this._predefinedType = value; } }
    }
}
