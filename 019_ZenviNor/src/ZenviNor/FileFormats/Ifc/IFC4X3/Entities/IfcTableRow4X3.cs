namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Collections.Generic;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using ZenviNor.FileFormats.Ifc;


    /// <summary>
    /// One table row. Its cells match the table's Columns by position.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")] 
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcTableRow4X3 : IfcEntityBase
    {
        /// <summary>
        /// Cell values, one per column and in column order.
        /// </summary>
        private IfcCollection<IfcValue4X3> gfbg;
        /// <summary>
        /// True marks this row as headings that can span a range of cells rather than as a data
        /// row.
        /// </summary>
        private IfcBoolean4X3 gfbh;




        /// <summary>
        /// List of values, one per cell
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("SolvoRixodeGenerator", "GeneratedCode")] [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:Mark members as static", MessageId = "SolvoRixodeGenerator")] [EntityAttribute][TypeReference(TargetType = typeof(IfcValue4X3))] public IfcCollection<IfcValue4X3> RowCells { get { return gfbg; } set { gfbg = value; } }


        /// <summary>
        /// A flag (true) indicating heading values that are valid across a range (or spanned set of cells).
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("SolvoRixodeGenerator", "GeneratedCode")] [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:Mark members as static", MessageId = "SolvoRixodeGenerator")] [EntityAttribute] public IfcBoolean4X3 IsHeading { get { return gfbh; } set { gfbh = value; } }
	}
}
