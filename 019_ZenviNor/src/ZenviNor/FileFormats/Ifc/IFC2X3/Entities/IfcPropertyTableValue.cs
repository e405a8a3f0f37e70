namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPropertyTableValue : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcSimpleProperty
    {
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcValue> definingValues;
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcValue> definedValues;
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcText expression;
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcUnit definingUnit;
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcUnit definedUnit;
        [ZenviNor.FileFormats.Ifc.IFC2X3.Metadata.DataMemberAttribute()]
        [ZenviNor.FileFormats.Ifc.IFCListAttribute(ItemType = typeof(ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcValue))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcValue> DefiningValues
        {
            get
            {
                return definingValues;
            }
            set
            {
                definingValues = value;
            }
        }
        [ZenviNor.FileFormats.Ifc.IFC2X3.Metadata.DataMemberAttribute()]
        [ZenviNor.FileFormats.Ifc.IFCListAttribute(ItemType = typeof(ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcValue))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcValue> DefinedValues
        {
            get
            {
                return definedValues;
            }
            set
            {
                definedValues = value;
            }
        }
        [ZenviNor.FileFormats.Ifc.IFC2X3.Metadata.DataMemberAttribute()]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcText Expression
        {
            get
            {
                return expression;
            }
            set
            {
                expression = value;
            }
        }
        [ZenviNor.FileFormats.Ifc.IFC2X3.Metadata.DataMemberAttribute()]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcUnit DefiningUnit
        {
            get
            {
                return definingUnit;
            }
            set
            {
                definingUnit = value;
            }
        }
        [ZenviNor.FileFormats.Ifc.IFC2X3.Metadata.DataMemberAttribute()]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcUnit DefinedUnit
        {
            get
            {
                return definedUnit;
            }
            set
            {
                definedUnit = value;
            }
        }
    }
}
