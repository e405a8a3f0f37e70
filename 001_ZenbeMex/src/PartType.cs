/// <summary>
/// Lists 58 package part types. Only OfficeDocument is set to 0 and every later member counts up by
/// one, so Chart is 23 and WebExtension is 57.
/// </summary>
internal enum PartType
{
    OfficeDocument = 0,

    CoreProperties,

    ExtendedProperties,

    CustomProperties,

    Thumbnail,

    FontTable,

    Styles,

    Numbering,

    Settings,

    WebSettings,

    Theme,

    ThemeOverride,

    Header,

    Footer,

    Comments,

    CommentsEx,

    CommentsIds,

    CommentsExtensible,

    Footnotes,

    Endnotes,

    GlossaryDocument,

    CustomXml,

    AlternativeFormatChunk,

    Chart,

    DiagramColors,

    DiagramData,

    DiagramLayout,

    DiagramStyle,

    PrinterSettings,

    SubDocument,

    Image,

    Video,

    OleObject,

    Control,

    Package,

    Hyperlink,

    AttachedTemplate,

    Vba,

    Customizations,

    ChartDrawing,

    DiagramDrawing,

    CustomXmlProperties,

    VbaData,

    VbaProjectSignature,

    AttachedToolbars,

    MailMergeDataSource,

    MailMergeHeaderSource,

    MailMergeRecipientData,

    Font,

    Frameset,

    ControlBinary,

    SaveThroughXslt,

    ChartStyle,

    ChartColorStyle,

    People,

    ChartEx,

    WebExtensionTaskPanes,

    /// <summary>
    /// WebExtension is last. Adding a member in the middle of the list would shift the value of
    /// every member after it, so new members go here if existing numbers must stay.
    /// </summary>
    WebExtension
}
