using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcDerivedUnit4 : IfcEntityBase
    {
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcDerivedUnitElement4))]
        public IfcCollection<IfcDerivedUnitElement4> Elements { get; set; }

        [EntityAttribute]
        public IfcDerivedUnitEnum4? UnitType { get; set; }

        [EntityAttribute]
        public IfcLabel4 UserDefinedType { get; set; }
    }
}
