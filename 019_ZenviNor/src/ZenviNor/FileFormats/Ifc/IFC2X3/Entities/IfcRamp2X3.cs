using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines the instance attribute values for an <see cref="IfcRamp2X3"/>.
    /// ENTITY IfcRamp
    ///   SUBTYPE OF (IfcBuildingElement);
    ///   ShapeType : OPTIONAL IfcRampTypeEnum;
    /// END_ENTITY; -- IfcRamp
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcRamp2X3 : IfcBuildingElement2X3
    {
        private IfcRampTypeEnum2X3? _shapeType;

        /// <summary>
        /// ShapeType
        /// </summary>
        [EntityAttribute]
        public IfcRampTypeEnum2X3? ShapeType
        {
            get
            {
                return _shapeType;
            }
            set
            {
                _shapeType = value;
            }
        }
    }
}
