using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
    public abstract class IfcStructuralLoad4X3 : IfcEntityBase
    {
        private IfcLabel4X3 m_Name;
		[EntityAttribute]
        public IfcLabel4X3 Name
        { 
          get { return m_Name; }
          set { m_Name = value; }
        }
    }
}
