namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Dynamic;
    using System.Linq.Expressions;
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.Runtime.InteropServices.ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcFurnitureType4X3 : IfcFurnishingElementType4X3
    {
            private IfcAssemblyPlaceEnum4X3? _assemblyPlace;
            private IfcFurnitureTypeEnum4X3? _predefinedType;

        /// <summary>
        ///  AssemblyPlace : optional  : IfcAssemblyPlaceEnum
        /// </summary>
        [EntityAttribute]
        public IfcAssemblyPlaceEnum4X3? AssemblyPlace
        {
            get
            {
                return _assemblyPlace;
            }

            set
            {
                _assemblyPlace = value;
            }
        }


        /// <summary>
        ///  PredefinedType : optional  : IfcFurnitureTypeEnum
        /// </summary>
        [EntityAttribute]
        public IfcFurnitureTypeEnum4X3? PredefinedType
        {
            get
            {
                return _predefinedType;
            }

            set
            {
                _predefinedType = value;
            }
        }
    }
}
