using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// Definition from IFC4.3.ADD1. Reusable information concerning a specific tube bundle type (for example as used by specifiers and cost consultants) linked to occurrences of IfcTubeBundle
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
    public class IfcTubeBundleType4X3 : IfcEnergyConversionDeviceType4X3
    {
        private IfcTubeBundleTypeEnum4X3? predefinedType = default(IfcTubeBundleTypeEnum4X3?);
        /// <summary>
        /// Definition from IFC4.3.ADD1. Identifies the predefined types of a tube bundle type element from which the type required may be set.
        /// </summary>
        [EntityAttribute]
        public IfcTubeBundleTypeEnum4X3? PredefinedType { get => predefinedType; set => predefinedType = value; }
    }
}
