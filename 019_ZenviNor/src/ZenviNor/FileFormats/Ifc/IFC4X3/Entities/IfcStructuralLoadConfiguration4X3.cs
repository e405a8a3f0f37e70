using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
    public class IfcStructuralLoadConfiguration4X3 : IfcStructuralLoad4X3
    {
        private IfcCollection<IfcStructuralLoadOrResult4X3> m_Values;
        private IfcCollection2D<IfcLengthMeasure4X3> m_Locations;
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcStructuralLoadOrResult4X3))]
        public IfcCollection<IfcStructuralLoadOrResult4X3> Values
        { 
          get { return m_Values; }
          set { m_Values = value; }
        }
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcLengthMeasure4X3))]
        public IfcCollection2D<IfcLengthMeasure4X3> Locations
        { 
          get { return m_Locations; }
          set { m_Locations = value; }
        }
    }
}
