using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
	[ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcEdgeLoop2X3 : IfcLoop2X3 {
        #region Private Fields
        private IfcCollection<IfcOrientedEdge2X3> edgeList ; //: LIST OF IfcOrientedEdge

		/// <summary>Corresponds to IFC attribute: <b> EdgeList</b></summary>
		[EntityAttribute] [TypeReference(TargetType = typeof(IfcOrientedEdge2X3))]
        public IfcCollection<IfcOrientedEdge2X3> EdgeList {
            get { return edgeList; } 
            set { edgeList = value; }
        }

#endregion

        #region Constructors
        public IfcEdgeLoop2X3() {}

        #endregion
    }
}
