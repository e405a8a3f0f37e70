using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    ///  A 2D curve that has been offset from its basis curve by a fixed distance.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcOffsetCurve2D4X3 : IfcOffsetCurve4X3
    {
        private IfcLengthMeasure4X3 distance;
        private IfcLogical4X3 selfIntersect;
        [EntityAttribute]
        public IfcLengthMeasure4X3 Distance
        {
            get { return distance; }
            set { distance = value; }
        }

        [EntityAttribute]
        public IfcLogical4X3 SelfIntersect
        {
            get { return selfIntersect; }
            set { selfIntersect = value; }
        }
    }
}
