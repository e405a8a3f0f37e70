using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// A fastener is an element component used to connect other elements.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcFastener : IfcElementComponent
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
