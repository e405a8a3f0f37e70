/// <summary>
/// Размер 109
/// </summary>
internal sealed class DefaultFontSize : RegisteredEntity
{
    /// <summary>
    /// Both overrides return constants, so every instance reports size 109 and label CAD.HEADER.
    /// </summary>
    internal override double GetSize()
    {
        return 109;
    }

    internal override string GetLabel()
    {
        return "CAD.HEADER";
    }
}
