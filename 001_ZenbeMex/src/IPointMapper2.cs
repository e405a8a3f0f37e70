/// <summary>
/// Maps a tree node and a big number to a tree node.
/// </summary>
internal interface IPointMapper2
{
    TreeNode4 MapPoint(TreeNode4 node, BigNumber2 value);
}
