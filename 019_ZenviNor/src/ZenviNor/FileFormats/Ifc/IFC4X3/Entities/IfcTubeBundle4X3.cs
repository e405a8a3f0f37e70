using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// Definition from IFC4.3.ADD1. The IfcTubeBundle describes a bundle of tubes e.g. for heating or condenser applications.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
    public class IfcTubeBundle4X3 : IfcEnergyConversionDevice4X3
    {
        private IfcTubeBundleTypeEnum4X3? predefinedType = default(IfcTubeBundleTypeEnum4X3?);
        /// <summary>
        /// Definition from IFC4.3.ADD1. The predefined type provides a means for token extension (see 4.3.2.6). Users may define local types via a user defined property set with a single value list property named 'PredefinedType'.
        /// </summary>
        [EntityAttribute]
        public IfcTubeBundleTypeEnum4X3? PredefinedType { get => predefinedType; set => predefinedType = value; }
    }
}
