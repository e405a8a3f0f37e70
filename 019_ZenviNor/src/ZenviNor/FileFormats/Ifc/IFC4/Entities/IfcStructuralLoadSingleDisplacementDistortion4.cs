/*
 * Extends the single displacement load with one extra value, a curvature-typed distortion stored
 * as given in its own field. All six inherited translation and rotation components stay available
 * alongside it, unchanged.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
        [global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcStructuralLoadSingleDisplacementDistortion4 : IfcStructuralLoadSingleDisplacement4
    {
                private IfcCurvatureMeasure4 _distortion;
        [EntityAttribute]
        public IfcCurvatureMeasure4 Distortion
        {
            get
            {
                return _distortion;
            }
            set
            {
                _distortion = value;
            }
        }

    }
}
