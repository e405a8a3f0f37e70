/*
 * Compares two AbsolutePositionTab nodes by fcdj, fcdl and fcdk and logs the pair. When any of the
 * three differs, it calls FieldContentMerger.InsertAfterClone with both tabs and cnpm(); equal
 * tabs change nothing.
 */
using ZenbeMex;

/// <summary>
/// Compares AbsolutePositionTab nodes.
/// </summary>
internal sealed class TabPositionComparer : NodeComparer
{
    internal TabPositionComparer(ComparerOptions options) : base(options)
    {
    }

    protected override void CompareNodes(Node first, Node second)
    {
        // Both casts throw InvalidCastException if a node is not an AbsolutePositionTab.
        AbsolutePositionTab firstTab = (AbsolutePositionTab)first;
        AbsolutePositionTab secondTab = (AbsolutePositionTab)second;

        DebugTrace.WriteLog(string.Format(StringTable2.Lookup(-2076784411), firstTab, secondTab));

        if ((firstTab.fcdj() != secondTab.fcdj()) || (firstTab.fcdl() != secondTab.fcdl()) || (firstTab.fcdk() != secondTab.fcdk()))
        {
            FieldContentMerger.InsertAfterClone(firstTab, secondTab, cnpm());
        }
    }
}
