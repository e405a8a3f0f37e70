using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
    public class IfcStructuralLoadSingleDisplacement4X3 : IfcStructuralLoadStatic4X3
    {
        private IfcLengthMeasure4X3 m_DisplacementX;
        private IfcLengthMeasure4X3 m_DisplacementY;
        private IfcLengthMeasure4X3 m_DisplacementZ;
        private IfcPlaneAngleMeasure4X3 m_RotationalDisplacementRX;
        private IfcPlaneAngleMeasure4X3 m_RotationalDisplacementRY;
        private IfcPlaneAngleMeasure4X3 m_RotationalDisplacementRZ;
		[EntityAttribute]
        public IfcLengthMeasure4X3 DisplacementX
        { 
          get { return m_DisplacementX; }
          set { m_DisplacementX = value; }
        }
		[EntityAttribute]
        public IfcLengthMeasure4X3 DisplacementY
        { 
          get { return m_DisplacementY; }
          set { m_DisplacementY = value; }
        }
		[EntityAttribute]
        public IfcLengthMeasure4X3 DisplacementZ
        { 
          get { return m_DisplacementZ; }
          set { m_DisplacementZ = value; }
        }
		[EntityAttribute]
        public IfcPlaneAngleMeasure4X3 RotationalDisplacementRX
        { 
          get { return m_RotationalDisplacementRX; }
          set { m_RotationalDisplacementRX = value; }
        }
		[EntityAttribute]
        public IfcPlaneAngleMeasure4X3 RotationalDisplacementRY
        { 
          get { return m_RotationalDisplacementRY; }
          set { m_RotationalDisplacementRY = value; }
        }
		[EntityAttribute]
        public IfcPlaneAngleMeasure4X3 RotationalDisplacementRZ
        { 
          get { return m_RotationalDisplacementRZ; }
          set { m_RotationalDisplacementRZ = value; }
        }
    }
}
