using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcArbitraryProfileDefWithVoids : IfcArbitraryClosedProfileDef
    {
        private IfcCollection<IfcCurve> __InnerCurves;


        [global::Ifc4PropertyTypeAttribute]
        [IfcCollectionDefinformationAttribute(ItemType = typeof(IfcCurve))]
        public IfcCollection<IfcCurve> InnerCurves { get { return this.__InnerCurves; } set { this.__InnerCurves = value; } }
    }
}
