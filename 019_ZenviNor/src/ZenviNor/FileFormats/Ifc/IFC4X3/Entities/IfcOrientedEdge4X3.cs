using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    ///  An oriented edge refers to a referenced edge and an orientation flag that determines, whether the direction of the
    ///  oriented edge is the same as the direction of the edge it references.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcOrientedEdge4X3 : IfcEdge4X3
    {
        private IfcEdge4X3 edgeElement;
        private IfcBoolean4X3 orientation;
        [EntityAttribute]
        public IfcEdge4X3 EdgeElement
        {
            get { return edgeElement; }
            set { edgeElement = value; }
        }

        [EntityAttribute]
        public IfcBoolean4X3 Orientation
        {
            get { return orientation; }
            set { orientation = value; }
        }
    }
}
