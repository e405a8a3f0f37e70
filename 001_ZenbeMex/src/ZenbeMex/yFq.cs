/*
 * Abstract curve base class over a field built from a list of reduction exponents. BuildField
 * checks m against a limit, then passes QF0.c either three or five exponents. Points come from an
 * x and y pair, or from x plus a one-bit selector through the root search in c. Coordinate systems
 * 5 and 6 store y in a rewritten form, so both paths handle them separately. Random elements are
 * m-bit draws from kFt.B.
 */
using System;

namespace ZenbeMex
{
	abstract class yFq
		: pFq
	{
		protected yFq(int m, int k1, int k2, int k3)
			: base(yFq.BuildField(m, k1, k2, k3))
		{
		}

		public static TFq d(int m, int[] ks, TFq x)
		{
			vF0 array = new vF0(x);
			array = array.E(m, ks);
			return array.N();
		}

		private static wF0 BuildField(int m, int k1, int k2, int k3)
		{
			int maxDegree = pFq.W(YFP.O(-744818781), 1142);
			if (m > maxDegree)
			{
				throw new System.ArgumentException(YFP.O(-744818807));
			}
			// When k2 and k3 are both zero the list is {0, k1, m}; otherwise it is {0, k1, k2, k3,
			// m}. For example m=163, k1=3, k2=6, k3=7 gives five entries.
			return QF0.c(((k2 | k3) == 0) ? new int[]
			{
				0,
				k1,
				m
			} : new int[]
			{
				0,
				k1,
				k2,
				k3,
				m
			});
		}

		public override rFq pFqiFX(TFq x, TFq y)
		{
			sFq xElement = this.pFqiFY(x);
			sFq yElement = this.pFqiFY(y);
			switch (this.pFqiFN())
			{
			case 5:
			case 6:
			{
				// For systems 5 and 6, an x that passes sFqiFT is accepted only if y passes the
				// pFqiFx check. Any other x has y rewritten from x.
				if (xElement.sFqiFT())
				{
					if (!yElement.sFqiFe().sFqiFj(this.pFqiFx()))
					{
						throw new System.ArgumentException();
					}
				}
				else
				{
					yElement = yElement.sFqiFO(xElement).sFqiFB(xElement);
				}
				break;
			}
			}
			return this.pFqiFj(xElement, yElement);
		}

		public override bool pFqiFM(TFq x)
		{
			return x != null && x.K3() >= 0 && x.Y3() <= this.pFqiFg();
		}

		public override sFq pFqiFT(MFJ random)
		{
			int m = this.pFqiFg();
			return this.pFqiFY(kFt.B(m, random));
		}

		public override sFq pFqiFK(MFJ random)
		{
			int m = this.pFqiFg();
			sFq first = this.pFqiFY(yFq.RandomNonZero(random, m));
			sFq second = this.pFqiFY(yFq.RandomNonZero(random, m));
			return first.sFqiFm(second);
		}

		protected override rFq pFqiFD(int yTilde, TFq x1)
		{
			sFq x = this.pFqiFY(x1);
			sFq y = null;
			if (x.sFqiFT())
			{
				y = this.pFqiFx().sFqiFY();
			}
			else
			{
				sFq beta = x.sFqiFe().sFqiFN().sFqiFm(this.pFqiFx()).sFqiFB(this.pFqiFl()).sFqiFB(x);
				sFq z = this.c(beta);
				if (z != null)
				{
					// The selector picks between z and sFqiFu of z, so that sFqiFK of the result
					// matches yTilde == 1.
					if (z.sFqiFK() != (yTilde == 1))
					{
						z = z.sFqiFu();
					}
					int coordinateSystem = this.pFqiFN();
					if (coordinateSystem == 5 || coordinateSystem == 6)
					{
						y = z.sFqiFB(x);
					}
					else
					{
						y = z.sFqiFm(x);
					}
				}
			}
			if (y == null)
			{
				throw new System.ArgumentException(YFP.O(-744818840));
			}
			return this.pFqiFj(x, y);
		}

		internal sFq c(sFq beta)
		{
			AFq betaF2m = (AFq)beta;
			bool fastTrace = betaF2m.AFqiFv();
			if (fastTrace && betaF2m.AFqiFc() != 0)
			{
				return null;
			}
			int m = this.pFqiFg();
			// Odd m tries a single candidate from AFqiFd. It is returned at once when fastTrace is
			// set; otherwise the check chain on r and beta must pass sFqiFT.
			if ((m & 1) != 0)
			{
				sFq r = betaF2m.AFqiFd();
				if (fastTrace || r.sFqiFe().sFqiFB(r).sFqiFB(beta).sFqiFT())
				{
					return r;
				}
				return null;
			}
			if (beta.sFqiFT())
			{
				return beta;
			}
			sFq zeroElement = this.pFqiFY(TFq.B);
			sFq z;
			sFq gamma;
			// Even m retries with a fresh m-bit TFq.i value until gamma fails sFqiFT. If w fails
			// sFqiFT after m-1 steps, no root exists and null is returned.
			do
			{
				sFq t = this.pFqiFY(TFq.i(m));
				z = zeroElement;
				sFq w = beta;
				for (int i = 1; i < m; i++)
				{
					sFq w2 = w.sFqiFe();
					z = z.sFqiFe().sFqiFB(w2.sFqiFm(t));
					w = w2.sFqiFB(beta);
				}
				if (!w.sFqiFT())
				{
					return null;
				}
				gamma = z.sFqiFe().sFqiFB(z);
			}
			while (gamma.sFqiFT());
			return z;
		}

		public virtual bool yFqiFt()
		{
			return this.ebf != null && this.ebg != null && this.ebe.sFqiFM() && (this.ebd.sFqiFT() || this.ebd.sFqiFM());
		}

		/// <summary>
		/// Repeats the draw until K3 is positive, excluding zero.
		/// </summary>
		private static TFq RandomNonZero(MFJ random, int m)
		{
			TFq value;
			do
			{
				value = kFt.B(m, random);
			}
			while (value.K3() <= 0);
			return value;
		}
	}
}
