using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines the instance attribute values for an <see cref="IfcProtectiveDeviceType2X3"/>.
    /// ENTITY IfcProtectiveDeviceType
    ///   SUBTYPE OF (IfcFlowControllerType);
    ///   PredefinedType : OPTIONAL IfcProtectiveDeviceTypeEnum;
    /// END_ENTITY; -- IfcProtectiveDeviceType
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcProtectiveDeviceType2X3 : IfcFlowControllerType2X3
    {
        private IfcProtectiveDeviceTypeEnum2X3? _predefinedType;

        /// <summary>
        /// PredefinedType
        /// </summary>
        [EntityAttribute]
        public IfcProtectiveDeviceTypeEnum2X3? PredefinedType
        {
            get
            {
                return _predefinedType;
            }
            set
            {
                _predefinedType = value;
            }
        }
    }
}
