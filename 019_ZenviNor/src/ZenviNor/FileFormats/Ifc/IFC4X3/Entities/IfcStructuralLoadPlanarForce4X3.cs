using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
    public class IfcStructuralLoadPlanarForce4X3 : IfcStructuralLoadStatic4X3
    {
        private IfcPlanarForceMeasure4X3 m_PlanarForceX;
        private IfcPlanarForceMeasure4X3 m_PlanarForceY;
        private IfcPlanarForceMeasure4X3 m_PlanarForceZ;
		[EntityAttribute]
        public IfcPlanarForceMeasure4X3 PlanarForceX
        { 
          get { return m_PlanarForceX; }
          set { m_PlanarForceX = value; }
        }
		[EntityAttribute]
        public IfcPlanarForceMeasure4X3 PlanarForceY
        { 
          get { return m_PlanarForceY; }
          set { m_PlanarForceY = value; }
        }
		[EntityAttribute]
        public IfcPlanarForceMeasure4X3 PlanarForceZ
        { 
          get { return m_PlanarForceZ; }
          set { m_PlanarForceZ = value; }
        }
    }
}
