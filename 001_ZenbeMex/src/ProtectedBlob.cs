/*
 * Pairs an ASN.1 payload with a CurveContext. One constructor takes both from a TreeNode4, which
 * also fills node. The others take a context plus raw bytes or a ready payload.
 */
using System;

internal sealed class ProtectedBlob : DocumentHandleBase
{
    private readonly Asn1Factory payloadData;
    private readonly CurveContext context;
    private TreeNode4 node;

    public ProtectedBlob(TreeNode4 source, bool flag)
    {
        context = source.bkmy();
        node = source.bknj();
        payloadData = new BinaryValue(source.awvr(flag));
    }

    public ProtectedBlob(CurveContext context, byte[] bytes)
        : this(context, BinaryValue.FromBytesChecked(bytes)) { }
    public ProtectedBlob(CurveContext context, Asn1Factory payload)
    {
        this.context = context ?? throw new System.ArgumentNullException("_documentTypeIndex");
        // There is no source node when the blob is built directly from a context and payload.
        node = null;
        payloadData = payload ?? throw new System.ArgumentNullException("_payloadData");
    }

    public byte[] ExportBytes()
    {
        return ByteUtil.bxfv(payloadData.egcf());
    }

    public Asn1Factory GetPayload()
    {
        return payloadData;
    }

    public bool HasKnownHeader()
    {
        byte[] array = payloadData.egcf();
        // An empty payload returns false before any indexing. Otherwise only a first byte of 2 or
        // 3 passes.
        return array.Length != 0 && (array[0] == 2 || array[0] == 3);
    }

    public override Asn1Object GetDataHandle()
    {
        return payloadData;
    }

    private TreeNode4 ResolveNode()
    {
        return context.abhj(payloadData.egcf());
    }
}
