/*
 * Subclass that only passes a fixed string-table name to NamedDefaultBase.
 */
namespace ZenbeMex
{
    internal sealed class NamedDefault2 : NamedDefaultBase
    {
        internal NamedDefault2() : base(StringTable.Get(1247617221))
        {
        }
    }
}
