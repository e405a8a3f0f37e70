using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;

    

    /// <summary>
    /// BINARY? --- Any.  UsedIn: IfcPropertyTableValue.
    /// 
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcPropertyTableValue4 : IfcSimpleProperty4
    {
        private IfcCollection<IfcValue4> _DefiningValues = new IfcCollection<IfcValue4>();
                
        /// <summary>
        /// A bounded or unbounded argument list of values that are considered determining; and there may be a defining unit; and for each defining a corresponding defined value; and optionally there may be a defined unit.
        /// </summary>
        
        [EntityAttribute()]
        [TypeReference(TargetType = typeof(IfcValue4))]
        public IfcCollection<IfcValue4> DefiningValues
        {
            get
            {
                return this._DefiningValues;
            }
            set
            {
                this._DefiningValues = value;
            }
        }

        private IfcCollection<IfcValue4> _DefinedValues = new IfcCollection<IfcValue4>();
                
        /// <summary>
        /// A bounded or unbounded list of values that are considered defined through mathematical relationships or look-up tables; for each defined value there is a corresponding defining value.
        /// </summary>
        
        [EntityAttribute()]
        [TypeReference(TargetType = typeof(IfcValue4))]
        public IfcCollection<IfcValue4> DefinedValues
        {
            get
            {
                return this._DefinedValues;
            }
            set
            {
                this._DefinedValues = value;
            }
        }
        
        private IfcText4 _Expression;
                
        /// <summary>
        /// The expression providing the text string representation of the defined value(s) as function of the defining value(s), i.e. the logic of the look-up.
        /// </summary>
        
        [EntityAttribute()]
        public IfcText4 Expression
        {
            get
            {
                return this._Expression;
            }
            set
            {
                this._Expression = value;
            }
        }
        
        private IfcUnit4 _DefiningUnit;
                
        /// <summary>
        /// The unit of the defining values, in case a property of unit type is being valued in the table.
        /// </summary>
        
        [EntityAttribute()]
        public IfcUnit4 DefiningUnit
        {
            get
            {
                return this._DefiningUnit;
            }
            set
            {
                this._DefiningUnit = value;
            }
        }
        
        private IfcUnit4 _DefinedUnit;
                
        /// <summary>
        /// The unit of the defined values,  in case a property of unit type is being valued in the table.
        /// </summary>
        
        [EntityAttribute()]
        public IfcUnit4 DefinedUnit
        {
            get
            {
                return this._DefinedUnit;
            }
            set
            {
                this._DefinedUnit = value;
            }
        }
        
        private System.Nullable<IfcCurveInterpolationEnum4> _CurveInterpolation;
                
        /// <summary>
        /// Type of interpolation, if applicable. If not provided, the interpolation is not specified.
        /// </summary>
        
        [EntityAttribute()]
        public System.Nullable<IfcCurveInterpolationEnum4> CurveInterpolation
        {
            get
            {
                return this._CurveInterpolation;
            }
            set
            {
                this._CurveInterpolation = value;
            }
        }
    }
}
