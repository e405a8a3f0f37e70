/*
 * Serializable composite render node that holds an arbitrary tag object. A visitor sees its
 * children only between matching start and end calls.
 */
using System;

namespace Aspose.Rendering
{		
	[System.Serializable]
	internal class GarmenixGroup : GarmenixCompositeNode
	{
		private object mTag;
		public GarmenixGroup()
		{
		}

		public override void Accept(PlaceholderThree visitor)
        {
            // If VisitStart returns false, the children and VisitEnd are both skipped; a hidden
            // group is skipped entirely.
            if (IsVisible() && visitor.VisitStart(this))
            {
                base.Accept(visitor);
                visitor.VisitEnd(this);
            }
        }

		public object Tag() 
		{
			return mTag;
		}

		public void Tag(object value) 
		{
			this.mTag = value;
		}

	}

}
