/*
 * Maps the code in base.c to a display string and a measured width. BUYiFvK picks a raw width for
 * each code; GetAdjustedWidth passes it through BUYiFhK, and B stores that result in aos the first
 * time it is read. GetFullWidth adds OK() and uK() only while aos is zero. GetSymbolText throws
 * for any code it does not list.
 */
using System;
using ZenbeMex.Saving;
namespace ZenbeMex.Layout
{
	internal sealed partial class kUY : BUY
	{
		internal override int d
		{
			get
			{
				return bln;
			}
		}
		internal override int v
		{
			get
			{
				return 1;
			}
		}
		internal override int c
		{
			get
			{
				return 1;
			}
		}
		internal override string t
		{
			get
			{
				return this.GetSymbolText();
			}
		}
		internal override bool U
		{
			get
			{
				// False only for code 10785.
				return (base.c != 10785);
			}
		}
		internal int GetFullWidth()
		{
			if (aos == 0)
			{
				// When aos is zero, the adjusted width is recomputed here instead of being read
				// from B's stored value.
				return this.GetAdjustedWidth() + this.OK() + this.uK();
			}
			return FUciFz();
		}
		internal override int B
		{
			get
			{
				// int.MinValue means no width is stored yet. The first read stores the adjusted
				// width, and later reads return it without measuring again.
				if (int.MinValue == aos)
				{
					aos = this.GetAdjustedWidth();
				}
				return aos;
			}
		}
		internal override BUY BUYiFA3()
		{
			// The copy starts from the same code and is passed to BUYiFyK before it is returned.
			BUY clone = new kUY(base.c);
			BUYiFyK(clone);
			return clone;
		}
		internal override bool T
		{
			get
			{
				return gUciFn() != null && ((gUc)this).N().z3() && this.Yr((uUY)7);
			}
		}
		internal override bool K
		{
			get
			{
				if (gUciFn() == null)
				{
					return false;
				}
				// With gUciFn present, the result is true when N().z3() is false, or whenever the
				// code is 10782.
				return !((gUc)this).N().z3() || base.c == 10782;
			}
		}
		internal override bool O
		{
			get
			{
				return base.c == 10782;
			}
		}
		private string GetSymbolText()
		{
			switch (base.c)
			{
				// Codes 9238 and 11799 give the same text.
				case 9238:
					return yCx.O(111042250);
				case 11799:
					return yCx.O(111042250);
				case 11284:
					return yCx.O(110840575);
				case 11285:
					return yCx.O(110995208);
				case 10768:
					return yCx.O(110840518);
				case 10769:
					return yCx.O(110840529);
				case 10770:
					return yCx.O(110840536);
				case 10782:
					return yCx.O(110840483);
				case 10783:
					return yCx.O(110840490);
				case 10784:
					return yCx.O(110840501);
				case 9747:
				case 10785:
					return ZenbeMex.ControlChar.O;
				case 9752:
					return yCx.O(110840508);
				case 9753:
					return yCx.O(110840455);
				default:
					throw new System.InvalidOperationException(yCx.O(110840462));
			}
		}
		internal override int BUYiFvK()
		{
			int code = base.c;
			int width;
			switch (code)
			{
				case 10768:
					width = dr().dr().e3(yCx.O(110840575));
					break;
				case 10769:
					width = dr().dr().e3(yCx.O(110995208));
					break;
				case 10770:
					// Integer quarter of the text measured for 10768, for example 42 gives 10.
					width = dr().dr().e3(yCx.O(110840575)) / 4;
					break;
				case 9747:
					width = this.GetSpaceWidth();
					break;
				case 9752:
				case 9753:
				case 10783:
				case 10784:
					width = 0;
					break;
				case 10785:
					width = this.GetDefaultGlyphWidth();
					break;
				default:
					// Unlisted codes measure the text in base.n.
					width = dr().dr().e3(base.n);
					break;
			}
			return width;
		}
		private int GetAdjustedWidth()
		{
			return BUYiFhK(BUYiFvK(), 1);
		}
		internal override int BUYiFhK(int width, int count)
		{
			if (width == 0)
			{
				// Zero is returned at once, so the base adjustment only ever sees nonzero widths.
				return 0;
			}
			return base.BUYiFhK(width, count);
		}
		private int GetSpaceWidth()
		{
			bool measureNoBreakSpace = ((gUc)this).N().f3();
			bool hasNoBreakSpaceGlyph, useFullSpace;
			int width;
			if (measureNoBreakSpace)
			{
				hasNoBreakSpaceGlyph = dr().dr().V().d3().u(160, false);
				useFullSpace = dr().dr().j();
				if (hasNoBreakSpaceGlyph)
				{
					width = dr().dr().e3(ZenbeMex.ControlChar.NonBreakingSpace);
				}
				else
				{
					// Fallback width is I3() or half of it, for example 30 gives 15.
					width = useFullSpace ? dr().I3() : dr().I3() / 2;
				}
			}
			else
			{
				width = dr().dr().e3(ZenbeMex.ControlChar.O);
			}
			return width;
		}
		private int GetDefaultGlyphWidth()
		{
			if (!Lh.V(dr().dr().y()))
			{
				return dr().dr().g3(0);
			}
			// Zero whenever Lh.V accepts y().
			return 0;
		}
	}
}
