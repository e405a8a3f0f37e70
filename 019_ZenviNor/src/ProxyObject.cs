/*
 * Writes an ACAD_PROXY_OBJECT record by replaying a CadProxyObject's stored bits into the buffer.
 * Close takes the name from the proxy text, appends the data bits, records an end position,
 * appends the handle bits, and completes the context.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class ProxyObject : CadObjectRecord3
{
    protected readonly CadProxyObject objectData;
    private List<HandleEntry> entries;

    public ProxyObject(BitWriter5 buffer, CadProxyObject proxy, DimensionData document) : base(AcDbObjectType.ACAD_PROXY_OBJECT, document)
    {
        SetBuffer(buffer);
        objectData = proxy;
        SetEntries(new List<HandleEntry>());
    }

    public override void Close()
    {
        SetName(objectData.GetProxyText());
        GetBuffer().AppendBits(objectData.GetDataBits());
        // The end position is one past the buffer position taken after the data bits and before
        // the handle bits, so it marks the boundary between the two.
        SetEndPosition(GetBuffer().GetPosition() + 1);
        GetBuffer().AppendBits(objectData.GetHandleBits());
        GetContext().Complete();
    }

    protected List<HandleEntry> GetEntries()
    {
        ProxyObject proxyObject = this;
        return proxyObject.entries;
    }

    protected void SetEntries(List<HandleEntry> value)
    {
        entries = value;
    }
}
