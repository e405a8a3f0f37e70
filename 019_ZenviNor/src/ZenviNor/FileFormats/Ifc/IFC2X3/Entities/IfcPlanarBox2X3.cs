using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using ZenviNor;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities{
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
    public class IfcPlanarBox2X3 : IfcPlanarExtent2X3
    {
        private IfcAxis2Placement2X3 fylf;

        [EntityAttribute]
        public IfcAxis2Placement2X3 Placement { get { return this.fylf; } set { this.fylf = value; } }
    }
}
