/*
 * Runs a one-shot calculation over the Ucb entries returned by adb.ja(); the static i builds an
 * instance and returns j's boolean. The constructor reads its flags from the Ipa once, gets a base
 * value from o, and wraps everything in an adb, which every later step reads and changes through
 * C(). j gets an amount from q, lets H() replace it when adb.w() is true, and passes it to adb.ha
 * with field f. q sets f through A, and the helper loops r, s, t, u and v push values into each
 * entry.
 */
using ZenbeMex;

internal sealed class Uka
{
	internal static bool i(Ipa a, Scb b, int[] c)
	{
		Uka uka = new Uka(a, b, c);
		return uka.j();
	}

	private Uka(Ipa a, Scb b, int[] c)
	{
		this.a = a.S();
		this.b = a.Vka1RIe().Gla1RIp() == StoryType.Textbox;
		this.c = a.w().C().e() != null;
		this.e = a.m().Ta();
		this.g = c;
		this.d = a.m().qc();
		int b2 = o(a);
		bool c2 = a.m().Ua();
		this.h = new adb(b, c2, b2, 0, a.v().L(), Ag.za(a.v().t()), Ag.za(a.v().u()));
	}

	private bool j()
	{
		int num = this.C().y();
		// q always runs, even when w() replaces its result, because it also sets f and updates the
		// entries before ha reads f.
		int num2 = this.q(num);
		if (this.C().w())
		{
			num2 = this.C().H();
		}
		this.C().ha(num2, this.w());
		return this.C().x();
	}

	/// <summary>
	/// Picks a base by the container's foa. Cell uses gla1RIJ() and TextBox uses y(), each passed
	/// through Ag.za. HeaderFooter uses the y() of the aoa found by p, or a.v().v() when p finds
	/// none. Every other kind uses a.v().v(). a.v().w() is then added; for example, a base of 100
	/// with w() of 20 returns 120.
	/// </summary>
	internal static int o(Ipa a)
	{
		ila ila = a.w().C().d();
		foa foa = ila.gla1RIj();
		int num;
		switch (foa)
		{
		case foa.Cell:
			num = Ag.za(ila.gla1RIJ());
			break;
		case foa.HeaderFooter:
		{
			aoa aoa = Uka.p((Ema)ila);
			if (aoa != null)
			{
				num = Ag.za(((hla)aoa).y());
			}
			else
			{
				num = a.v().v();
			}
			break;
		}
		default:
			if (foa != foa.TextBox)
			{
				num = a.v().v();
			}
			else
			{
				num = Ag.za(ila.y());
			}
			break;
		}
		int result = num + a.v().w();
		return result;
	}

	/// <summary>
	/// Returns null when a.x() is null or no Nna in the u() chain yields a Gla for the story type.
	/// Otherwise it rescans every Nna up to and including the found one, following at most three
	/// aoa through v() for each. It keeps an aoa that starts at that Nna and has the same story
	/// type; a later match overwrites an earlier one, so the last match wins.
	/// </summary>
	private static aoa p(Ema a)
	{
		bool bc = a.o();
		aoa aoa = a.x();
		if (aoa == null)
		{
			return null;
		}
		StoryType story = Gma.f(aoa, bc);
		Nna nna = aoa.M();
		while (nna != null)
		{
			if (nna.G() != null)
			{
				Gla gla = nna.G().b(null, story, false);
				bool flag = gla != null;
				if (flag)
				{
					break;
				}
			}
			nna = nna.u();
		}
		if (nna == null)
		{
			return null;
		}
		aoa aoa2 = null;
		Nna b = nna.u();
		for (Nna nna2 = aoa.M(); nna2 != b; nna2 = nna2.u())
		{
			aoa aoa3 = nna2.j();
			for (int i = 0; i < 3; i++)
			{
				if (aoa3.M() == nna2)
				{
					StoryType storyType = Gma.f(aoa3, bc);
					bool flag2 = story == storyType;
					if (flag2)
					{
						aoa2 = aoa3;
						break;
					}
				}
				aoa3 = aoa3.v();
				bool flag3 = aoa3 == null;
				if (flag3)
				{
					break;
				}
			}
		}
		return aoa2;
	}

