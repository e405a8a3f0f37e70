namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Model;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.CodeDom.Compiler;
    
    
    /// <remarks>
    /// HISTORY : New entity in IFC Release 1.0.
    /// </remarks>
    /// <definition>
    /// For some properties a tabular representation is prefereable rather than the representation with just single values. For 
    /// these the IfcPropertyTableValue is applicable.
    /// .
    /// </definition>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPropertyTableValue : IfcSimpleProperty
    {
        
        private IfcCollection<IfcValue> definingValues;
        
        private IfcCollection<IfcValue> definedValues;
        
        private IfcText expression;
        
        private IfcUnit definingUnit;
        
        private IfcUnit definedUnit;
        
        private System.Nullable<IfcCurveInterpolationEnum> curveInterpolation;

        /// <summary>
        /// Set of defining values of the table. The defining values are related to a list of defined values to form interpreted mathematical strings (e.g. X->Y) by which the property is fully defined. The DefiningValues list (X) is then related to the list of DefinedValues (Y).
        /// </summary>
        [EntityAttribute()]
        [CollectionItemType(ItemType=typeof(IfcValue))]
        public IfcCollection<IfcValue> DefiningValues
        {
            get
            {
                return this.definingValues;
            }
            set
            {
                this.definingValues = value;
            }
        }
        
        /// <summary>
        /// Set of defined values of the table. The defined values are related to a list of defining values to form interpreted mathematical strings (e.g. X-?Y). The DefinedValues list (Y) is the related to the list of DefiningValues (X) by which the property is defined.
        /// </summary>
        [EntityAttribute()]
        [CollectionItemType(ItemType=typeof(IfcValue))]
        public IfcCollection<IfcValue> DefinedValues
        {
            get
            {
                return this.definedValues;
            }
            set
            {
                this.definedValues = value;
            }
        }
        
        /// <summary>
        /// Optional string representation of said mathematical expression, may be used if only supported by the receiving applicastion.
        /// </summary>
        [EntityAttribute]
        public IfcText Expression
        {
            get
            {
                return this.expression;
            }
            set
            {
                this.expression = value;
            }
        }
        
        /// <summary>
        /// Optional declaration of the data type for all DefiningValues. May be omitted, if DefiningValues are already typed at value level, or for dimensionless values.
        /// </summary>
        [EntityAttribute]
        public IfcUnit DefiningUnit
        {
            get
            {
                return this.definingUnit;
            }
            set
            {
                this.definingUnit = value;
            }
        }
        
        /// <summary>
        /// Optional declaration of the data type for all DefinedValues. May be omitted, if DefinedValues are already typed at value level, or for dimensionless values.
        /// </summary>
        [EntityAttribute]
        public IfcUnit DefinedUnit
        {
            get
            {
                return this.definedUnit;
            }
            set
            {
                this.definedUnit = value;
            }
        }
        
        /// <summary>
        /// Optional declaration of the form of interpolation between IfcPropertyTableValue.DefiningValues. If not provided, the 
        /// interpolation is unknown.
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcCurveInterpolationEnum> CurveInterpolation
        {
            get
            {
                return this.curveInterpolation;
            }
            set
            {
                this.curveInterpolation = value;
            }
        }
    }
}
