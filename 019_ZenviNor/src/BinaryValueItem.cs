/*
 * Holds a raw byte array and derives a container kind from its first four bytes; the node is
 * read-only.
 */
using System;

internal sealed class BinaryValueItem : DepthNode
{
    public byte[] GetData()
    {
        return this.data;
    }

    public void SetData(byte[] data)
    {
        this.data = data;
    }

    public override DepthNode.ContainerKind CreateState()
    {
        // BitConverter uses machine byte order and throws when the array is null or shorter than
        // four bytes.
        return (DepthNode.ContainerKind)BitConverter.ToInt32(this.data, 0);
    }

    public override void ApplyState(DepthNode.ContainerKind state)
    {
        throw new NotSupportedException();
    }

    private byte[] data;
}
