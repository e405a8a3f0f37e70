/// <summary>
/// Sealed subclass of ClipperBase that declares no members of its own.
/// </summary>
internal sealed class ClipBase : ClipperBase
{
}
