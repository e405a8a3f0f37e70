using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.BaseClasses;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcClothoid : IfcSpiral
    {
        private IfcLengthMeasure clothoidConstant;

        [IfcAttribute]
        public IfcLengthMeasure ClothoidConstant
        {
            get => clothoidConstant;
            set => clothoidConstant = value;
        }
    }
}
