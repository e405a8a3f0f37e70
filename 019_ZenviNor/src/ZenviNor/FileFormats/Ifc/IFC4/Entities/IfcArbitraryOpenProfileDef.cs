using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcArbitraryOpenProfileDef : IfcProfileDef, IIfcArbitraryOpenProfile
    {
        private IfcBoundedCurve __Curve;

        IIfcCurve IIfcArbitraryOpenProfile.GetCurve()
        {
            return this.Curve;
        }


        [global::Ifc4PropertyTypeAttribute]
        public IfcBoundedCurve Curve { get { return this.__Curve; } set { this.__Curve = value; } }
    }
}
