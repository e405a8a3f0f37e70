using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines the instance attribute values for an <see cref="IfcPropertySingleValue2X3"/>.
    /// ENTITY IfcPropertySingleValue SUBTYPE OF (IfcSimpleProperty);
    ///   NominalValue : OPTIONAL IfcValue;
    ///   Unit : OPTIONAL IfcUnit;
    /// END_ENTITY; -- IfcPropertySingleValue
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcPropertySingleValue2X3 : IfcSimpleProperty2X3
    {
        private IfcValue2X3 _nominalValue;
        private IfcUnit2X3 _unit;

        /// <summary>
        /// NominalValue
        /// </summary>
        [EntityAttribute]
        public IfcValue2X3 NominalValue
        {
            get
            {
                return _nominalValue;
            }
            set
            {
                _nominalValue = value;
            }
        }

        /// <summary>
        /// Unit
        /// </summary>
        [EntityAttribute]
        public IfcUnit2X3 Unit
        {
            get
            {
                return _unit;
            }
            set
            {
                _unit = value;
            }
        }
    }
}
