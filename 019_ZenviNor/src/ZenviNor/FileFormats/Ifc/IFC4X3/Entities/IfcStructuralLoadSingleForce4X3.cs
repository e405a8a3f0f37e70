using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
    public class IfcStructuralLoadSingleForce4X3 : IfcStructuralLoadStatic4X3
    {
        private IfcForceMeasure4X3 m_ForceX;
        private IfcForceMeasure4X3 m_ForceY;
        private IfcForceMeasure4X3 m_ForceZ;
        private IfcTorqueMeasure4X3 m_MomentX;
        private IfcTorqueMeasure4X3 m_MomentY;
        private IfcTorqueMeasure4X3 m_MomentZ;
		[EntityAttribute]
        public IfcForceMeasure4X3 ForceX
        { 
          get { return m_ForceX; }
          set { m_ForceX = value; }
        }
		[EntityAttribute]
        public IfcForceMeasure4X3 ForceY
        { 
          get { return m_ForceY; }
          set { m_ForceY = value; }
        }
		[EntityAttribute]
        public IfcForceMeasure4X3 ForceZ
        { 
          get { return m_ForceZ; }
          set { m_ForceZ = value; }
        }
		[EntityAttribute]
        public IfcTorqueMeasure4X3 MomentX
        { 
          get { return m_MomentX; }
          set { m_MomentX = value; }
        }
		[EntityAttribute]
        public IfcTorqueMeasure4X3 MomentY
        { 
          get { return m_MomentY; }
          set { m_MomentY = value; }
        }
		[EntityAttribute]
        public IfcTorqueMeasure4X3 MomentZ
        { 
          get { return m_MomentZ; }
          set { m_MomentZ = value; }
        }
    }
}
