/*
 * Holds a Uob, a byte array and an Hzb value, read from a yib or given directly, and writes them
 * back into a Uib. A missing third element reads as Hzb.g, and a value equal to Hzb.g is omitted
 * on output. The array passed to the public constructor and the one returned by f() are clones.
 */
using System;

internal sealed class Unb : lib
{
	private Unb(yib a)
	{
		this.a = Uob.d(a[0]);
		this.b = ((uib)a[1]).uib1RIe();
		bool flag = a.yib1RIi() == 3;
		if (flag)
		{
			this.c = ((nlb)a[2]).d();
		}
		else
		{
			this.c = Hzb.g;
		}
	}

	public Unb(Uob a, byte[] b, int c)
	{
		this.a = a;
		this.b = (byte[])b.Clone();
		this.c = Hzb.Xa(c);
	}

	public static Unb d(object a)
	{
		bool flag = a is Unb;
		Unb result;
		if (flag)
		{
			result = (Unb)a;
		}
		else
		{
			bool flag2 = a is yib;
			if (!flag2)
			{
				throw new ArgumentException("Unknown object in 'EncryptedData' factory: " + a.GetType().FullName, "o");
			}
			result = new Unb((yib)a);
		}
		return result;
	}

	public Uob e()
	{
		return this.a;
	}

	public byte[] f()
	{
		return (byte[])this.b.Clone();
	}

	public Hzb g()
	{
		return this.c;
	}

	public override rib kib1RIa()
	{
		lib[] lib = new lib[]
		{
			this.a,
			new Oib(this.b)
		};
		mib mib = new mib(lib);
		bool flag = !this.c.Equals(Hzb.g);
		if (flag)
		{
			mib.b(new lib[]
			{
				new nlb(this.c)
			});
		}
		return new Uib(mib);
	}

	internal Uob a;

	internal byte[] b;

	internal Hzb c;
}
