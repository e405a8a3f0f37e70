using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Enums;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcShearModulusMeasure : IIfcType
    {
        private double valueField;
        public double Value
        {
            get
            {
                return valueField;
            }

            set
            {
                valueField = value;
            }
        }
    }
}
