using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.BaseClasses;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCartesianTransformationOperator3DnonUniform : IfcCartesianTransformationOperator3D
    {
        private IfcReal scale2;
        private IfcReal scale3;

        [IfcAttribute]
        public IfcReal Scale2
        {
            get => scale2;
            set => scale2 = value;
        }

        [IfcAttribute]
        public IfcReal Scale3
        {
            get => scale3;
            set => scale3 = value;
        }
    }
}
