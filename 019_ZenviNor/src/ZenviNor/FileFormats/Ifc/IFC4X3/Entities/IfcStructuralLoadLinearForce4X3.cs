using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
    public class IfcStructuralLoadLinearForce4X3 : IfcStructuralLoadStatic4X3
    {
        private IfcLinearForceMeasure4X3 m_LinearForceX;
        private IfcLinearForceMeasure4X3 m_LinearForceY;
        private IfcLinearForceMeasure4X3 m_LinearForceZ;
        private IfcLinearMomentMeasure4X3 m_LinearMomentX;
        private IfcLinearMomentMeasure4X3 m_LinearMomentY;
        private IfcLinearMomentMeasure4X3 m_LinearMomentZ;
		[EntityAttribute]
        public IfcLinearForceMeasure4X3 LinearForceX
        { 
          get { return m_LinearForceX; }
          set { m_LinearForceX = value; }
        }
		[EntityAttribute]
        public IfcLinearForceMeasure4X3 LinearForceY
        { 
          get { return m_LinearForceY; }
          set { m_LinearForceY = value; }
        }
		[EntityAttribute]
        public IfcLinearForceMeasure4X3 LinearForceZ
        { 
          get { return m_LinearForceZ; }
          set { m_LinearForceZ = value; }
        }
		[EntityAttribute]
        public IfcLinearMomentMeasure4X3 LinearMomentX
        { 
          get { return m_LinearMomentX; }
          set { m_LinearMomentX = value; }
        }
		[EntityAttribute]
        public IfcLinearMomentMeasure4X3 LinearMomentY
        { 
          get { return m_LinearMomentY; }
          set { m_LinearMomentY = value; }
        }
		[EntityAttribute]
        public IfcLinearMomentMeasure4X3 LinearMomentZ
        { 
          get { return m_LinearMomentZ; }
          set { m_LinearMomentZ = value; }
        }
    }
}
