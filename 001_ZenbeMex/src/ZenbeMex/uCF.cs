/*
 * Walks the nodes between start and end and passes the font of each paragraph or inline to W with
 * the context, but only when that node has nothing at key 160. The static d builds an instance and
 * runs Check once, and Check hands each new node to CheckNode.
 */
namespace ZenbeMex
{
    internal sealed class uCF : t9
    {
        private uCF(Node start, Node end)
            : base(new RUF(start, end), true)
        { }

        internal static void d(Node start, Node end, ue context)
        {
            new uCF(start, end).Check(context);
        }

        private void Check(ue context)
        {
            Node previousNode = null;

            // Starts true, so the first call to e gets true; after that it is false only when the
            // node just seen is a Shape.
            bool showShapeContent = true;
            while (this.e(showShapeContent, false))
            {
                /// We don't show content for shape.
                showShapeContent = (this.s().NodeType != NodeType.Shape);

                // previousNode stops a node from being checked twice when s() stays the same
                // across passes.
                if (!this.L().N() && this.s() != previousNode)
                {
                    CheckNode(this.s(), context);

                    previousNode = this.s();
                }
            }
        }

        private static void CheckNode(Node node, ue context)
        {
            // Nodes other than paragraphs and inlines are skipped, so the casts in GetFont only
            // ever see those two kinds.
            if (IsFormattedNode(node) && !HasAttribute(node))
            {
                GetFont(node).W(context);
            }
        }

        private static bool IsFormattedNode(Node node)
        {
            if (node.NodeType == NodeType.Paragraph)
                return true;

            return (node as Inline) != null;
        }

        private static bool HasAttribute(Node node)
        {
            if (node.NodeType == NodeType.Paragraph)
                return ((Paragraph)node).P()[160] != null;

            Inline inline = node as Inline;
            return inline != null && inline.m()[160] != null;
        }

        private static Font GetFont(Node node)
        {
            // A paragraph gives its paragraph-break font, not the font of its runs.
            if (node.NodeType == NodeType.Paragraph)
                return ((Paragraph)node).ParagraphBreakFont;
            return ((Inline)node).Font;
        }
    }
}
