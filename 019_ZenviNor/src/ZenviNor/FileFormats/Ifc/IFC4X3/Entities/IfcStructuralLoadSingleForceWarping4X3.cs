/*
 * Extends the single-force structural load with one extra attribute, a warping moment, kept in a
 * private field and read and written unchanged through a plain property.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisible(false)]
public class IfcStructuralLoadSingleForceWarping4X3 : IfcStructuralLoadSingleForce4X3
{
    private IfcWarpingMomentMeasure4X3 warpingMoment;
        [EntityAttribute]
    public IfcWarpingMomentMeasure4X3 WarpingMoment
    {
        get
        {
            return warpingMoment;
        }

        set
        {
            warpingMoment = value;
        }
    }
}
