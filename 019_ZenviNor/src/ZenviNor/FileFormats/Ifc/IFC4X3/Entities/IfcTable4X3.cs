/*
 * Holds a named table as plain data: a label, an ordered collection of rows and a collection of
 * column descriptions. Each property reads and writes its backing field directly, with no checks
 * or conversions. Rows and Columns carry a TypeReference attribute that names the element type of
 * their collection next to the EntityAttribute marker.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Collections.Generic;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using ZenviNor.FileFormats.Ifc;


    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")] 
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcTable4X3 : IfcEntityBase
    {
        /// <summary>
        /// Stored as given by the Name setter.
        /// </summary>
        private IfcLabel4X3 gfay;
        /// <summary>
        /// Rows and columns are assigned separately, and neither setter compares the number of
        /// cells in a row with the number of columns.
        /// </summary>
        private IfcCollection<IfcTableRow4X3> gfaz;
        /// <summary>
        /// Column descriptions are kept apart from the rows, in their own collection.
        /// </summary>
        private IfcCollection<IfcTableColumn4X3> gfba;




        /// <summary>
        /// Name of the table.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("SolvoRixodeGenerator", "GeneratedCode")] [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:Mark members as static", MessageId = "SolvoRixodeGenerator")] [EntityAttribute] public IfcLabel4X3 Name { get { return gfay; } set { gfay = value; } }


        /// <summary>
        /// List of table rows, including table headings.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("SolvoRixodeGenerator", "GeneratedCode")] [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:Mark members as static", MessageId = "SolvoRixodeGenerator")] [EntityAttribute][TypeReference(TargetType = typeof(IfcTableRow4X3))] public IfcCollection<IfcTableRow4X3> Rows { get { return gfaz; } set { gfaz = value; } }


        /// <summary>
        /// Semantic description of table columns.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("SolvoRixodeGenerator", "GeneratedCode")] [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:Mark members as static", MessageId = "SolvoRixodeGenerator")] [EntityAttribute][TypeReference(TargetType = typeof(IfcTableColumn4X3))] public IfcCollection<IfcTableColumn4X3> Columns { get { return gfba; } set { gfba = value; } }
	}
}
