using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcArbitraryClosedProfileDef : IfcProfileDef, IIfcArbitraryClosedProfile
    {
        private IfcCurve __OuterCurve;

        IIfcCurve IIfcArbitraryClosedProfile.GetOuterCurve()
        {
            return this.OuterCurve;
        }


        [global::Ifc4PropertyTypeAttribute]
        public IfcCurve OuterCurve { get { return this.__OuterCurve; } set { this.__OuterCurve = value; } }
    }
}
