using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// A specified function between a defining variable and a defined variable that is used in a "lookup table" manner (hence the definition via a list pairs of values).
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPropertyTableValue : IfcSimpleProperty
    {
        private IfcCollection<IfcValue> definingValues;
        private IfcCollection<IfcValue> definedValues;
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcText expression;
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcUnit definingUnit;
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcUnit definedUnit;
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcCurveInterpolationEnum? curveInterpolation;
        /// <summary>
        /// Values at the defining variable ("x") as the 1st part of pairs of lookup values. The first value of the pair is located in DefiningValues, the second in DefinedValues.
        /// </summary>
        [SchemaAttribute]
        [CollectionItemType(ItemType = typeof(IfcValue))]
        public IfcCollection<IfcValue> DefiningValues
        {
            get { return this.definingValues; }
            set { this.definingValues = value; }
        }
        /// <summary>
        /// Values at the defined variable ("y") as the 2nd part of pairs of lookup values. The first value of the pair is located in DefiningValues, the second in DefinedValues.
        /// </summary>
        [SchemaAttribute]
        [CollectionItemType(ItemType = typeof(IfcValue))]
        public IfcCollection<IfcValue> DefinedValues
        {
            get { return this.definedValues; }
            set { this.definedValues = value; }
        }
        /// <summary>
        /// Optional expression of the table, for illustration purposes only.
        /// </summary>
        [SchemaAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcText Expression
        {
            get { return this.expression; }
            set { this.expression = value; }
        }
        /// <summary>
        /// Optional unit in case the DefiningValues are specified without any unit information to define the unit of the defining value (the first part of the point).
        /// </summary>
        [SchemaAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcUnit DefiningUnit
        {
            get { return this.definingUnit; }
            set { this.definingUnit = value; }
        }
        /// <summary>
        /// Optional unit in case the DefinedValues are specified without any unit information to define the unit of the defined value (the second part of the point).
        /// </summary>
        [SchemaAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcUnit DefinedUnit
        {
            get { return this.definedUnit; }
            set { this.definedUnit = value; }
        }
        /// <summary>
        /// Name of the interpolation function used between the pairs of values.
        /// </summary>
        [SchemaAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcCurveInterpolationEnum? CurveInterpolation
        {
            get { return this.curveInterpolation; }
            set { this.curveInterpolation = value; }
        }
    }
}
