using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
	[ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcEdge2X3 : IfcTopologicalRepresentationItem2X3 {
        #region Private Fields
        private IfcVertex2X3 edgeStart; //:IfcVertex
        private IfcVertex2X3 edgeEnd; //:IfcVertex        

#endregion

#region Public Properties
        [EntityAttribute]
        public IfcVertex2X3 EdgeStart {
            get { return edgeStart; } 
            set { edgeStart = value; }
        }

        [EntityAttribute]
        public IfcVertex2X3 EdgeEnd {
            get { return edgeEnd; } 
            set { edgeEnd = value; }
        }

#endregion

#region Constructors
        public IfcEdge2X3() {}

        #endregion
    }
}
