/*
 * Serializable leaf node that records an outline entry's nesting level, its title and an origin
 * point. A visible item hands itself to the visitor's Visit call, and a hidden one is skipped.
 */
using System;
using System.Drawing;

namespace Aspose.Rendering
{
	[System.Serializable]
	internal sealed class GarmenixOutlineItem : GarmenixNode
	{
		private readonly int mLevel;
		private readonly string mTitle;
		/// <summary>
		/// Only the origin can change after construction; level and title stay fixed.
		/// </summary>
		private PointF mOrigin = PointF.Empty;

		public GarmenixOutlineItem(PointF origin, int level, string title)
		{
			mOrigin = origin;
			mLevel = level;
			mTitle = title;
		}

		public override void Accept(PlaceholderThree visitor)
        {
            if (IsVisible())
            {
                visitor.Visit(this);
            }
        }

		public PointF Origin()
		{
			return mOrigin;
		}

		public void Origin(PointF value)
		{
			mOrigin = value;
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
