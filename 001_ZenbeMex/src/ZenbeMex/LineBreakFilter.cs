/*
 * Widens the base position match so that some line nodes also match, judged against the layout
 * node the linked shape provides.
 */
namespace ZenbeMex
{
    internal sealed class LineBreakFilter : DocumentPosition
    {
        private readonly LinkedShape linkedShape;

        internal LineBreakFilter(CellItem cell, LinkedShape shape) : base(cell) => this.linkedShape = shape;

        internal LinkedShape GetResolver() => this.linkedShape;

        protected override bool MatchesPosition(DocumentPosition position, StyledNode node)
        {
            if (base.MatchesPosition(position, node))
                return true;
            return this.IsLineInSameContainer(node);
        }

        private bool IsLineInSameContainer(StyledNode node)
        {
            if (node.adfc() != LayoutElementKinds.Line)
                return false;
            LayoutNode2 layoutNode = this.GetResolver().clew();
            // With no layout node from the shape, every line node matches; otherwise a line needs
            // clex() equal to that node's dhez() and must not be the layout node itself.
            if (layoutNode == null)
                return true;
            return (object) node.clex() == (object) layoutNode.dhez() && (object) layoutNode != (object) node;
        }
    }
}
