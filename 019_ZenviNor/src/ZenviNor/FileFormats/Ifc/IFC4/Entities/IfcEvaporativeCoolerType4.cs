namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcEvaporativeCoolerType4 : IfcEnergyConversionDeviceType4
    {
        /// <summary>
        /// Predefined generic types for an evaporative cooler that are specific to this type of element.
        /// </summary>
        private IfcEvaporativeCoolerTypeEnum4? predefinedType;
        [EntityAttributeAttribute]
        public IfcEvaporativeCoolerTypeEnum4? PredefinedType
        {
            get
            {
                return predefinedType;
            }
            set
            {
                predefinedType = value;
            }
        }
    }
}
