using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Kernel;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types.Formatting;
using System;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    ///
    /// <summary>
    /// ENTITY IfcCurveStyleFont
    /// </summary>
    ///
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCurveStyleFont : IfcEntityBase
    {
        /// <summary>Retrieves Attribute Name, type = IfcLabel</summary>
        [IfcAttribute] 
        public IfcLabel Name
        {
            get;
            set;
        }

        /// <summary>Retrieves Attribute PatternList, type = IfcCurveStyleFontPattern, is list = True</summary>
        [IfcAttribute] 
        [IfcCollectionItem(ItemType = typeof(IfcCurveStyleFontPattern))]
        public IfcCollection<IfcCurveStyleFontPattern>
            PatternList
        { get; set; }
    }
}
