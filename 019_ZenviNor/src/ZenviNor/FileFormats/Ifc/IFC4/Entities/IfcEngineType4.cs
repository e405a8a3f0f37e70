namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcEngineType4 : IfcEnergyConversionDeviceType4
    {
        /// <summary>
        /// Predefined generic types for an engine that are specific to this type of element.
        /// </summary>
        private IfcEngineTypeEnum4? predefinedType;
        [EntityAttributeAttribute]
        public IfcEngineTypeEnum4? PredefinedType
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
