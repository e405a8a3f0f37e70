using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines the instance attribute values for an <see cref="IfcPropertyTableValue2X3"/>.
    /// ENTITY IfcPropertyTableValue SUBTYPE OF (IfcSimpleProperty);
    ///   DefiningValues : LIST [1:?] OF IfcValue;
    ///   DefinedValues : LIST [1:?] OF IfcValue;
    ///   Expression : OPTIONAL IfcText;
    ///   DefiningUnit : OPTIONAL IfcUnit;
    ///   DefinedUnit : OPTIONAL IfcUnit;
    /// END_ENTITY; -- IfcPropertyTableValue
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcPropertyTableValue2X3 : IfcSimpleProperty2X3
    {
        private IfcCollection<IfcValue2X3> _definingValues;
        private IfcCollection<IfcValue2X3> _definedValues;
        private IfcText2X3 _expression;
        private IfcUnit2X3 _definingUnit;
        private IfcUnit2X3 _definedUnit;

        /// <summary>
        /// DefiningValues
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcValue2X3))]
        public IfcCollection<IfcValue2X3> DefiningValues
        {
            get
            {
                return _definingValues;
            }
            set
            {
                _definingValues = value;
            }
        }

        /// <summary>
        /// DefinedValues
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcValue2X3))]
        public IfcCollection<IfcValue2X3> DefinedValues
        {
            get
            {
                return _definedValues;
            }
            set
            {
                _definedValues = value;
            }
        }

        /// <summary>
        /// Expression
        /// </summary>
        [EntityAttribute]
        public IfcText2X3 Expression
        {
            get
            {
                return _expression;
            }
            set
            {
                _expression = value;
            }
        }

        /// <summary>
        /// DefiningUnit
        /// </summary>
        [EntityAttribute]
        public IfcUnit2X3 DefiningUnit
        {
            get
            {
                return _definingUnit;
            }
            set
            {
                _definingUnit = value;
            }
        }

        /// <summary>
        /// DefinedUnit
        /// </summary>
        [EntityAttribute]
        public IfcUnit2X3 DefinedUnit
        {
            get
            {
                return _definedUnit;
            }
            set
            {
                _definedUnit = value;
            }
        }
    }
}
