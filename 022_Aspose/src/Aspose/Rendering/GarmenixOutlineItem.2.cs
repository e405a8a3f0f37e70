/*
 * Serializable leaf node for an outline entry with a fixed level and title and a movable origin;
 * it hands itself to a render visitor when aoqs() is true.
 */
using System.Drawing;

namespace Aspose.Rendering
{
    [System.Serializable]
    internal sealed class GarmenixOutlineItem : GarmenixNode
    {
        private readonly int mLevel;
        private readonly string mTitle;
        /// <summary>
        /// Level and title are fixed at construction, but the origin can still be changed through
        /// SetOrigin; the constructor always overwrites the Empty initializer.
        /// </summary>
        private PointF mOrigin = PointF.Empty;

        public GarmenixOutlineItem(PointF origin, int level, string title)
        {
            mOrigin = origin;
            mLevel = level;
            mTitle = title;
        }

        public override void Accept(GarmenixRenderVisitor visitor)
        {
            if (aoqs())
            {
                visitor.EnterOutlineItem(this);
            }
        }

        public PointF Origin()
        {
            return mOrigin;
        }

        public void SetOrigin(PointF origin)
        {
            mOrigin = origin;
        }

        public int Level()
        {
            return mLevel;
        }

        public string Title()
        {
            return mTitle;
        }
    }
}
