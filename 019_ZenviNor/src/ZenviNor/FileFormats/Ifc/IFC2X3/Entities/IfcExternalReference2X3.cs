namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public  abstract class IfcExternalReference2X3 : IfcEntityBase
    {
        Types.IfcLabel2X3 _location; // : OPTIONAL IfcLabel;
        Types.IfcIdentifier2X3 _itemReference; // : OPTIONAL IfcIdentifier;
        Types.IfcLabel2X3 _name; // : OPTIONAL IfcLabel;

        [EntityAttribute]
        public  Types.IfcLabel2X3 Location { get { return (Types.IfcLabel2X3)this._location; } set { this._location = value; } }

        [EntityAttribute]
        public  Types.IfcIdentifier2X3 ItemReference { get { return (Types.IfcIdentifier2X3)this._itemReference; } set { this._itemReference = value; } }

        [EntityAttribute]
        public  Types.IfcLabel2X3 Name { get { return (Types.IfcLabel2X3)this._name; } set { this._name = value; } }
    }
}
