namespace ZenbeMex.BuildingBlocks
{
    /// <summary>
    /// Specifies how a building block is inserted into the document.
    /// </summary>
    public enum BuildingBlockBehavior
    {
        /// <summary>
        /// When a building block is inserted via <see cref="Content"/> behavior,
        /// nodes in the building blocks will be inserted inline with the text.
        /// <para />
        /// This will result in the the building block content becoming part of
        /// the existing paragraph at the insertion point.
        /// </summary>
        Content,

        /// <summary>
        /// When a building block is inserted via a <see cref="Paragraph"/> behavior,
        /// a paragraph break will be inserted before the building block if the insertion
        /// point is in the middle of a paragraph. Then the building block is inserted
        /// at the insertion point.
        /// </summary>
        Paragraph,

        /// <summary>
        /// When a building block is inserted via the <see cref="Page"/> behavior,
        /// the building block content is wrapped in a section and a page break is inserted
        /// before and after the block.
        /// This means building block inserted on the page(s) on its own.
        /// </summary>
        Page,

        /// <summary>
        /// Default setting for a building block. Same as <see cref="Content"/>.
        /// </summary>
        Default = 0,
    }

    /// <summary>
    /// Represents a type category for a building block.
    /// </summary>
    public enum BuildingBlockGallery
    {
        /// <summary>
        /// Specifies all categories.
        /// </summary>
        All,

        /// <summary>
        /// Auto-Text category.
        /// </summary>
        AutoText,

        /// <summary>
        /// Bibliographies.
        /// </summary>
        Bibliography,

        /// <summary>
        /// Cover pages.
        /// </summary>
        CoverPage,

        /// <summary>
        /// User defined Auto-Text.
        /// </summary>
        CustomAutoText,

        /// <summary>
        /// User defined bibliography.
        /// </summary>
        CustomBibliography,

        /// <summary>
        /// User defined cover page.
        /// </summary>
        CustomCoverPage,

        /// <summary>
        /// User defined equation.
        /// </summary>
        CustomEquations,

        /// <summary>
        /// User defined footer.
        /// </summary>
        CustomFooters,

        /// <summary>
        /// User defined header.
        /// </summary>
        CustomHeaders,

        /// <summary>
        /// User defined building blocks.
        /// </summary>
        Custom1,

        /// <summary>
        /// User defined building blocks.
        /// </summary>
        Custom2,

        /// <summary>
        /// User defined building blocks.
        /// </summary>
        Custom3,

        /// <summary>
        /// User defined building blocks.
        /// </summary>
        Custom4,

        /// <summary>
        /// User defined building blocks.
        /// </summary>
        Custom5,

        /// <summary>
        /// User defined page numbers.
        /// </summary>
        CustomPageNumber,

        /// <summary>
        /// User defined page number at the bottom of page.
        /// </summary>
        CustomPageNumberAtBottom,

        /// <summary>
        /// User defined page number at the margin.
        /// </summary>
        CustomPageNumberAtMargin,

        /// <summary>
        /// User defined page number at the top of page.
        /// </summary>
        CustomPageNumberAtTop,

        /// <summary>
        /// User defined quick parts.
        /// </summary>
        CustomQuickParts,

        /// <summary>
        /// User defined table of content.
        /// </summary>
        CustomTableOfContents,

        /// <summary>
        /// User defined tables.
        /// </summary>
        CustomTables,

        /// <summary>
        /// User defined text box.
        /// </summary>
        CustomTextBox,

        /// <summary>
        /// User defined watermarks.
        /// </summary>
        CustomWatermarks,

        /// <summary>
        /// No category.
        /// </summary>
        NoGallery,

        /// <summary>
        /// Quick parts category.
        /// </summary>
        QuickParts,

        /// <summary>
        /// Equations category.
        /// </summary>
        Equations,

        /// <summary>
        /// Footers category.
        /// </summary>
        Footers,

        /// <summary>
        /// Headers category.
        /// </summary>
        Headers,

        /// <summary>
        /// Page Number category.
        /// </summary>
        PageNumber,

        /// <summary>
        /// Page numbers at the bottom of the page.
        /// </summary>
        PageNumberAtBottom,

        /// <summary>
        /// Page numbers at the margin.
        /// </summary>
        PageNumberAtMargin,

        /// <summary>
        /// Page numbers at the top of the page.
        /// </summary>
        PageNumberAtTop,

        /// <summary>
        /// Structured document tag placeholder text.
        /// </summary>
        StructuredDocumentTagPlaceholderText,

        /// <summary>
        /// Table of content category.
        /// </summary>
        TableOfContents,

        /// <summary>
        /// Tables category.
        /// </summary>
        Tables,

        /// <summary>
        /// Text box category.
        /// </summary>
        TextBox,

        /// <summary>
        /// Watermarks category.
        /// </summary>
        Watermarks,

        /// <summary>
        /// Default value for gallery type. Same as <see cref="All"/>.
        /// </summary>
        Default = 0,
    }

    /// <summary>
    /// Identifies the types and behaviors of building block objects.
    /// </summary>
    public enum BuildingBlockType
    {
        /// <summary>
        /// No type.
        /// </summary>
        None,

        /// <summary>
        /// Automatically replaced with content.
        /// </summary>
        AutomaticallyReplaceNameWithContent,

        /// <summary>
        /// Structured document tag placeholder text.
        /// </summary>
        StructuredDocumentTagPlaceholderText,

        /// <summary>
        /// Form field help text.
        /// </summary>
        FormFieldHelpText,

        /// <summary>
        /// Word generic object.
        /// </summary>
        Normal,

        /// <summary>
        /// Auto correct.
        /// </summary>
        AutoCorrect,

        /// <summary>
        /// Auto text.
        /// </summary>
        AutoText,

        /// <summary>
        /// All types.
        /// </summary>
        All,

        /// <summary>
        /// Default value for building block type. Same as <see cref="None"/>.
        /// </summary>
        Default = 0,
    }
}
