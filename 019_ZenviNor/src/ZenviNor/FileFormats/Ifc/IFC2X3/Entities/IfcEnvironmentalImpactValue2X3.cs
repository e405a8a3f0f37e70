namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcEnvironmentalImpactValue2X3 : IfcAppliedValue2X3
    {
        Types.IfcLabel2X3 _impactType; // : IfcLabel
        Types.IfcEnvironmentalImpactCategoryEnum2X3? _category; // : OPTIONAL IfcEnvironmentalImpactCategoryEnum
        Types.IfcLabel2X3 _userDefinedCategory; // : OPTIONAL IfcLabel

        [EntityAttribute]
        public  Types.IfcLabel2X3 ImpactType { get { return (Types.IfcLabel2X3)this._impactType; } set { this._impactType = value; } }

        [EntityAttribute]
        public  Types.IfcEnvironmentalImpactCategoryEnum2X3? Category { get { return (Types.IfcEnvironmentalImpactCategoryEnum2X3?)this._category; } set { this._category = value; } }

        [EntityAttribute]
        public  Types.IfcLabel2X3 UserDefinedCategory { get { return (Types.IfcLabel2X3)this._userDefinedCategory; } set { this._userDefinedCategory = value; } }
    }
}
