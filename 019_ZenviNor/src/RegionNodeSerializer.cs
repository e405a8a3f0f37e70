/*
 * Writes a TaggedNode as its tag, cast to uint, followed by a body chosen by that tag. Rectangles
 * go to Vector4Serializer, paths to NestedWriter, and boolean combinations to PairRecordWriter5
 * configured with the matching operation. Each writer is created fresh per call and receives the
 * node's inner data.
 */
using System.IO;

internal sealed class RegionNodeSerializer : BinaryWritableBase
{
    #region abstract method implementations
    internal override void WriteTo(KindedBase innerData, BinaryWriter fileStream)
    {
        // Any other KindedBase fails this cast with InvalidCastException.
        TaggedNode baseRegion = (TaggedNode)innerData;

        // Write header        
        fileStream.Write((uint)baseRegion.GetTag());

        // Write body
        RegionNodeKind type = baseRegion.GetTag();
        // Empty, Infinite and any unlisted tag write only the 4-byte tag, with no body.
        switch (type)
        {
            case RegionNodeKind.RegionNodeDataTypeRect:
                new Vector4Serializer().WriteTo(baseRegion.GetInner(), fileStream);
                return;

            case RegionNodeKind.RegionNodeDataTypePath:
                new NestedWriter().WriteTo(baseRegion.GetInner(), fileStream);
                return;

            // And, Or, Xor, Exclude and Complement all use PairRecordWriter5 and differ only in
            // the operation passed to it.
            case RegionNodeKind.RegionNodeDataTypeAnd:
                new PairRecordWriter5(BooleanExpression.BooleanOperation.And).WriteTo(baseRegion.GetInner(), fileStream);
                return;

            case RegionNodeKind.RegionNodeDataTypeOr:
                new PairRecordWriter5(BooleanExpression.BooleanOperation.Or).WriteTo(baseRegion.GetInner(), fileStream);
                return;

            case RegionNodeKind.RegionNodeDataTypeXor:
                new PairRecordWriter5(BooleanExpression.BooleanOperation.Xor).WriteTo(baseRegion.GetInner(), fileStream);
                return;

            case RegionNodeKind.RegionNodeDataTypeExclude:
                new PairRecordWriter5(BooleanExpression.BooleanOperation.Exclude).WriteTo(baseRegion.GetInner(), fileStream);
                return;

            case RegionNodeKind.RegionNodeDataTypeComplement:
                new PairRecordWriter5(BooleanExpression.BooleanOperation.Complement).WriteTo(baseRegion.GetInner(), fileStream);
                return;
            case RegionNodeKind.RegionNodeDataTypeEmpty:
            case RegionNodeKind.RegionNodeDataTypeInfinite:
            default:
                break;
        }
    }
    #endregion
}
