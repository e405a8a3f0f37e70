/*
 * Models a single-character layout item whose text, width and flags depend on its character code
 * base.c. t maps the code to a string through GetText. Widths start in cUQiFtK, which picks a
 * measurement for each code: an M3 measure, zero, the space width or the placeholder width.
 * cUQiFWK then keeps a zero raw width at zero instead of applying the base adjustment. B caches
 * the adjusted width in cux, with int.MinValue marking it unset.
 */
using System;
using ZenbeMex;
using ZenbeMex.Shaping;

namespace ZenbeMex.Layout.Core
{
	internal sealed partial class lUQ : cUQ
	{
		internal override int d
		{
			get
			{
				return dgw;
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
				return this.GetText();
			}
		}

		internal override bool U
		{
			get
			{
				// U is false only for code 10785.
				return base.c != 10785;
			}
		}

		internal int GetFullWidth()
		{
			// Any nonzero cux, including the int.MinValue unset marker, defers to oU7iFz; only a
			// zero cux sums the adjusted width with gK and eK.
			return (cux != 0) ? oU7iFz() : (this.GetAdjustedWidth() + base.gK() + this.eK());
		}

		internal override int B
		{
			get
			{
				// The first read stores GetAdjustedWidth, so later reads skip the measurement.
				if (int.MinValue == cux)
				{
					cux = this.GetAdjustedWidth();
				}
				return cux;
			}
		}

		internal override cUQ cUQiFL3()
		{
			// The clone receives only the character code here; any further copying happens in
			// cUQiFAK.
			cUQ clone = new lUQ(base.c);
			base.cUQiFAK(clone);
			return clone;
		}

		internal override bool T
		{
			get
			{
				return base.xU7iFn() != null && ((xU7)this).N().S3() && this.Kr(bUQ.Hidden);
			}
		}

		internal override bool K
		{
			get
			{
				// Code 10782 satisfies K whenever xU7iFn is non-null, whatever S3 returns.
				return base.xU7iFn() != null && (!((xU7)this).N().S3() || base.c == 10782);
			}
		}

		internal override bool O
		{
			get
			{
				return base.c == 10782;
			}
		}

		private string GetText()
		{
			int c = base.c;
			switch (c)
			{
			// 9238 and 11799 share one string, and 9747 and 10785 both render as ControlChar.O.
			case 9238:
			case 11799:
				return OFW.O(107711836);
			case 9250:
				return OFW.O(107934466);
			case 11284:
				return OFW.O(107924017);
			case 11285:
				return OFW.O(107528123);
			case 10768:
				return OFW.O(107924024);
			case 10769:
				return OFW.O(107924163);
			case 10770:
				return OFW.O(107924170);
			case 10782:
				return OFW.O(107924189);
			case 10783:
				return OFW.O(107924196);
			case 10784:
				return OFW.O(107923479);
			case 9747:
			case 10785:
				return ControlChar.O;
			case 9752:
				return OFW.O(107924207);
			case 9753:
				return OFW.O(107924214);
			case 9251:
			{
				kk settings = this.tr().tr().U();
				// Yields ControlChar.M only when nK holds, RK().M() is false and OJ.d accepts p3
				// with 17; otherwise ControlChar.Y.
				bool flag = ((xU7)this).N().nK() && !settings.RK().M() && OJ.d(this.tr().p3(), 17);
				if (!flag)
				{
					return ControlChar.Y;
				}
				return ControlChar.M;
			}
			default:
				// Any code not listed throws, so each new code must be given its text here.
				throw new InvalidOperationException(OFW.O(107924217));
			}
		}

		internal override int cUQiFtK()
		{
			int c = base.c;
			int result;
			switch (c)
			{
			case 10768:
				result = this.tr().tr().M3(OFW.O(107924017));
				break;
			case 10769:
				result = this.tr().tr().M3(OFW.O(107528123));
				break;
			case 10770:
				// A quarter of the width measured for the 10768 string, using integer division;
				// for example, 402 gives 100.
				result = this.tr().tr().M3(OFW.O(107924017)) / 4;
				break;
			case 9747:
				result = this.GetSpaceWidth();
				break;
			case 9752:
			case 9753:
			case 10783:
			case 10784:
				// These four codes take no width.
				result = 0;
				break;
			case 10785:
				result = this.GetPlaceholderWidth();
				break;
			default:
				// Every other code measures its string n through M3.
				result = this.tr().tr().M3(base.n);
				break;
			}
			return result;
		}

		private int GetAdjustedWidth()
		{
			return this.cUQiFWK(this.cUQiFtK(), 1);
		}

		internal override int cUQiFWK(int d, int v)
		{
			// A zero raw width returns zero without going through the base adjustment.
			return (d != 0) ? base.cUQiFWK(d, v) : 0;
		}

		private int GetSpaceWidth()
		{
			bool flag = ((xU7)this).N().w3();
			int result;
			if (flag)
			{
				bool flag2 = this.tr().tr().U().B3().g(160, false);
				bool flag3 = this.tr().tr().p();
				if (flag2)
				{
					result = this.tr().tr().M3(ControlChar.NonBreakingSpace);
				}
				else
				{
					result = (flag3 ? this.tr().F3() : this.tr().F3() / 2);
				}
			}
			else
			{
				result = this.tr().tr().M3(ControlChar.O);
			}
			return result;
		}

		private int GetPlaceholderWidth()
		{
			// The width is zero when vW.j accepts r(), otherwise Y3(0).
			return vW.j(this.tr().tr().r()) ? 0 : this.tr().tr().Y3(0);
		}
	}
}
