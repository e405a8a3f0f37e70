using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines the instance attribute values for an <see cref="IfcPropertyEnumeratedValue2X3"/>.
    /// ENTITY IfcPropertyEnumeratedValue SUBTYPE OF (IfcSimpleProperty);
    ///   EnumerationValues : OPTIONAL LIST [1:?] OF IfcValue;
    /// END_ENTITY; -- IfcPropertyEnumeratedValue
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcPropertyEnumeratedValue2X3 : IfcSimpleProperty2X3
    {
        private IfcCollection<IfcValue2X3> _enumerationValues;
        private IfcPropertyEnumeration2X3 _enumerationReference;

        /// <summary>
        /// EnumerationValues
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcValue2X3))]
        public IfcCollection<IfcValue2X3> EnumerationValues
        {
            get
            {
                return _enumerationValues;
            }
            set
            {
                _enumerationValues = value;
            }
        }

        /// <summary>
        /// EnumerationReference
        /// </summary>
        [EntityAttribute]
        public IfcPropertyEnumeration2X3 EnumerationReference
        {
            get
            {
                return _enumerationReference;
            }
            set
            {
                _enumerationReference = value;
            }
        }
    }
}