	/// <summary>
	/// Returns a plus an amount chosen from three tiers, and stores R()+J() in f (P() in the last
	/// tier). Tier one: with F()=100, H()=10, L()=30 and N()=20, the sum 50 is below 90 and L() is
	/// positive. S then receives 70 and 30, and 20 is added to a first.
	/// </summary>
	private int q(int a)
	{
		int num = a;
		int num2 = this.C().R() + this.C().J();
		this.A(num2);
		int num3 = this.C().F() - this.C().H();
		int num4 = this.C().L() + this.C().N();
		if (num4 < num3)
		{
			bool flag = this.C().L() > 0;
			int num5;
			int a2;
			if (flag)
			{
				num5 = num3 - this.C().N();
				a2 = this.C().L();
				num += this.C().N();
			}
			else
			{
				num5 = num3;
				a2 = this.C().N();
			}
			num += this.C().S(num5, a2, flag);
		}
		else
		{
			// Tier two applies while R()+J() is below F(). r and L()-M() are used when M()+N() is
			// below F()-H(); otherwise s and N()-O() are used.
			bool flag2 = num2 < this.C().F();
			if (flag2)
			{
				bool flag3 = this.C().M() + this.C().N() < num3;
				int a3;
				int a4;
				if (flag3)
				{
					this.r();
					a3 = this.C().M() + this.C().N() + this.C().H();
					a4 = this.C().L() - this.C().M();
				}
				else
				{
					this.s();
					a3 = this.C().M() + this.C().O() + this.C().H();
					a4 = this.C().N() - this.C().O();
				}
				num += this.C().T(a4, a3, this.C().F(), false);
			}
			else
			{
				this.t();
				num = num2;
				bool flag4 = this.x(num2);
				if (flag4)
				{
					// The B() value read before fa is passed to T and restored through V(num6)
					// after u.
					int num6 = this.C().B();
					this.C().fa(this.v());
					int num7 = num2 - this.C().P();
					num = this.C().T(num7, this.C().P(), num6, true);
					this.u();
					this.C().V(num6);
					this.A(this.C().P());
				}
			}
		}
		return num;
	}

	private void r()
	{
		for (int i = 0; i < this.y().e(); i++)
		{
			Ucb ucb = this.y()[i];
			bool flag = ucb.w() || ucb.y();
			if (!flag)
			{
				ucb.g().j(ucb.j());
			}
		}
	}

	/// <summary>
	/// For each entry whose p() is below the element at the same index of the constructor's int[],
	/// calls g().i with that element. It then adds p(), read after that call, to the total. The
	/// array needs at least as many elements as there are entries.
	/// </summary>
	private int v()
	{
		int num = 0;
		for (int i = 0; i < this.y().e(); i++)
		{
			Ucb ucb = this.y()[i];
			int num2 = this.B()[i];
			bool flag = ucb.p() < num2;
			if (flag)
			{
				ucb.g().i(num2);
			}
			num += ucb.p();
		}
		this.C().P();
		return num;
	}

	private void s()
	{
		for (int i = 0; i < this.y().e(); i++)
		{
			Ucb ucb = this.y()[i];
			bool flag = ucb.y();
			if (flag)
			{
				ucb.s(ucb.q());
				ucb.g().i(ucb.q());
			}
		}
	}

	private void t()
	{
		for (int i = 0; i < this.y().e(); i++)
		{
			this.y()[i].s(this.y()[i].q());
		}
	}

	private void u()
	{
		for (int i = 0; i < this.y().e(); i++)
		{
			this.y()[i].g().j(this.y()[i].p());
		}
	}

	/// <summary>
	/// Allows recalculation only when e and b are both unset, c is not set together with d at most
	/// 11, and B() is below a. Either flag a must be set or F() must not exceed B().
	/// </summary>
	private bool x(int a)
	{
		bool n = this.n();
		bool result;
		if (n)
		{
			result = false;
		}
		else
		{
			bool l = this.l();
			if (l)
			{
				result = false;
			}
			else
			{
				bool flag = this.m() && (int)this.z() <= 11;
				if (flag)
				{
					result = false;
				}
				else
				{
					result = (this.C().B() < a && (this.k() || this.C().F() <= this.C().B()));
				}
			}
		}
		return result;
	}

	private Scb y()
	{
		return this.C().ja();
	}

	private bool k()
	{
		return this.a;
	}

	private bool l()
	{
		return this.b;
	}

	private bool m()
	{
		return this.c;
	}

	private gva z()
	{
		return this.d;
	}

	private bool n()
	{
		return this.e;
	}

	private int w()
	{
		return this.f;
	}

	private void A(int a)
	{
		this.f = a;
	}

	private int[] B()
	{
		return this.g;
	}

	private adb C()
	{
		return this.h;
	}

	private readonly bool a;

	private readonly bool b;

	private readonly bool c;

	private readonly gva d;

	private readonly bool e;

	private int f;

	private readonly int[] g;

	private readonly adb h;
}
