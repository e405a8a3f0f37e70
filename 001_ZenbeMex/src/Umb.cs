/*
 * Holds three optional parts: an Ilb identifier, a text and a Dob qualifier set. They are read
 * from a yib of at most three elements or given directly, and written back into a new Uib with
 * null parts left out, in identifier, text, qualifiers order. e returns null and Umb as they are
 * and wraps a yib; f first unwraps an Eib through yib.c.
 */
using System;
using System.Collections;

internal sealed class Umb : lib
{
	/// <summary>
	/// Elements are matched by type in position. The first may be an Ilb, Glb or Ajb; the second a
	/// Glb or Ajb; the third only an Ajb. A second-place Glb throws if text or qualifiers are
	/// already set. For example, [Ilb, Glb, Ajb] fills all three parts, while [Glb, Glb] throws.
	/// </summary>
	private Umb(yib a)
	{
		bool flag = a.yib1RIi() > 3;
		if (flag)
		{
			throw new ArgumentException("Bad sequence size: " + a.yib1RIi());
		}
		IEnumerator enumerator = a.GetEnumerator();
		bool flag2 = enumerator.MoveNext();
		if (flag2)
		{
			lib lib = (lib)enumerator.Current;
			bool flag3 = lib is Ilb;
			if (flag3)
			{
				this.policyIdentifier = (Ilb)lib;
			}
			else
			{
				bool flag4 = lib is Glb;
				if (flag4)
				{
					this.policyText = Glb.b(lib).Ajb1RIa();
				}
				else
				{
					bool flag5 = lib is Ajb;
					if (!flag5)
					{
						throw new ArgumentException("Bad tag in PolicyInformation: " + lib.GetType().Name);
					}
					this.policyQualifiers = Dob.b(lib);
				}
			}
		}
		bool flag6 = enumerator.MoveNext();
		if (flag6)
		{
			lib lib2 = (lib)enumerator.Current;
			bool flag7 = lib2 is Glb;
			if (flag7)
			{
				bool flag11 = this.policyText != null || this.policyQualifiers != null;
				if (flag11)
				{
					throw new ArgumentException("Bad tag in PolicyInformation: " + lib2.GetType().Name);
				}
				this.policyText = Glb.b(lib2).Ajb1RIa();
			}
			else
			{
				bool flag8 = lib2 is Ajb;
				if (!flag8)
				{
					throw new ArgumentException("Bad tag in PolicyInformation: " + lib2.GetType().Name);
				}
				this.policyQualifiers = Dob.b(lib2);
			}
		}
		bool flag9 = !enumerator.MoveNext();
		if (!flag9)
		{
			lib lib3 = (lib)enumerator.Current;
			bool flag10 = lib3 is Ajb;
			if (!flag10)
			{
				throw new ArgumentException("Bad tag in PolicyInformation: " + lib3.GetType().Name);
			}
			this.policyQualifiers = Dob.b(lib3);
		}
	}

	public Umb(Ilb a, string b, Dob c)
	{
		this.policyIdentifier = a;
		this.policyText = b;
		this.policyQualifiers = c;
	}

	public static readonly Ilb a = new Ilb(Mmb.o + ".3");

	public static Umb e(object a)
	{
		bool flag = a == null || a is Umb;
		Umb result;
		if (flag)
		{
			result = (Umb)a;
		}
		else
		{
			bool flag2 = a is yib;
			if (!flag2)
			{
				throw new ArgumentException("unknown object in factory: " + a.GetType().Name, "obj");
			}
			result = new Umb((yib)a);
		}
		return result;
	}

	public static Umb f(Eib a, bool b)
	{
		return Umb.e(yib.c(a, b));
	}

	public Ilb Umb1RIg()
	{
		return this.policyIdentifier;
	}

	public Dob Umb1RIh()
	{
		return this.policyQualifiers;
	}

	public string Umb1RIi()
	{
		return this.policyText;
	}

	public override rib kib1RIa()
	{
		mib mib = new mib(new lib[0]);
		bool flag = this.policyIdentifier != null;
		if (flag)
		{
			mib.b(new lib[]
			{
				this.policyIdentifier
			});
		}
		bool flag2 = this.policyText != null;
		if (flag2)
		{
			mib.b(new lib[]
			{
				new Glb(this.policyText, true)
			});
		}
		bool flag3 = this.policyQualifiers != null;
		if (flag3)
		{
			mib.b(new lib[]
			{
				this.policyQualifiers
			});
		}
		return new Uib(mib);
	}

	private readonly Ilb policyIdentifier;

	private readonly string policyText;

	private readonly Dob policyQualifiers;
}
