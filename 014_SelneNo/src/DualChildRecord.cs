/*
 * Holds a base record plus two PrefixedValue children. The constructor and both setters reject
 * null children with ArgumentNullException, which lets GetMinPayloadSize and the stream output
 * call into both children without checks. GetMinPayloadSize adds this record's own size to the
 * sizes of the two children. The stream output writes a fixed 32-bit value and then the children,
 * left before right.
 */
using System;

/// <summary>
/// Represents a record with two child values.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal class DualChildRecord : WmfObjectBase
{
    /// <summary>
    /// The left child.
    /// </summary>
    [Serialized]
    private PrefixedValue leftChild;

    /// <summary>
    /// The right child.
    /// </summary>
    [Serialized]
    private PrefixedValue rightChild;

    [DefaultConstructor]
    private protected DualChildRecord()
    {
    }

    public DualChildRecord(PrefixedValue baseRecord, PrefixedValue left, PrefixedValue right) : base(baseRecord)
    {
        // The constructor checks left first, so when both children are null the reported error is
        // the one for left.
        if (left == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522729080));
        }
        if (right == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522729069));
        }
        leftChild = left;
        rightChild = right;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetPayloadSize()
    {
        return 1701737837;
    }

    public PrefixedValue GetLeftChild()
    {
        return leftChild;
    }

    public void SetLeftChild(PrefixedValue value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522729046));
        }
        leftChild = value;
    }

    public PrefixedValue GetRightChild()
    {
        return rightChild;
    }

    public void SetRightChild(PrefixedValue value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522729051));
        }
        rightChild = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetMinPayloadSize()
    {
        // The sum relies on both children being non-null, which the public constructor and the
        // setters enforce.
        return
            GetSize() +
            GetLeftChild().GetSize() +
            GetRightChild().GetSize();
    }

    protected override void ReadPayload(SelneNo.StreamContainer stream)
    {
        // Writes the same constant that GetPayloadSize returns, in big-endian byte order, ahead of
        // the children; readers depend on this left-then-right order.
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(1701737837));
        leftChild.WriteTo(stream);
        rightChild.WriteTo(stream);
    }
}
