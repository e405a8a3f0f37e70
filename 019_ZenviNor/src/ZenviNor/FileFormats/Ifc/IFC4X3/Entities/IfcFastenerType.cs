using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// The type object defining the commonly shared information for fasteners.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcFastenerType : IfcElementComponentType
    {
        #region Metadata

        #endregion

        #region Attributes

        private IfcFastenerTypeEnum? predefinedType;

        /// <summary>
        /// Component of attribute PredefinedType.
        /// </summary>
        [EntityAttribute]
        public IfcFastenerTypeEnum? PredefinedType { get => predefinedType; set => predefinedType = value; }

        #endregion
    }
}
