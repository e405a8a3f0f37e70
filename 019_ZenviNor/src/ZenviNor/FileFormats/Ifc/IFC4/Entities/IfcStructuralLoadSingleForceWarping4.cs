/*
 * Adds one warping moment to the single force load, kept in its own field and returned exactly as
 * set. The inherited three forces and three moments are left as the base class stores them.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
        [global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcStructuralLoadSingleForceWarping4 : IfcStructuralLoadSingleForce4
    {
                private IfcWarpingMomentMeasure4 _warpingMoment;
        [EntityAttribute]
        public IfcWarpingMomentMeasure4 WarpingMoment
        {
            get
            {
                return _warpingMoment;
            }
            set
            {
                _warpingMoment = value;
            }
        }

    }
}
