using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines the instance attribute values for an <see cref="IfcPropertyReferenceValue2X3"/>.
    /// ENTITY IfcPropertyReferenceValue SUBTYPE OF (IfcSimpleProperty);
    ///   UsageName : OPTIONAL IfcLabel;
    ///   PropertyReference : OPTIONAL IfcObjectReferenceSelect;
    /// END_ENTITY; -- IfcPropertyReferenceValue
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcPropertyReferenceValue2X3 : IfcSimpleProperty2X3
    {
        private IfcLabel2X3 _usageName;
        private IfcObjectReferenceSelect2X3 _propertyReference;

        /// <summary>
        /// UsageName
        /// </summary>
        [EntityAttribute]
        public IfcLabel2X3 UsageName
        {
            get
            {
                return _usageName;
            }
            set
            {
                _usageName = value;
            }
        }

        /// <summary>
        /// PropertyReference
        /// </summary>
        [EntityAttribute]
        public IfcObjectReferenceSelect2X3 PropertyReference
        {
            get
            {
                return _propertyReference;
            }
            set
            {
                _propertyReference = value;
            }
        }
    }
}
