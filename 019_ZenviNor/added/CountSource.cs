/// <summary>
/// Base of the payload holders a document record carries.
/// </summary>
internal abstract class CountSource
{
}
