using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAxis2PlacementLinear : IfcPlacement
    {
        private IfcDirection _axis;
        private IfcDirection _refDirection;

        [LateLoader]
        public IfcDirection Axis
        {
            get => _axis;
            set => _axis = value;
        }

        [LateLoader]
        public IfcDirection RefDirection
        {
            get => _refDirection;
            set => _refDirection = value;
        }
    }
}
