/*
 * Holds a required nlb, bqb and Hpb plus an optional Aib. It is built either directly or from a
 * yib sequence of three or four items, and kib1RIa writes the same layout back out.
 */
using System;

internal sealed class Lnb : lib
{
	internal bqb b;

	internal Hpb c;

	internal Aib d;

	internal nlb a = new nlb(0);

	public Lnb(bqb first, Hpb second, Aib optional)
	{
		this.b = first;
		this.c = second;
		this.d = optional;
		if (first == null || this.a == null || this.c == null)
		{
			throw new ArgumentException(iEb.i(-612756785));
		}
	}

	private Lnb(yib sequence)
	{
		// Items are positional: a at 0, b at 1, c at 2, the order kib1RIa emits.
		this.a = (nlb)sequence[0];
		this.b = bqb.aa(sequence[1]);
		this.c = Hpb.d(sequence[2]);
		// A fourth item must be a cjb wrapper, whose contents become d.
		if (sequence.yib1RIi() > 3)
		{
			cjb tagged = (cjb)sequence[3];
			this.d = Aib.c(tagged, false);
		}
		if (this.b == null || this.a == null || this.c == null)
		{
			throw new ArgumentException(iEb.i(-612756785));
		}
	}

	public static Lnb e(object obj)
	{
		if (obj is Lnb)
		{
			return (Lnb)obj;
		}
		if (obj is yib)
		{
			return new Lnb((yib)obj);
		}
		// A null obj fails both type tests and throws NullReferenceException at GetType.
		throw new ArgumentException(iEb.i(-612738782) + obj.GetType().FullName, iEb.i(-612756871));
	}

	public nlb f()
	{
		return this.a;
	}

	public bqb g()
	{
		return this.b;
	}

	public Hpb h()
	{
		return this.c;
	}

	public Aib i()
	{
		return this.d;
	}

	public override rib kib1RIa()
	{
		lib[] elements = new lib[3]
		{
			this.a,
			this.b,
			this.c
		};
		mib vector = new mib(elements);
		// d is appended only when set, wrapped as cjb(false, 0, d), which is the form the yib
		// constructor reads at index 3.
		if (this.d != null)
		{
			mib target = vector;
			lib[] extra = new lib[1]
			{
				new cjb(false, 0, (lib)this.d)
			};
			target.b(extra);
		}
		return new Uib(vector);
	}
}
