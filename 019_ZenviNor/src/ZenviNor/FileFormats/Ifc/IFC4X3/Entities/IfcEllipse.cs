using ZenviNor.Internal.Ifc;

using Types = ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <pre class="code">
    /// ENTITY IfcEllipse
    /// SUBTYPE OF IfcConic;
    ///  SemiAxis1 : IfcPositiveLengthMeasure;
    ///  SemiAxis2 : IfcPositiveLengthMeasure;
    /// END_ENTITY;
    /// </pre>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcEllipse : IfcConic, ptw, gvr, vpf, bzb, uui
    {
        double ptw.__nb5640c109a02a146dd175ba2() { return this.SemiAxis1.Value.Value; }

        double ptw.__n61b36ec63ce99debfd5dcd53() { return this.SemiAxis2.Value.Value; }

        /// <summary>
        /// SemiAxis1 attribute of entity IfcEllipse
        /// </summary>
        [zkb]
        public Types.IfcPositiveLengthMeasure SemiAxis1 { get; set; }



        /// <summary>
        /// SemiAxis2 attribute of entity IfcEllipse
        /// </summary>
        [zkb]
        public Types.IfcPositiveLengthMeasure SemiAxis2 { get; set; }


    } // IfcEllipse

} // ZenviNor.FileFormats.Ifc.IFC4X3.Entities
