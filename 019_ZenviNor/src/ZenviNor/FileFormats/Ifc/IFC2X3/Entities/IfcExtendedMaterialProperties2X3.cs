namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcExtendedMaterialProperties2X3 : IfcMaterialProperties2X3
    {
        IfcCollection<IfcProperty2X3> _extendedProperties; // : SET [1:?] OF IfcProperty.
        Types.IfcText2X3 _description; // : OPTIONAL IfcText;
        Types.IfcLabel2X3 _name; // : OPTIONAL IfcLabel;

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcProperty2X3))]
        public  IfcCollection<IfcProperty2X3> ExtendedProperties { get { return (IfcCollection<IfcProperty2X3>)this._extendedProperties; } set { this._extendedProperties = value; } }

        [EntityAttribute]
        public  Types.IfcText2X3 Description { get { return (Types.IfcText2X3)this._description; } set { this._description = value; } }

        [EntityAttribute]
        public  Types.IfcLabel2X3 Name { get { return (Types.IfcLabel2X3)this._name; } set { this._name = value; } }
    }
}
