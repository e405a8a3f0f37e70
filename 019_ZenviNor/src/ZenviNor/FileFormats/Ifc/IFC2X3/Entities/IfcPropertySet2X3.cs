using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines the instance attribute values for an <see cref="IfcPropertySet2X3"/>.
    /// ENTITY IfcPropertySet SUBTYPE OF (IfcPropertySetDefinition);
    ///   HasProperties : SET [1:?] OF IfcProperty;
    /// END_ENTITY; -- IfcPropertySet
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcPropertySet2X3 : IfcPropertySetDefinition2X3
    {
        private IfcCollection<IfcProperty2X3> _hasProperties;

        /// <summary>
        /// HasProperties
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcProperty2X3))]
        public IfcCollection<IfcProperty2X3> HasProperties
        {
            get
            {
                return _hasProperties;
            }
            set
            {
                _hasProperties = value;
            }
        }
    }
}
