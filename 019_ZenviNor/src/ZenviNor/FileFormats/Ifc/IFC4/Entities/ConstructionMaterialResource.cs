using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcConstructionMaterialResource4: IfcConstructionResource4
    {
        /// <summary>
        /// Predefined generic type of the construction material resource.
        /// </summary>
        private IfcConstructionMaterialResourceTypeEnum4? predefinedType;

        [EntityAttributeAttribute]
        public IfcConstructionMaterialResourceTypeEnum4? PredefinedType { get => predefinedType; set { predefinedType = value;} }
    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcConstructionMaterialResourceType4: IfcConstructionResourceType4
    {
        /// <summary>
        /// Predefined generic type of the construction material resource type.
        /// </summary>
        private IfcConstructionMaterialResourceTypeEnum4? predefinedType;

        [EntityAttributeAttribute]
        public IfcConstructionMaterialResourceTypeEnum4? PredefinedType { get => predefinedType; set { predefinedType = value;} }
    }
}
