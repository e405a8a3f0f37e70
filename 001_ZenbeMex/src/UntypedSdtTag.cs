/// <summary>
/// Represents a structured document tag without a specific type.
/// </summary>
internal sealed class UntypedSdtTag : SdtNodeBase
{
    /// <summary>
    /// Has no state of its own. GetSdtType always reports None.
    /// </summary>
    public UntypedSdtTag()
    {
    }

    /// <summary>
    /// Gets type of the structured document tag.
    /// </summary>
    internal override ZenbeMex.Markup.SdtType GetSdtType() => ZenbeMex.Markup.SdtType.None;
}
