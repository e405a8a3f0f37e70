using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcConstructionEquipmentResource4: IfcConstructionResource4
    {
        /// <summary>
        /// Predefined generic type of the construction equipment resource.
        /// </summary>
        private IfcConstructionEquipmentResourceTypeEnum4? predefinedType;

        [EntityAttributeAttribute]
        public IfcConstructionEquipmentResourceTypeEnum4? PredefinedType { get => predefinedType; set { predefinedType = value;} }
    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcConstructionEquipmentResourceType4: IfcConstructionResourceType4
    {
        /// <summary>
        /// Predefined generic type of the construction equipment resource type.
        /// </summary>
        private IfcConstructionEquipmentResourceTypeEnum4? predefinedType;

        [EntityAttributeAttribute]
        public IfcConstructionEquipmentResourceTypeEnum4? PredefinedType { get => predefinedType; set { predefinedType = value;} }
    }
}
