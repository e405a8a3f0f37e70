namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using ZenviNor.FileFormats.Ifc;


    /// <summary>
    /// Describes one table column by identifier, name, description, unit and an optional reference
    /// that explains how its values should be read.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")] 
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcTableColumn4X3 : IfcEntityBase
    {
        /// <summary>
        /// Identifier that must be unique among the columns of one table. Duplicates would make
        /// lookup by identifier ambiguous.
        /// </summary>
        private IfcIdentifier4X3 gfbb;
        /// <summary>
        /// Human-readable column name.
        /// </summary>
        private IfcLabel4X3 gfbc;
        /// <summary>
        /// Free-text description of the column.
        /// </summary>
        private IfcText4X3 gfbd;
        /// <summary>
        /// Shared unit for numeric values in the column. It is null when cells carry differing
        /// units, in which case each cell value defines its own unit.
        /// </summary>
        private IfcUnit4X3 gfbe;
        /// <summary>
        /// Optional reference path that leads from the logical file down to the domain information
        /// describing the column's values.
        /// </summary>
        private IfcReference4X3 gfbf;




        /// <summary>
        /// Column identifier. The identifier shall be unique within the table.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("SolvoRixodeGenerator", "GeneratedCode")] [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:Mark members as static", MessageId = "SolvoRixodeGenerator")] [EntityAttribute] public IfcIdentifier4X3 Identifier { get { return gfbb; } set { gfbb = value; } }


        /// <summary>
        /// Column name.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("SolvoRixodeGenerator", "GeneratedCode")] [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:Mark members as static", MessageId = "SolvoRixodeGenerator")] [EntityAttribute] public IfcLabel4X3 Name { get { return gfbc; } set { gfbc = value; } }


        /// <summary>
        /// Column description.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("SolvoRixodeGenerator", "GeneratedCode")] [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:Mark members as static", MessageId = "SolvoRixodeGenerator")] [EntityAttribute] public IfcText4X3 Description { get { return gfbd; } set { gfbd = value; } }


        /// <summary>
        /// Unit of column values, if values are numeric. May be defined as including a prefix that is an enumerated SI unit prefix or a user defined prefix. For cell values that are different, the Unit attribute is NIL, and the units are defined individually by each cell value.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("SolvoRixodeGenerator", "GeneratedCode")] [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:Mark members as static", MessageId = "SolvoRixodeGenerator")] [EntityAttribute] public IfcUnit4X3 Unit { get { return gfbe; } set { gfbe = value; } }


        /// <summary>
        /// An optional attribute, referring to a URL that provides the information of how values of that column shall be interpreted. The reference path is given in the order: from the LogicalFile, to the domain information (e.g. a library), then further down in a hierarchy - if available, to the index to find the information. URLs are provided to make the transfer of the information decentralized. This avoids the need to transfer the huge information space of a master library (the standard information from a domain, like the I.F.C.) when only a few definitions are used and avoids the problem of version tracking of a master library.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("SolvoRixodeGenerator", "GeneratedCode")] [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:Mark members as static", MessageId = "SolvoRixodeGenerator")] [EntityAttribute] public IfcReference4X3 ReferencePath { get { return gfbf; } set { gfbf = value; } }
	}
}
