using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
    public class IfcStructuralLoadCase4X3 : IfcStructuralLoadGroup4X3
    {
        private IfcCollection<IfcRatioMeasure4X3> m_SelfWeightCoefficients;
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcRatioMeasure4X3))]
        public IfcCollection<IfcRatioMeasure4X3> SelfWeightCoefficients
        { 
          get { return m_SelfWeightCoefficients; }
          set { m_SelfWeightCoefficients = value; }
        }
    }
}
