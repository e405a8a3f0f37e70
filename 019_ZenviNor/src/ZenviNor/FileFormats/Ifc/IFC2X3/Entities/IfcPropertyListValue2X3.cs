using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines the instance attribute values for an <see cref="IfcPropertyListValue2X3"/>.
    /// ENTITY IfcPropertyListValue SUBTYPE OF (IfcSimpleProperty);
    ///   ListValues : OPTIONAL LIST [1:?] OF IfcValue;
    ///   Unit : OPTIONAL IfcUnit;
    /// END_ENTITY; -- IfcPropertyListValue
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcPropertyListValue2X3 : IfcSimpleProperty2X3
    {
        private IfcCollection<IfcValue2X3> _listValues;
        private IfcUnit2X3 _unit;

        /// <summary>
        /// ListValues
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcValue2X3))]
        public IfcCollection<IfcValue2X3> ListValues
        {
            get
            {
                return _listValues;
            }
            set
            {
                _listValues = value;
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
