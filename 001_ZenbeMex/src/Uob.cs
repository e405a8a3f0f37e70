/*
 * Pairs a Qnb algorithm value with byte content, read from a yib of exactly two elements (any
 * other count throws) or given directly. They are written back in that order into a Uib. Unlike
 * Unb, the array is stored and returned without cloning.
 */
using System;

internal sealed class Uob : lib
{
	public Uob(Qnb a, byte[] b)
	{
		this.content = b;
		this.algorithm = a;
	}

	private Uob(yib a)
	{
		bool flag = a.yib1RIi() != 2;
		if (flag)
		{
			throw new ArgumentException("Bad sequence size", "a");
		}
		this.algorithm = Qnb.e(a[0]);
		this.content = uib.c(a[1]).uib1RIe();
	}

	public static Uob c(Eib a, bool b)
	{
		return Uob.d(yib.c(a, b));
	}

	public static Uob d(object a)
	{
		bool flag = a is Uob;
		Uob result;
		if (flag)
		{
			result = (Uob)a;
		}
		else
		{
			bool flag2 = a is yib;
			if (!flag2)
			{
				throw new ArgumentException("unknown object in factory: " + a.GetType().Name, "obj");
			}
			result = new Uob((yib)a);
		}
		return result;
	}

	public Qnb e()
	{
		return this.algorithm;
	}

	public byte[] f()
	{
		return this.content;
	}

	public override rib kib1RIa()
	{
		return new Uib(new lib[]
		{
			this.algorithm,
			new Oib(this.content)
		});
	}

	private readonly byte[] content;

	private readonly Qnb algorithm;
}
