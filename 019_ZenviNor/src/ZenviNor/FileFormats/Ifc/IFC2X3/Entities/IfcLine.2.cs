using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLine : IfcCurve, wtf, vpf, bzb, uui
    {
        /// <summary>
        /// Defines the start point of the line.
        /// </summary>
        private IfcCartesianPoint pnt;
        /// <summary>
        /// Defines the direction of the line.
        /// </summary>
        private IfcVector dir;

        [zkb]
        public IfcCartesianPoint Pnt
        {
            get => this.pnt;
            set => this.pnt = value;
        }

        [zkb]
        public IfcVector Dir
        {
            get => this.dir;
            set => this.dir = value;
        }
    }
}
