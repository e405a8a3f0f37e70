/// <summary>
/// Builds an ArgumentKind value from one input string.
/// </summary>
internal interface IUrlBuilder
{
    ArgumentKind Build(string value);
}
