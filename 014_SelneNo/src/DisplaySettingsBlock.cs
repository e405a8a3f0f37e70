/// <summary>
/// Writes a settings dictionary that refers to a name table, a node tree and optional child blocks,
/// then writes those children after itself. The constructor always creates the name table and node
/// tree. It creates the color profile and metadata writer only when Context.IsFlagSet() is true,
/// and WriteTo checks the same flag before touching them. Export options and the form-fields block
/// are created by their getters on first call; WriteTo writes an entry and body for each only if it
/// already exists.
/// </summary>
internal sealed class DisplaySettingsBlock : ContentBlock
{
    private ExportOptions exportOptions;
    private PageLayout2 pageLayout;
    private PageModeType pageMode;
    private readonly NameTableBlock nameTable;
    private readonly NodeTree nodeTree;
    private FormFieldsNode extraBlock;
    private ColorProfileBlock colorProfile;
    private XmlDocumentWriter metadata;

    internal DisplaySettingsBlock(RenderContext3 context) : base(context)
    {
        this.nameTable = new NameTableBlock(context);
        this.nodeTree = new NodeTree(context);
        if (this.Context.IsFlagSet())
        {
            this.colorProfile = new ColorProfileBlock(this.Context);
            this.metadata = new XmlDocumentWriter(this.Context);
        }
    }

    public override void WriteTo(IndexTableWriter writer)
    {
        writer.SetEncryptor(this.GetEncryptor());
        writer.WriteEntry(this);
        // Entries between WriteBeginBlock and WriteEndBlock form this block's own dictionary.
        // Child bodies are written only after WriteFooter, so references to them appear before the
        // bodies.
        writer.WriteBeginBlock();
        writer.WriteEntry(StringTable.GetString(1522540900), StringTable.GetString(1522541154));
        writer.WriteEntry(StringTable.GetString(1522541139), this.nameTable.GetReference());
        writer.WriteEntry(StringTable.GetString(1522541126), this.nodeTree.GetRootLabel());
        // This key is also written by the page-mode branch below, which takes precedence when set.
        if (!this.nodeTree.IsEmpty() && this.pageMode == default(PageModeType))
        {
            writer.WriteEntry(StringTable.GetString(1522541110), StringTable.GetString(1522541094));
        }
        // Full-screen mode forces the secondary display options into existence, which in turn
        // makes them be referenced and written below.
        if (this.GetWindowState() == PageModeType.FullScreen)
        {
            this.GetSecondaryDisplay().SetOptionalContentEnabled(true);
        }
        if (this.exportOptions != null)
        {
            writer.WriteEntry(StringTable.GetString(1522541075), this.exportOptions.GetReference());
        }
        if (this.pageLayout != default(PageLayout2))
        {
            writer.WriteEntry(StringTable.GetString(1522541066), PageNames.LayoutToName(this.pageLayout));
        }
        if (this.pageMode != default(PageModeType))
        {
            writer.WriteEntry(StringTable.GetString(1522541110), PageNames.ModeToName(this.pageMode));
        }
        if (this.HasExtraBlock())
        {
            writer.WriteEntry(StringTable.GetString(1522541284), this.GetExtraBlock().GetReference());
        }
        // A nested dictionary is written inline between the two raw Write calls. It refers to the
        // color profile, whose body is written at the end of WriteTo along with the metadata.
        if (this.Context.IsFlagSet())
        {
            writer.WriteEntry(StringTable.GetString(1522541268), this.metadata.GetReference());
            writer.WriteEntry(StringTable.GetString(1522541252), StringTable.GetString(1522931482));
            writer.Write(StringTable.GetString(1522945202));
            writer.WriteBeginBlock();
            writer.WriteEntry(StringTable.GetString(1522540900), StringTable.GetString(1522541235));
            writer.WriteStringValue(StringTable.GetString(1522541231), StringTable.GetString(1522541203), true);
            writer.WriteEntry(StringTable.GetString(1522540894), StringTable.GetString(1522541195));
            writer.WriteStringValue(StringTable.GetString(1522556282), StringTable.GetString(1522556229), true);
            writer.WriteEntry(StringTable.GetString(1522556232), this.colorProfile.GetReference());
            writer.WriteEndBlock();
            writer.Write(StringTable.GetString(1522929931));
        }
        writer.WriteEndBlock();
        writer.WriteFooter();
        // Child bodies follow the order export options, form fields, name table, node tree, then
        // color profile and metadata.
        if (this.exportOptions != null)
        {
            this.exportOptions.WriteContent(writer);
        }
        if (this.HasExtraBlock())
        {
            this.GetExtraBlock().WriteContent(writer);
        }
        this.nameTable.WriteTo(writer);
        this.nodeTree.WriteTo(writer);
        if (this.Context.IsFlagSet())
        {
            this.colorProfile.WriteTo(writer);
            this.metadata.WriteTo(writer);
        }
    }

    /// <summary>
    /// Returns the name table, which is assigned only in the constructor and is never null.
    /// </summary>
    internal NameTableBlock GetPrimaryOptions()
    {
        return this.nameTable;
    }

    /// <summary>
    /// Returns the node tree, which WriteTo uses both for the root entry and to decide whether to
    /// write the default mode entry.
    /// </summary>
    internal NodeTree GetLayoutOptions()
    {
        return this.nodeTree;
    }

    /// <summary>
    /// A layout equal to the default value suppresses its entry in WriteTo.
    /// </summary>
    internal PageLayout2 GetDisplayFlags()
    {
        return this.pageLayout;
    }

    internal void SetDisplayFlags(PageLayout2 pageLayout)
    {
        this.pageLayout = pageLayout;
    }

    /// <summary>
    /// Creates the form-fields block on first call. After that, HasExtraBlock is true and WriteTo
    /// references and writes the block.
    /// </summary>
    internal FormFieldsNode GetExtraBlock()
    {
        if (this.extraBlock == null)
        {
            this.extraBlock = new FormFieldsNode(this.Context);
        }
        return this.extraBlock;
    }

    private bool HasExtraBlock()
    {
        return this.extraBlock != null;
    }

    /// <summary>
    /// Creates the export options on first call, which also makes WriteTo reference and write them.
    /// </summary>
    internal ExportOptions GetSecondaryDisplay()
    {
        if (this.exportOptions == null)
        {
            this.exportOptions = new ExportOptions(this.Context);
        }
        return this.exportOptions;
    }

    /// <summary>
    /// A mode equal to the default value counts as unset, and WriteTo then writes the mode entry
    /// only through the node-tree check.
    /// </summary>
    internal PageModeType GetWindowState()
    {
        return this.pageMode;
    }

    internal void SetWindowState(PageModeType pageMode)
    {
        this.pageMode = pageMode;
    }
}
