/// <summary>
/// Returns node.d(), or null without calling it when node is null.
/// </summary>
internal static class NullSafeCall
{
    public static Node GetParentOrNull(Node node)
    {
        Node parent = null;
        if (node != null)
        {
            parent = node.d();
        }
        return parent;
    }
}
