using ZenbeMex;

/// <summary>
/// List number style: lowercase letters followed by ')'.
/// </summary>
internal sealed class ParenListFormat : CharSeparatedParser
{
    internal ParenListFormat()
        : base(Defaults.ccio, ')', NumberStyle.LowercaseLetter)
    {
    }
}
