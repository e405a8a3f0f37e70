/// <summary>
/// Field-only pairing of an ixd source with an untyped object target.
/// </summary>
internal sealed class Binding
{
    internal ixd Source;

    internal object Target;
}
