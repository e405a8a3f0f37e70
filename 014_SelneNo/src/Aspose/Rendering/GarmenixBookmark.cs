/*
 * Holds a named bookmark at a point for rendering, passes it to a visitor only while the node is
 * visible, and tests its name against a prefix fetched from the string table.
 */
using System;
using System.Drawing;

namespace Aspose.Rendering
{
    [Serializable]
    internal sealed class GarmenixBookmark : GarmenixNode
    {
        private readonly string mName;
        private PointF mOrigin = PointF.Empty;

        public GarmenixBookmark(PointF origin, string name)
        {
            mOrigin = origin;
            mName = name;
        }

        public override void Accept(RenderVisitor visitor)
        {
            // Hidden bookmarks are skipped, so the visitor never receives them.
            if (IsVisible())
            {
                visitor.VisitBookmark(this);
            }
        }

        public PointF GetOrigin()
        {
            return mOrigin;
        }

        public void SetOrigin(PointF origin)
        {
            mOrigin = origin;
        }

        public string GetName()
        {
            return mName;
        }

        public bool HasReservedPrefix()
        {
            // StartsWith with a single string argument compares using the current culture.
            return mName.StartsWith(StringTable.GetString(1522541944));
        }
    }
}
