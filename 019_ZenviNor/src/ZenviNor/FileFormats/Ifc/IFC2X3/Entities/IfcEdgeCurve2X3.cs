using System;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
	[ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcEdgeCurve2X3 : IfcEdge2X3 {
        #region Private Fields
        private IfcCurve2X3 edgeGeometry; //:IfcCurve
        private Boolean sameSense; //:BOOLEAN        

#endregion

#region Public Properties
        [EntityAttribute]
        public IfcCurve2X3 EdgeGeometry {
            get { return edgeGeometry; } 
            set { edgeGeometry = value; }
        }

        [EntityAttribute]
        public Boolean SameSense {
            get { return sameSense; } 
            set { sameSense = value; }
        }

#endregion

#region Constructors
        public IfcEdgeCurve2X3() {}

        #endregion
    }
}
