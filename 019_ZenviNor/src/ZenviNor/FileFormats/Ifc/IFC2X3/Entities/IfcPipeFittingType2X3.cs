using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using ZenviNor;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities{
/// <summary>
/// Defines an object type that uniquely characterizes occurrences of the IfcPipeFitting class by attributes that are common to all occurrences.
/// </summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
    public class IfcPipeFittingType2X3 : IfcFlowFittingType2X3
    {
        private IfcPipeFittingTypeEnum2X3? fyky;

        [EntityAttribute]
        public IfcPipeFittingTypeEnum2X3? PredefinedType { get { return this.fyky; } set { this.fyky = value; } }
    }
}
