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
    public class IfcPile2X3 : IfcBuildingElement2X3
    {
        private IfcPileTypeEnum2X3? fykw;
        private IfcPileConstructionEnum2X3? fykx;

        [EntityAttribute]
        public IfcPileTypeEnum2X3? PredefinedType { get { return this.fykw; } set { this.fykw = value; } }

        [EntityAttribute]
        public IfcPileConstructionEnum2X3? ConstructionType { get { return this.fykx; } set { this.fykx = value; } }
    }
}
