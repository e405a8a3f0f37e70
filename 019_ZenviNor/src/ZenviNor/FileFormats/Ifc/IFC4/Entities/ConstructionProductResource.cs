using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcConstructionProductResource4: IfcConstructionResource4
    {
        /// <summary>
        /// Predefined generic type of the construction product resource.
        /// </summary>
        private IfcConstructionProductResourceTypeEnum4? predefinedType;

        [EntityAttributeAttribute]
        public IfcConstructionProductResourceTypeEnum4? PredefinedType { get => predefinedType; set { predefinedType = value;} }
    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcConstructionProductResourceType4: IfcConstructionResourceType4
    {
        /// <summary>
        /// Predefined generic type of the construction product resource type.
        /// </summary>
        private IfcConstructionProductResourceTypeEnum4? predefinedType;

        [EntityAttributeAttribute]
        public IfcConstructionProductResourceTypeEnum4? PredefinedType { get => predefinedType; set { predefinedType = value;} }
    }
}
