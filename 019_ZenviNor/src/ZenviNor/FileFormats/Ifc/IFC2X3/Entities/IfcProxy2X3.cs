using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines the instance attribute values for an <see cref="IfcProxy2X3"/>.
    /// ENTITY IfcProxy
    ///   SUBTYPE OF (IfcProduct);
    ///   ProxyType : OPTIONAL IfcObjectTypeEnum;
    ///   Tag : OPTIONAL IfcLabel;
    /// END_ENTITY; -- IfcProxy
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcProxy2X3 : IfcProduct2X3
    {
        private IfcObjectTypeEnum2X3? _proxyType;
        private IfcLabel2X3 _tag;

        /// <summary>
        /// ProxyType
        /// </summary>
        [EntityAttribute]
        public IfcObjectTypeEnum2X3? ProxyType
        {
            get
            {
                return _proxyType;
            }
            set
            {
                _proxyType = value;
            }
        }

        /// <summary>
        /// Tag
        /// </summary>
        [EntityAttribute]
        public IfcLabel2X3 Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                _tag = value;
            }
        }
    }
}
