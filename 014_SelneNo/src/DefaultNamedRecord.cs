/*
 * A fallback descriptor whose type key is one fixed entry from the shared string table.
 */
using System.Runtime.CompilerServices;

[Label]
internal sealed class DefaultNamedRecord : FallbackDescriptor
{
    public DefaultNamedRecord()
    {
    }
    [SpecialName]
    public override string GetTypeKey()
    {
        return StringTable.GetString(1522679129);
    }
}
