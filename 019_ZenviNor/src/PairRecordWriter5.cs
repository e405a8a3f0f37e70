/*
 * Serializes a boolean expression as its left operand followed by its right operand, each written
 * through a fresh RegionNodeSerializer, so a reader must consume them in that order.
 */
using System.IO;

internal sealed class PairRecordWriter5 : BinaryWritableBase
{
    private readonly BooleanExpression.BooleanOperation operation;

    internal PairRecordWriter5(BooleanExpression.BooleanOperation operation)
    {
        this.operation = operation;
    }

    internal override void WriteTo(KindedBase item, BinaryWriter binaryWriter)
    {
        BooleanExpression expression = (BooleanExpression)item;
        new RegionNodeSerializer().WriteTo(expression.GetLeft(), binaryWriter);
        new RegionNodeSerializer().WriteTo(expression.GetRight(), binaryWriter);
    }
}
