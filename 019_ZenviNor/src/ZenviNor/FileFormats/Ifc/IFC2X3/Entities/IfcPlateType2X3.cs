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
/// Defines an object type that uniquely characterizes occurrences of the IfcPlate class by attributes that are common to all occurrences.
/// </summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
    public class IfcPlateType2X3 : IfcBuildingElementType2X3
    {
        private IfcPlateTypeEnum2X3? fyli;

        /// <summary>
        /// Identifies the predefined type of the plate.
        /// </summary>
        [EntityAttribute]
        public IfcPlateTypeEnum2X3? PredefinedType { get { return this.fyli; } set { this.fyli = value; } }
    }
}
