using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines the instance attribute values for an <see cref="IfcPropertyEnumeration2X3"/>.
    /// ENTITY IfcPropertyEnumeration;
    ///   Name : IfcLabel;
    ///   EnumerationValues : LIST [0:?] OF IfcValue;
    ///   Unit : OPTIONAL IfcUnit;
    /// END_ENTITY; -- IfcPropertyEnumeration
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcPropertyEnumeration2X3 : IfcEntityBase
    {
        private IfcLabel2X3 _name;
        private IfcCollection<IfcValue2X3> _enumerationValues;
        private IfcUnit2X3 _unit;

        /// <summary>
        /// Name
        /// </summary>
        [EntityAttribute]
        public IfcLabel2X3 Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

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
