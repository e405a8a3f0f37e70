using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// Defines the presentation style for filling visible curve-bounded areas.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcFillAreaStyle : IfcPresentationStyle
    {
        #region Metadata

        #endregion

        #region Attributes

        private IfcCollection<IfcFillStyleSelect> fillStyles;
        private IfcBoolean modelOrDraughting;

        /// <summary>
        /// Component of attribute FillStyles.
        /// </summary>
        [EntityAttribute]
        [InverseEntityAttribute(ItemType = typeof(IfcFillStyleSelect))]
        public IfcCollection<IfcFillStyleSelect> FillStyles { get => fillStyles; set => fillStyles = value; }

        /// <summary>
        /// Component of attribute ModelOrDraughting.
        /// </summary>
        [EntityAttribute]
        public IfcBoolean ModelOrDraughting { get => modelOrDraughting; set => modelOrDraughting = value; }

        #endregion
    }
}
