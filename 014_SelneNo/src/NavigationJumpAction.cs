/// <summary>
/// JumpAction whose Apply writes "RevisionLog" to a PostScriptWriter, then a block holding two
/// namespace entries and an xr:uid entry. The xr:uid value is the stored string wrapped in braces.
/// That string is fixed at construction in a readonly field and is not checked, so any text passed
/// in is written as it is. Each of the five static factories returns a new instance with its own
/// constant identifier, so calling one twice gives two separate objects carrying the same
/// identifier.
/// </summary>
internal sealed class NavigationJumpAction : JumpAction
{
    private readonly string fileType;

    public NavigationJumpAction(string type)
    {
        this.fileType = type;
    }

    public override void Apply(PostScriptWriter generator)
    {
        generator.Write("RevisionLog");
        generator.WriteBeginBlock();

        generator.WriteEntry("xmlns", "http://schemas.openxmlformats.org/spreadsheetml/2006/main");
        generator.WriteEntry("xmlns:r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
        generator.WriteEntry("xr:uid", "{" + this.fileType + "}");

        generator.WriteEndBlock();
    }

    /// <summary>
    /// Each factory fixes one identifier string; Apply writes it between braces.
    /// </summary>
    public static NavigationJumpAction ForCoreProperties()
    {
        return new NavigationJumpAction("F77FB63C-C5BA-48F8-86DA-3808D2414E19");
    }

    public static NavigationJumpAction ForExtendedProperties()
    {
        return new NavigationJumpAction("D7C3A952-8568-4A58-82EF-EE53FBAF93C2");
    }

    public static NavigationJumpAction ForThumbnail()
    {
        return new NavigationJumpAction("387140FE-53AE-4B02-A602-1D8675716728");
    }

    public static NavigationJumpAction ForCustomProperties()
    {
        return new NavigationJumpAction("FE5F2789-B88C-4767-87BD-5C78DD41460D");
    }

    public static NavigationJumpAction ForDocument()
    {
        return new NavigationJumpAction("57E93082-5E2A-46D9-A4BB-C25B0D36F58E");
    }
}
