/// <summary>
/// An exception type derived from SignatureException with no added members.
/// </summary>
internal sealed class Marker : SignatureException
{
}
