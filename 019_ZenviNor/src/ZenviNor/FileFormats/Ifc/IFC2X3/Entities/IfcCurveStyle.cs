using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Kernel;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types.Formatting;
using System;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    ///
    /// <summary>
    /// ENTITY IfcCurveStyle
    /// </summary>
    ///
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCurveStyle : IfcPresentationStyle
    {
        /// <summary>Retrieves Attribute CurveFont, type = IfcCurveFontOrScaledCurveFontSelect</summary>
        [IfcAttribute] 
        public IfcCurveFontOrScaledCurveFontSelect CurveFont
        {
            get;
            set;
        }

        /// <summary>Retrieves Attribute CurveWidth, type = IfcSizeSelect</summary>
        [IfcAttribute] 
        public IfcSizeSelect CurveWidth
        {
            get;
            set;
        }

        /// <summary>Retrieves Attribute CurveColour, type = IfcColour</summary>
        [IfcAttribute] 
        public IfcColour CurveColour
        {
            get;
            set;
        }
    }
}
