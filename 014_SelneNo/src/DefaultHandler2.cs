/// <summary>
/// Empty sealed subclass of BlockBase that declares no members of its own.
/// </summary>
internal sealed class DefaultHandler2 : BlockBase
{
}
