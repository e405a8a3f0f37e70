/*
 * Binds a Document to the Lsa base and makes its Lsa1RIca check always return true.
 */
using ZenbeMex.Tables;
using System.Runtime.CompilerServices;

internal sealed class DocumentContext : Lsa
{
    [SpecialName]
    internal override bool Lsa1RIca()
    {
        return true;
    }

    internal DocumentContext(ZenbeMex.Document document) : base(document)
    {
    }
}
