/*
 * Wraps an immutable text value, built from a string (null throws) or from bytes through UCb.c. It
 * writes itself through vib with d()'s bytes, and compares and hashes by the text alone.
 */
using System;

internal sealed class Ulb : Bjb
{
	public Ulb(byte[] a) : this(UCb.c(a))
	{
	}

	public Ulb(string a)
	{
		bool flag = a == null;
		if (flag)
		{
			throw new ArgumentNullException("string");
		}
		this.text = a;
	}

	public static Ulb b(object a)
	{
		// A null input returns null. A uib is wrapped from its text, and an Eib is unwrapped
		// through h() and resolved again.
		bool flag = a == null || a is Ulb;
		Ulb result;
		if (flag)
		{
			result = (Ulb)a;
		}
		else
		{
			bool flag2 = a is uib;
			if (flag2)
			{
				result = new Ulb(((uib)a).uib1RIe());
			}
			else
			{
				bool flag3 = a is Eib;
				if (!flag3)
				{
					throw new ArgumentException("illegal object in getInstance: " + a.GetType().Name);
				}
				result = Ulb.b(((Eib)a).h());
			}
		}
		return result;
	}

	public static new Ulb c(Eib a, bool b)
	{
		return Ulb.b(a.h());
	}

	public override string Ajb1RIa()
	{
		return this.text;
	}

	public byte[] d()
	{
		return UCb.i(this.text);
	}

	internal override void rib1RIc(vib a)
	{
		a.b(26, this.d());
	}

	protected override bool rib1RId(rib a)
	{
		Ulb ulb = a as Ulb;
		bool flag = ulb == null;
		bool result;
		if (flag)
		{
			result = false;
		}
		else
		{
			result = this.text.Equals(ulb.text);
		}
		return result;
	}

	protected override int rib1RIf()
	{
		return this.text.GetHashCode();
	}

	private readonly string text;
}
