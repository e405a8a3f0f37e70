/*
 * Builds the block array for a fill kind: the kind-specific block comes first, then a block
 * created with an empty name, then whatever BlockFactory.CreateBlocks(0) returns.
 */
using System.Collections.Generic;

[Label]
internal sealed class FillFactory
{
    public FillFactory()
    {
    }

    internal static ImageHeaderBase[] CreateFills(FillKind a)
    {
        List<ImageHeaderBase> list = new List<ImageHeaderBase>
        {
            CreateFill(a),
            BlockFactory.CreateBlock(string.Empty),
        };
        list.AddRange(BlockFactory.CreateBlocks(0));
        return list.ToArray();
    }

    /// <summary>
    /// Normal gives a black color block, Gradient a GradientOverlayOptions, and Pattern a
    /// LabelRecord carrying the name and id of a pattern created from a null source; any other kind
    /// throws PsdFormatException2 with the kind in its message.
    /// </summary>
    private static AbstractTagBlock CreateFill(FillKind a)
    {
        AbstractTagBlock aqj;
        switch (a)
        {
            case FillKind.Normal:
                aqj = new ColorResourceBlock(SelneNo.Color.Black);

                break;
            case FillKind.Gradient:
                aqj = new GradientOverlayOptions();
                break;
            case FillKind.Pattern:
                PsdPattern egh = PsdPattern.CreateFromSource(null);
                aqj = new LabelRecord(egh.GetName(), egh.GetId());
                break;
            default:
                throw new PsdFormatException2(StringTable.GetString(1522714919) + a + StringTable.GetString(1522704229));
        }

        return aqj;
    }
}
