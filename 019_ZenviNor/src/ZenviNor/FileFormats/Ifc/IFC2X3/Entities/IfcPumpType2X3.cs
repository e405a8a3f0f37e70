using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines the instance attribute values for an <see cref="IfcPumpType2X3"/>.
    /// ENTITY IfcPumpType
    ///   SUBTYPE OF (IfcFlowMovingDeviceType);
    ///   PredefinedType : OPTIONAL IfcPumpTypeEnum;
    /// END_ENTITY; -- IfcPumpType
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcPumpType2X3 : IfcFlowMovingDeviceType2X3
    {
        private IfcPumpTypeEnum2X3? _predefinedType;

        /// <summary>
        /// PredefinedType
        /// </summary>
        [EntityAttribute]
        public IfcPumpTypeEnum2X3? PredefinedType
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
