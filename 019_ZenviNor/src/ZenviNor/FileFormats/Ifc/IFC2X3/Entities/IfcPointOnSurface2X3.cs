using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using ZenviNor;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities{
/// <summary>
/// Defines a point position by reference to a point that is placed on an underlying surface, at a given parameter position.
/// </summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
    public class IfcPointOnSurface2X3 : IfcPoint2X3
    {
        private IfcSurface2X3 fyll;
        private IfcParameterValue2X3 fylm;
        private IfcParameterValue2X3 fyln;
        /// <summary>
        /// Reference to the surface that defines the positional constraint.
        /// </summary>
        [EntityAttribute]
        public IfcSurface2X3 BasisSurface { get { return this.fyll; } set { this.fyll = value; } }

        /// <summary>
        /// Value of the parameter in U direction along the surface.
        /// </summary>
        [EntityAttribute]
        public IfcParameterValue2X3 PointParameterU { get { return this.fylm; } set { this.fylm = value; } }

        /// <summary>
        /// Value of the parameter in V direction along the surface.
        /// </summary>
        [EntityAttribute]
        public IfcParameterValue2X3 PointParameterV { get { return this.fyln; } set { this.fyln = value; } }
    }
}
