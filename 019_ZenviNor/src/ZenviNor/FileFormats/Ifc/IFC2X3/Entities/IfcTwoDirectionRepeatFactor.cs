using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities.Metadata;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTwoDirectionRepeatFactor : IfcOneDirectionRepeatFactor
    {
        private IfcVector secondRepeatFactor;

        [MetadataTag]
        public IfcVector SecondRepeatFactor
        {
            get
            {
                return secondRepeatFactor;
            }
            set
            {
                secondRepeatFactor = value;
            }
        }
    }
}
