/*
 * Keeps one Epa per Gla while Qoa nodes are added and removed, and links shape nodes (vpa) at the
 * end. f finds the target Gla of an spa and caches it in spa.a. g then creates or reuses that
 * Gla's Epa, forwards the nodes, registers qualifying bpa in the Tla's U() map, and sorts shape
 * nodes into d or e by markup language. j reverses this through k and n. q calls l on every Epa,
 * links the shapes in r and s, and drops the dictionary so that later calls start a new one.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;

internal sealed partial class Ula
{
	internal Ula(Tla a)
	{
		this.a = new moa();
		this.d = new gf<vpa>();
		this.e = new gf<vpa>();
		this.b = a;
	}

	internal void f(spa a, Qoa b)
	{
		Gla gla = a.a;
		bool flag = gla == null;
		if (flag)
		{
			gla = this.B(a);
			a.a = gla;
		}
		this.g(gla, a.f(), b);
	}

	internal void g(Gla a, Qoa b, Qoa c)
	{
		Epa epa = this.C(a);
		epa.f(b, c);
		this.h(c);
		this.i(c);
	}

	private void h(Qoa a)
	{
		// Only a bpa whose Qoa1RIvb() is (Pna)2 and that is not nested under an Hma (see p) is
		// registered, keyed by its H() FieldChar.
		bool flag = a is bpa && a.Qoa1RIvb() == (Pna)2 && !Ula.p(a);
		if (flag)
		{
			bpa bpa = (bpa)a;
			this.x().U()[bpa.H()] = a;
		}
	}

	private void i(Qoa a)
	{
		// Only nodes with c 25604 are treated as vpa. Those whose t() is not a Shape are ignored;
		// Vml shapes go to d and all others go to e.
		bool flag = a.c != 25604;
		if (!flag)
		{
			vpa vpa = (vpa)a;
			Shape shape = vpa.t() as Shape;
			bool flag3 = shape == null;
			if (!flag3)
			{
				bool flag4 = shape.MarkupLanguage == ShapeMarkupLanguage.Vml;
				if (flag4)
				{
					this.d.Ye1RIa(vpa);
				}
				else
				{
					this.e.Ye1RIa(vpa);
				}
			}
		}
	}

	internal void j(Qoa a)
	{
		this.k(a);
		Epa epa = this.C(a.Vka1RIe());
		epa.i(a);
	}

	private void k(Qoa a)
	{
		bool flag = a is bpa;
		if (flag)
		{
			bpa bpa = (bpa)a;
			bool flag2 = bpa.Qoa1RIvb() == (Pna)2;
			if (flag2)
			{
				FieldChar kc = bpa.H();
				// The key is removed only when sh.a returns this exact node for it, so a different
				// node stored under the same FieldChar stays.
				bool flag3 = sh.a<FieldChar, Qoa>(this.x().U(), kc) == a;
				if (flag3)
				{
					this.x().U().Remove(kc);
				}
			}
		}
		// When the story's Gla1RIr() and the node's K() are both true, removal cascades: an fpa
		// triggers D, and a Toa whose c passes Bpa.p has its aoa links cleared through E.
		bool flag4 = a.Vka1RIe().Gla1RIr() && a.K();
		if (flag4)
		{
			bool flag5 = a is fpa;
			if (flag5)
			{
				Ula.D(a.Qoa1RIRb());
			}
			else
			{
				bool flag6 = a is Toa && Bpa.p(a.c);
				if (flag6)
				{
					Ula.E((Nna)a.Zb().X());
				}
			}
		}
		Ula.l(a);
		bool flag7 = a.c == 25604;
		if (flag7)
		{
			this.n((vpa)a);
		}
	}

	private static void l(Qoa a)
	{
		bool flag = a is Voa && a.K() && ((Voa)a).f();
		if (flag)
		{
			Ula.D(a.Qoa1RIRb());
		}
	}

	/// <summary>
	/// Detaches a vpa: it leaves both shape lists, and the FieldChar keys from o leave the U() map.
	/// If it has neighbours, any xoa from G(false) is moved and released, the two neighbours are
	/// pointed at each other, and a's own links are cleared.
	/// </summary>
	private void n(vpa a)
	{
		bool flag = this.d.Ye1RIb(a);
		if (flag)
		{
			this.d.Ye1RIc(a);
		}
		bool flag2 = this.e.Ye1RIb(a);
		if (flag2)
		{
			this.e.Ye1RIc(a);
		}
		List<FieldChar> list = Ula.o(a);
		for (int i = 0; i < list.Count; i++)
		{
			this.x().U().Remove(list[i]);
		}
		bool flag3 = a.K();
		if (flag3)
		{
			Ula.m(a);
		}
		bool flag4 = a.v() != null || a.u() != null;
		if (flag4)
		{
			xoa xoa = a.G(false);
			bool flag5 = xoa != null;
			if (flag5)
			{
				// When xoa is not l(), its gla chain is moved onto I() if x() is set, or onto J()
				// otherwise, and each node is repointed through gla1RIm.
				bool flag6 = !xoa.l();
				if (flag6)
				{
					bool flag7 = ((gla)xoa).x() != null;
					if (flag7)
					{
						bool flag8 = xoa.I().r() == null;
						if (flag8)
						{
							xoa.I().E(xoa.r());
						}
						xoa.I().D(xoa.q());
						for (gla gla2 = xoa.q(); gla2 != null; gla2 = gla2.gla1RIu())
						{
							gla2.gla1RIm(xoa.I());
						}
						((gla)xoa).x().gla1RIt((Rpa)5);
					}
					else
					{
						bool flag9 = xoa.J().q() == null;
						if (flag9)
						{
							xoa.J().D(xoa.q());
						}
						xoa.J().E(xoa.r());
						for (gla gla3 = xoa.r(); gla3 != null; gla3 = gla3.gla1RIv())
						{
							gla3.gla1RIm(xoa.J());
						}
						((gla)xoa).y().gla1RIt((Rpa)5);
					}
					xoa.Vka1RIe().Vka1RIc(false);
				}
				xoa.gla1RIg();
				a.E(null);
			}
			bool flag10 = a.u() != null;
			if (flag10)
			{
				a.u().y(a.v());
			}
			bool flag11 = a.v() != null;
			if (flag11)
			{
				a.v().x(a.u());
			}
			a.x(null);
			a.y(null);
		}
	}

	private static void m(Qoa a)
	{
		Qpa qpa = null;
		Qka qka = noa.l(a);
		Qka qka2 = qka;
		if (qka2 != (Qka)3)
		{
			if (qka2 == (Qka)4)
			{
				jla jla = (jla)a.gla1RIG(foa.Cell);
				bool flag = jla != null;
				if (flag)
				{
					qpa = jla.t(false);
				}
			}
		}
		else
		{
			aoa aoa = ((gla)a).ba();
			bool flag2 = aoa != null;
			if (flag2)
			{
				qpa = aoa.Q(false);
			}
		}
		bool flag3 = qpa != null;
		if (flag3)
		{
			qpa.s(a);
		}
	}

	/// <summary>
	/// Returns an empty list when the vpa has no zoa.
	/// </summary>
	private static List<FieldChar> o(vpa a)
	{
		zoa zoa = a.Qoa1RIPb(false);
		List<FieldChar> list = new List<FieldChar>();
		bool flag = zoa != null;
		if (flag)
		{
			IList<IList<bpa>> list2 = Tla.pa(zoa);
			for (int i = 0; i < list2.Count; i++)
			{
				IList<bpa> list3 = list2[i];
				for (int j = 0; j < list3.Count; j++)
				{
					bpa bpa = list3[j];
					bool flag2 = fha.e(bpa.G());
					if (flag2)
					{
						list.Add(bpa.H());
					}
				}
			}
		}
		return list;
	}

	private static bool p(Qoa a)
	{
		Gla gla = a.Vka1RIe();
		while (gla is zoa)
		{
			gla = ((zoa)gla).c().Vka1RIe();
		}
		return gla is Hma;
	}

	internal void q()
	{
		// Does nothing when no Epa exists. The Epa of x().z() gets l() first, and the loop skips
		// it by reference so it is not called twice.
		bool flag = !this.A();
		if (!flag)
		{
			Epa epa = sh.a<Gla, Epa>(this.c, (Gla)this.x().z());
			bool flag2 = epa != null;
			if (flag2)
			{
				epa.l();
			}
			foreach (Epa epa2 in this.c.Values)
			{
				bool flag3 = epa2 != null && epa != epa2;
				if (flag3)
				{
					epa2.l();
				}
			}
			this.r();
			this.s();
			// After this, A() is false and y does nothing, until C creates a new dictionary.
			this.c = null;
		}
	}

	/// <summary>
	/// One map holds either a vpa or an int per key. Each shape is stored under H(), and a shape
	/// whose L() target is absent stores its own H() under that L(), so the target can find it
	/// later. For example, shape 1 with L()=2 stores sf[2]=1. Shape 2 then reads the int 1 and
	/// fetches vpa 1, and the pair is linked as vpa1.y(vpa2) and vpa2.x(vpa1). An L() of 0 stores
	/// nothing.
	/// </summary>
	private void r()
	{
		sf<object> sf = new sf<object>();
		foreach (vpa vpa in this.d)
		{
			Shape shape = (Shape)vpa.t();
			object obj = sf[shape.H()];
			bool flag = obj is int;
			if (flag)
			{
				vpa vpa2 = (vpa)sf[(int)obj];
				vpa2.y(vpa);
				vpa.x(vpa2);
			}
			bool flag2 = !(obj is Qoa);
			if (flag2)
			{
				sf[shape.H()] = vpa;
			}
			obj = sf[shape.L()];
			bool flag3 = obj != null;
			if (flag3)
			{
				vpa vpa3 = (vpa)obj;
				vpa3.x(vpa);
				vpa.y(vpa3);
			}
			else
			{
				bool flag4 = shape.L() != 0;
				if (flag4)
				{
					sf[shape.L()] = shape.H();
				}
			}
		}
	}

	private void s()
	{
		// Groups the non-Vml shapes that pass zb() under M() when M() is positive, or under N()
		// otherwise. Within a group each shape is keyed by O(), or by int.MinValue when M() is
		// positive. Neighbours in hf.q order are then chained, and a group of one gets no links.
		sf<hf<vpa>> sf = new sf<hf<vpa>>();
		foreach (vpa vpa in this.e)
		{
			Shape shape = (Shape)vpa.t();
			bool flag = shape.zb();
			if (flag)
			{
				int num = (shape.M() > 0) ? shape.M() : shape.N();
				bool flag2 = !sf.s(num);
				if (flag2)
				{
					sf.p(num, new hf<vpa>());
				}
				hf<vpa> hf = sf[num];
				hf[(shape.M() > 0) ? int.MinValue : shape.O()] = vpa;
			}
		}
		foreach (hf<vpa> hf2 in sf.D())
		{
			bool flag3 = hf2.w() > 1;
			if (flag3)
			{
				for (int i = 0; i < hf2.w() - 1; i++)
				{
					vpa vpa2 = hf2.q(i);
					vpa vpa3 = hf2.q(i + 1);
					vpa2.y(vpa3);
					vpa3.x(vpa2);
				}
			}
		}
	}

	internal void u(aoa a)
	{
		// q runs first, so its l() calls and shape linking happen before j is applied to the main
		// Gla.
		this.q();
		((Gla)this.x().z()).j(a);
		this.z(StoryType.Footnotes);
		this.z(StoryType.Endnotes);
		this.z(StoryType.Comments);
	}

	internal moa v()
	{
		return this.a;
	}

	internal void w(int a)
	{
		this.a.c(a);
	}

	internal void t()
	{
		this.a.d();
	}

	internal Tla x()
	{
		return this.b;
	}

	internal void y(Gla a)
	{
		bool flag = this.c == null;
		if (!flag)
		{
			Epa epa = sh.a<Gla, Epa>(this.c, a);
			bool flag2 = epa != null;
			if (flag2)
			{
				epa.m();
			}
		}
	}

	private void z(StoryType a)
	{
		Gla gla = this.x().J(a, false);
		bool flag = gla != null;
		if (flag)
		{
			gla.Vka1RIc(true);
		}
	}

	private bool A()
	{
		return this.c != null;
	}

	private Gla B(spa a)
	{
		// A Gla already owned by f() is used first. Otherwise the story type picks the Tla's
		// story; Textbox and header/footer types pass g() to Mc.b and then create the story with
		// true. Unlisted types throw.
		bool flag = a.f() != null && a.f().Vka1RIe() != null;
		if (flag)
		{
			return a.f().Vka1RIe();
		}
		switch (a.h())
		{
		case StoryType.MainText:
			return this.x().z();
		case StoryType.Comments:
			return this.x().C();
		case StoryType.Footnotes:
			return this.x().A();
		case StoryType.Endnotes:
			return this.x().B();
		case StoryType.Textbox:
			Mc.b(a.g(), "cannotEndInsertOnPart");
			return a.g().Qoa1RIPb(true);
		case StoryType.EvenPagesHeader:
		case StoryType.PrimaryHeader:
		case StoryType.EvenPagesFooter:
		case StoryType.PrimaryFooter:
		case StoryType.FirstPageHeader:
		case StoryType.FirstPageFooter:
			Mc.b(a.g(), "cannotEndInsertOnPart");
			return a.g().Qoa1RINb().b(this.x(), a.h(), true);
		case StoryType.FootnoteSeparator:
		case StoryType.FootnoteContinuationSeparator:
		case StoryType.FootnoteContinuationNotice:
		case StoryType.EndnoteSeparator:
		case StoryType.EndnoteContinuationSeparator:
		case StoryType.EndnoteContinuationNotice:
			return this.x().ca()[a.h()];
		default:
			throw new InvalidOperationException("Unsupported StoryType detected during MarkupState initialization");
		}
	}

	private Epa C(Gla a)
	{
		// The dictionary is recreated on first use after q clears it, so each Gla has one Epa
		// until the next q.
		bool flag = this.c == null;
		if (flag)
		{
			this.c = new Dictionary<Gla, Epa>();
		}
		Epa epa = sh.a<Gla, Epa>(this.c, a);
		bool flag2 = epa == null;
		if (flag2)
		{
			epa = new Epa(a);
			this.c.Add(a, epa);
		}
		return epa;
	}

	private static void D(Ela a)
	{
		// Adds rna.f() once, then again after each l() that returns true, and stops before the
		// first f() whose c satisfies Bpa.k. The collected nodes are removed through the owning
		// Ula's j, last one first.
		rna rna = a.h().u().A();
		rna.u(((doa)((dla)a).f()).B());
		List<Lma> list = new List<Lma>();
		do
		{
			list.Add(rna.f());
		}
		while (rna.l() && !Bpa.k(((Qoa)rna.f()).c));
		Ula ula = a.Vka1RId().K();
		for (int i = list.Count - 1; i >= 0; i--)
		{
			ula.j((Qoa)list[i]);
		}
	}

	private static void E(Nna a)
	{
		// Walks aoa through v() from a.j(), clearing D and E on each aoa that starts at a. It
		// stops at the first aoa that starts at a.t().
		aoa aoa = a.j();
		while (aoa != null)
		{
			bool flag = aoa.M() == a;
			if (flag)
			{
				aoa.D(null);
				aoa.E(null);
			}
			else
			{
				bool flag2 = aoa.M() == a.t();
				if (flag2)
				{
					break;
				}
			}
			aoa = aoa.v();
		}
	}

	private readonly moa a;

	[mhb]
	private Tla b;

	private Dictionary<Gla, Epa> c;
}
