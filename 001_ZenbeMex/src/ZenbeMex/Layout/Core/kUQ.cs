/*
 * Builds an absolute-position tab stop from an AbsolutePositionTab by converting its alignment and
 * leader into TabAlignment and TabLeader values. It also keeps the tab's relative-to reference.
 * The constructor is private, so the static c is the only way to create one. Cloning copies the
 * alignment, the reference and the cUQiFHK value, then hands the clone to cUQiFAK.
 */
using System;
using ZenbeMex;
using ZenbeMex.Tables;

namespace ZenbeMex.Layout.Core
{
	internal sealed class kUQ : xUQ
	{
		private kUQ(TabAlignment alignment, IV relativeTo)
		{
			this.alignment = alignment;
			this.relativeTo = relativeTo;
		}

		internal static kUQ c(AbsolutePositionTab tab)
		{
			kUQ result = new kUQ(kUQ.ToTabAlignment(tab.t()), tab.B());
			// The leader is set after construction because the constructor takes only the
			// alignment and the reference.
			result.cUQiFwK(kUQ.ToTabLeader(tab.m()));
			return result;
		}

		internal override bool xUQiFc()
		{
			return true;
		}

		internal TabAlignment t()
		{
			return this.alignment;
		}

		internal IV n()
		{
			return this.relativeTo;
		}

		internal override cUQ cUQiFL3()
		{
			cUQ clone = new kUQ(this.alignment, this.relativeTo);
			clone.cUQiFwK(base.cUQiFHK());
			base.cUQiFAK(clone);
			return clone;
		}

		private static TabLeader ToTabLeader(KV leader)
		{
			switch (leader)
			{
			case KV.None:
				return TabLeader.None;
			case KV.Dots:
				return TabLeader.Dots;
			case KV.Line:
				return TabLeader.Line;
			case KV.MiddleDot:
				return TabLeader.MiddleDot;
			case KV.Dashes:
				return TabLeader.Dashes;
			default:
				// A KV value outside the five listed throws, so any new leader kind must be mapped
				// here.
				throw new InvalidOperationException(OFW.O(107924114));
			}
		}

		private static TabAlignment ToTabAlignment(TV alignment)
		{
			switch (alignment)
			{
			case TV.Left:
				return TabAlignment.Left;
			case TV.Right:
				return TabAlignment.Right;
			case TV.Center:
				return TabAlignment.Center;
			default:
				throw new InvalidOperationException(OFW.O(107924805));
			}
		}

		private readonly TabAlignment alignment;

		private readonly IV relativeTo;
	}
}
