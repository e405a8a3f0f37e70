/*
 * A tagged styled element whose WriteContent override writes nothing.
 */
using SelneNo;

[TagAttribute]
internal sealed class NullRecord : StyledElement
{
    internal override void WriteContent(DocumentWriter _reader, SelneNo.StreamContainer _writer)
    {
    }
}
