/*
 * A Note-kind ila that takes its size values from its gla1RIk() container or from r(). It reports
 * its x() and y() neighbours only when they share the same gla1RIk(). d moves the note into Wla a
 * in one of two ways. It can merge into the adjacent note with the same Vka1RIi() through e.
 * Otherwise it leaves its old Wla and is spliced into a's chain on the side that b selects.
 */
using System.Collections.Generic;

internal sealed class Una : ila
{
	public Una()
	{
	}

	internal override foa gla1RIj()
	{
		return foa.Note;
	}

	internal override int gla1RIH()
	{
		return this.gla1RIk().gla1RIH();
	}

	internal override int gla1RIJ()
	{
		return this.gla1RIk().gla1RIJ();
	}

	internal void a()
	{
		bool flag = this.C();
		if (flag)
		{
			Wla wla = (Wla)this.gla1RIk();
			this.gla1RIQ(wla.f().O());
		}
		else
		{
			this.gla1RIQ(this.gla1RIv().O());
		}
	}

	internal override int gla1RIL()
	{
		bool l = this.l();
		int result;
		if (l)
		{
			result = 0;
		}
		else
		{
			result = this.r().gla1RII() + this.r().gla1RIL();
		}
		return result;
	}

	internal override int gla1RIK()
	{
		// The sum is stored through gla1RIS before the base value is read, so each call returns
		// figures based on the current r().
		base.gla1RIS(this.r().gla1RII() + this.r().gla1RIK());
		return base.gla1RIK();
	}

	internal override gla gla1RIu()
	{
		// A neighbour inside another container counts as absent, so traversal stays within one
		// gla1RIk().
		bool flag = this.x() != null;
		gla result;
		if (flag)
		{
			bool flag2 = this.x().gla1RIk() != this.gla1RIk();
			if (flag2)
			{
				result = null;
			}
			else
			{
				result = this.x();
			}
		}
		else
		{
			result = null;
		}
		return result;
	}

	internal override gla gla1RIv()
	{
		bool flag = this.y() != null;
		gla result;
		if (flag)
		{
			bool flag2 = this.y().gla1RIk() != this.gla1RIk();
			if (flag2)
			{
				result = null;
			}
			else
			{
				result = this.y();
			}
		}
		else
		{
			result = null;
		}
		return result;
	}

	internal override int hla1RIz()
	{
		return this.gla1RIk().hla1RIz();
	}

	internal override void hla1RIG(gla a, hla b)
	{
		// When a non-note node is inserted next to a Wla, the Wla's h() is used as the reference.
		// If the Wla is l() or its h() is in another Vka1RIi(), a new hla from gla1RIw() is
		// inserted, registered with the Wla and used instead.
		bool flag = a.gla1RIj() != foa.Note && b is Wla;
		if (flag)
		{
			Wla wla = (Wla)b;
			b = wla.h();
			bool flag2 = wla.l() || wla.h().Vka1RIi() != this.Vka1RIi();
			if (flag2)
			{
				hla hla = (hla)this.gla1RIw();
				this.Vka1RIi().cla1RIM(this, this.x(), hla, false);
				wla.hla1RIB(hla);
				b = hla;
			}
		}
		base.hla1RIG(a, b);
	}

	internal Una b()
	{
		return (Una)this.x();
	}

	internal Una c()
	{
		return (Una)this.y();
	}

	internal void d(Wla a, bool b)
	{
		// With b true, the note merges into b() (its x() neighbour) when that note shares this
		// Vka1RIi(); with b false, c() (its y()) is used the same way. If neither applies and a is
		// already the container, nothing changes.
		bool flag = b && this.b() != null && this.b().Vka1RIi() == this.Vka1RIi();
		if (flag)
		{
			this.e(this.b(), true);
		}
		else
		{
			bool flag2 = !b && this.c() != null && this.c().Vka1RIi() == this.Vka1RIi();
			if (flag2)
			{
				this.e(this.c(), false);
			}
			else
			{
				bool flag3 = this.gla1RIk() == a;
				if (!flag3)
				{
					Wla wla = (Wla)this.gla1RIk();
					this.gla1RIk().hla1RIF(this, true);
					this.gla1RIt((Rpa)1);
					bool flag4 = this.c() != null;
					if (flag4)
					{
						this.c().Z(this.b());
					}
					bool flag5 = this.b() != null;
					if (flag5)
					{
						this.b().aa(this.c());
					}
					Una una;
					Una y;
					if (b)
					{
						// With b true, una is the old Wla's i(), or this note's c() when i() is
						// null. y is a's h(), falling back to I().q(). If both are the same note,
						// y is dropped so that note does not sit on both sides.
						una = ((wla.i() != null) ? wla.i() : this.c());
						y = a.h();
						bool flag6 = a.h() == null && a.I() != null;
						if (flag6)
						{
							y = (Una)a.I().q();
						}
						bool flag7 = y == una;
						if (flag7)
						{
							y = null;
						}
					}
					else
					{
						una = a.i();
						bool flag8 = a.i() == null && a.J() != null;
						if (flag8)
						{
							una = (Una)a.J().r();
						}
						bool flag9 = una != null;
						if (flag9)
						{
							y = una.b();
						}
						else
						{
							y = ((wla.h() != null) ? wla.h() : this.b());
						}
						bool flag10 = y == una;
						if (flag10)
						{
							una = null;
						}
					}
					// Both links are cleared before the new ones are set, and each new neighbour
					// is pointed back at this note.
					this.aa(null);
					this.Z(null);
					this.aa(una);
					bool flag11 = una != null;
					if (flag11)
					{
						una.Z(this);
					}
					this.Z(y);
					bool flag12 = y != null;
					if (flag12)
					{
						y.aa(this);
					}
					a.gla1RIt((Rpa)3);
					bool flag13 = b;
					if (flag13)
					{
						a.D(this);
						bool flag14 = a.r() == null;
						if (flag14)
						{
							a.E(this);
						}
					}
					else
					{
						a.E(this);
						bool flag15 = a.q() == null;
						if (flag15)
						{
							a.D(this);
						}
					}
					this.gla1RIm(a);
				}
			}
		}
	}

	internal void e(Una a, bool b)
	{
		// Calls p(a) on every gla from K(null, null), going backwards when b is true and forwards
		// otherwise.
		IList<gla> list = this.K(null, null);
		bool flag = b;
		if (flag)
		{
			for (int i = list.Count - 1; i >= 0; i--)
			{
				list[i].p(a);
			}
		}
		else
		{
			for (int j = 0; j < list.Count; j++)
			{
				list[j].p(a);
			}
		}
	}
}
