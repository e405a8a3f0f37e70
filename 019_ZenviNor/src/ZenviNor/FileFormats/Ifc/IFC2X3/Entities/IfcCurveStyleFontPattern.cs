using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Kernel;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types.Formatting;
using System;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    ///
    /// <summary>
    /// ENTITY IfcCurveStyleFontPattern
    /// </summary>
    ///
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCurveStyleFontPattern : IfcEntityBase
    {
        /// <summary>Retrieves Attribute VisibleSegmentLength, type = IfcLengthMeasure</summary>
        [IfcAttribute] 
        public IfcLengthMeasure VisibleSegmentLength
        {
            get;
            set;
        }

        /// <summary>Retrieves Attribute InvisibleSegmentLength, type = IfcPositiveLengthMeasure</summary>
        [IfcAttribute] 
        public IfcPositiveLengthMeasure InvisibleSegmentLength
        {
            get;
            set;
        }
    }
}
