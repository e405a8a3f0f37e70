using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;
using System.Linq;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
    public class IfcStructuralLoadGroup4X3 : IfcGroup4X3
    {
        private IfcLoadGroupTypeEnum4X3? m_PredefinedType;
        private IfcActionTypeEnum4X3? m_ActionType;
        private IfcActionSourceTypeEnum4X3? m_ActionSource;
        private IfcRatioMeasure4X3 m_Coefficient;
        private IfcLabel4X3 m_Purpose;
		[EntityAttribute]
        public IfcLoadGroupTypeEnum4X3? PredefinedType
        { 
          get { return m_PredefinedType; }
          set { m_PredefinedType = value; }
        }
		[EntityAttribute]
        public IfcActionTypeEnum4X3? ActionType
        { 
          get { return m_ActionType; }
          set { m_ActionType = value; }
        }
		[EntityAttribute]
        public IfcActionSourceTypeEnum4X3? ActionSource
        { 
          get { return m_ActionSource; }
          set { m_ActionSource = value; }
        }
		[EntityAttribute]
        public IfcRatioMeasure4X3 Coefficient
        { 
          get { return m_Coefficient; }
          set { m_Coefficient = value; }
        }
		[EntityAttribute]
        public IfcLabel4X3 Purpose
        { 
          get { return m_Purpose; }
          set { m_Purpose = value; }
        }
        private bool IfcStructuralResultGroupValue_Equals(IfcStructuralResultGroup4X3 item)
        {
            if ((object)item.ResultForLoadGroup == null) return false;
            return (item.ResultForLoadGroup.Equals((object)this)); 
        }
        private bool LoadedBy_Equals(IfcStructuralAnalysisModel4X3 item)
        {
            if (item.LoadedBy == null) return false;
            return (item.LoadedBy.Contains((IfcStructuralLoadGroup4X3)this)); 
        }
    }
}
