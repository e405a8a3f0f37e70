/// <summary>
/// The class is an empty implementation of PartBase.
/// </summary>
internal sealed class DefaultPart : PartBase
{
}
