namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcEnergyProperties2X3 : IfcPropertySetDefinition2X3
    {
        Types.IfcEnergySequenceEnum2X3? _energySequence; // : OPTIONAL IfcEnergySequenceEnum;
        Types.IfcLabel2X3 _userDefinedEnergySequence; // : OPTIONAL IfcLabel;

        [EntityAttribute]
        public  Types.IfcEnergySequenceEnum2X3? EnergySequence { get { return (Types.IfcEnergySequenceEnum2X3?)this._energySequence; } set { this._energySequence = value; } }

        [EntityAttribute]
        public  Types.IfcLabel2X3 UserDefinedEnergySequence { get { return (Types.IfcLabel2X3)this._userDefinedEnergySequence; } set { this._userDefinedEnergySequence = value; } }
    }
}
