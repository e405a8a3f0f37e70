using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
    public class IfcStructuralLoadSingleDisplacementDistortion4X3 : IfcStructuralLoadSingleDisplacement4X3
    {
        private IfcCurvatureMeasure4X3 m_Distortion;
		[EntityAttribute]
        public IfcCurvatureMeasure4X3 Distortion
        { 
          get { return m_Distortion; }
          set { m_Distortion = value; }
        }
    }
}
