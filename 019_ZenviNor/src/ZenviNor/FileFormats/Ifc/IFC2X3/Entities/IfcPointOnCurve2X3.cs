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
/// Defines a point position by reference to a point that is placed on an underlying curve, at a given parameter position.
/// </summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
    public class IfcPointOnCurve2X3 : IfcPoint2X3
    {
        private IfcCurve2X3 fylj;
        private IfcParameterValue2X3 fylk;
        /// <summary>
        /// Reference to the curve that defines the positional constraint.
        /// </summary>
        [EntityAttribute]
        public IfcCurve2X3 BasisCurve { get { return this.fylj; } set { this.fylj = value; } }

        /// <summary>
        /// Value of the parameter along the curve.
        /// </summary>
        [EntityAttribute]
        public IfcParameterValue2X3 PointParameter { get { return this.fylk; } set { this.fylk = value; } }
    }
}
