/*
 * Marks a fixed point. It always reports that it has content, but its Accept does nothing, so
 * visitors receive nothing from it.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZenbeMex
{
    internal sealed class PointAnchor : LayoutElement2
    {
        private readonly PointF m_location;

        public PointAnchor(PointF pos)
        {
            m_location = pos;
        }

        public PointF GetLocation()
        {
            return m_location;
        }

        public override bool HasContent()
        {
            return true;
        }

        public override void Accept(NodeVisitor path)
        {
        }
    }
}
