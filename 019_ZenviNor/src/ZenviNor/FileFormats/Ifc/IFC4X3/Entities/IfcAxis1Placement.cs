using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAxis1Placement : IfcPlacement
    {
        private IfcDirection _axis;

        [LateLoader]
        public IfcDirection Axis
        {
            get => _axis;
            set => _axis = value;
        }
    }
}
