using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Kernel;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types.Formatting;
using System;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    ///
    /// <summary>
    /// ENTITY IfcCurveStyleFontAndScaling
    /// </summary>
    ///
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCurveStyleFontAndScaling : IfcEntityBase
    {
        /// <summary>Retrieves Attribute Name, type = IfcLabel</summary>
        [IfcAttribute] 
        public IfcLabel Name
        {
            get;
            set;
        }

        /// <summary>Retrieves Attribute CurveFont, type = IfcCurveStyleFontSelect</summary>
        [IfcAttribute] 
        public IfcCurveStyleFontSelect CurveFont
        {
            get;
            set;
        }

        /// <summary>Retrieves Attribute CurveFontScaling, type = IfcPositiveRatioMeasure</summary>
        [IfcAttribute] 
        public IfcPositiveRatioMeasure CurveFontScaling
        {
            get;
            set;
        }
    }
}
