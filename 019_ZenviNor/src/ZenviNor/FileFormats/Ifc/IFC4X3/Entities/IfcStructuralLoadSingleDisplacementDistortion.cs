using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// A single displacement load with an additional warping distortion, applied at a point on a structural member.
	///</summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcStructuralLoadSingleDisplacementDistortion : IfcStructuralLoadSingleDisplacement
    {
        private IfcCurvatureMeasure distortion;

		/// <summary>
		/// Applied warping distortion.
		///</summary>
        [zkb]
        public IfcCurvatureMeasure Distortion
        {
            get
            {
                return distortion;
            }
            set
            {
                distortion = value;
            }
        }
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
