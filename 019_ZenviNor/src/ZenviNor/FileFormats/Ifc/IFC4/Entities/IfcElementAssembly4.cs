using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcElementAssembly4 : IfcElement4 
    {
        private IfcAssemblyPlaceEnum4? _assemblyPlace;
        private IfcElementAssemblyTypeEnum4? _predefinedType;

        [EntityAttribute]
        public IfcAssemblyPlaceEnum4? AssemblyPlace { get => _assemblyPlace; set => _assemblyPlace = value; }

        [EntityAttribute]
        public IfcElementAssemblyTypeEnum4? PredefinedType { get => _predefinedType; set => _predefinedType = value; }
    }
}
