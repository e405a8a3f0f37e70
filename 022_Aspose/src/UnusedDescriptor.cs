/// <summary>
/// Sealed class that declares no fields, methods or base type.
/// </summary>
internal sealed class UnusedDescriptor
{
}
