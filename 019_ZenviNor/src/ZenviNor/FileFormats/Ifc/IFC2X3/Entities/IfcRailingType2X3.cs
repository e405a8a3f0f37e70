using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines the instance attribute values for an <see cref="IfcRailingType2X3"/>.
    /// ENTITY IfcRailingType
    ///   SUBTYPE OF (IfcBuildingElementType);
    ///   PredefinedType : OPTIONAL IfcRailingTypeEnum;
    /// END_ENTITY; -- IfcRailingType
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcRailingType2X3 : IfcBuildingElementType2X3
    {
        private IfcRailingTypeEnum2X3? _predefinedType;

        /// <summary>
        /// PredefinedType
        /// </summary>
        [EntityAttribute]
        public IfcRailingTypeEnum2X3? PredefinedType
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
