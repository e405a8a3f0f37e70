using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLightSourceDirectional : IfcLightSource
    {
        private IfcDirection orientation;

        [zkb]
        public IfcDirection Orientation
        {
            get => this.orientation;
            set => this.orientation = value;
        }
    }
}
