/*
 * LinearTerm holds an IPoint as three coordinates, read through brqz, brra and the first brrb
 * entry. Add, Negate, Subtract and Reciprocal each return a new LinearTerm over the same brqt
 * context and brrf value, or pass an input through unchanged when brre() or llf() holds on it.
 * HandleTable is a Hashtable of IRotationSource items keyed by uint. In its key-assigning mode it
 * hands out counter values with the top bit set and writes each one back through SetRotation. In
 * its other mode it reuses slots that Remove has set to null.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed partial class LinearTerm : NumericBase
{
	protected override IPoint CreateCopy()
	{
		FieldContext context = null;
		// The copy is built from brqv and brqw with a null context, not with this term's brqt.
		FieldElement2 x = this.brqv();
		return new LinearTerm(context, x, this.brqw());
	}

	public override FieldElement2 GetValueCoefficient()
	{
		FieldElement2 x = this.brqz();
		FieldElement2 l = this.brra();
		// When brre() holds or the x coordinate is llf, the l coordinate is returned as it stands.
		if (this.brre() || x.llf())
		{
			return l;
		}
		// Otherwise the result is (l lli x) llk x, followed by llm with z only when z is not llg.
		FieldElement2 y = l.lli(x).llk(x);
		FieldElement2 z = this.brrb()[0];
		if (!z.llg())
		{
			y = y.llm(z);
		}
		return y;
	}

	protected internal override bool HasNoValue()
	{
		FieldElement2 x = this.brqz();
		// An llf x coordinate always yields false; otherwise the answer is whether the llh values
		// of l and x differ.
		if (x.llf())
		{
			return false;
		}
		return this.brra().llh() != x.llh();
	}

	public override IPoint Add(IPoint other)
	{
		if (this.brre())
		{
			return other;
		}
		if (other.brre())
		{
			return this;
		}
		FieldContext context = this.brqt();
		FieldElement2 x1 = this.brqz();
		FieldElement2 x2 = other.brqz();
		// When this x is llf, the result is ltx() if the other x is llf too; otherwise the
		// operands are swapped so the other term drives the computation.
		if (x1.llf())
		{
			if (x2.llf())
			{
				return context.ltx();
			}
			return other.Add(this);
		}
		FieldElement2 l1 = this.brra();
		FieldElement2 z1 = this.brrb()[0];
		FieldElement2 l2 = other.brra();
		FieldElement2 z2 = other.brrb()[0];
		bool z1IsOne = z1.llg();
		FieldElement2 u2 = x2;
		FieldElement2 s2 = l2;
		// Each side's x and l are multiplied with llk by the other side's z, but only when that z
		// is not llg, which saves two operations per side.
		if (!z1IsOne)
		{
			u2 = u2.llk(z1);
			s2 = s2.llk(z1);
		}
		bool z2IsOne = z2.llg();
		FieldElement2 u1 = x1;
		FieldElement2 s1 = l1;
		if (!z2IsOne)
		{
			u1 = u1.llk(z2);
			s1 = s1.llk(z2);
		}
		FieldElement2 a = s1.lli(s2);
		FieldElement2 b = u1.lli(u2);
		// An llf b means the cross-multiplied x values agree; an llf a then sends the call to
		// Negate, and any other a gives ltx().
		if (b.llf())
		{
			if (a.llf())
			{
				return this.Negate();
			}
			return context.ltx();
		}
		FieldElement2 x3;
		FieldElement2 l3;
		FieldElement2 z3;
		// With an llf other x, this term is first normalized through brrd so its x and
		// GetValueCoefficient can be combined with l2 directly, and the result z is built from
		// BigNumber2.anva.
		if (x2.llf())
		{
			IPoint normalized = this.brrd();
			x1 = normalized.brqx();
			FieldElement2 y1 = normalized.GetValueCoefficient();
			FieldElement2 y2 = l2;
			FieldElement2 lambda = y1.lli(y2).llm(x1);
			x3 = lambda.llo().lli(lambda).lli(x1).lli(context.bhif());
			// An llf x3 produces a term whose l is bhig() passed through llq, with no z array.
			if (x3.llf())
			{
				return new LinearTerm(context, x3, context.bhig().llq(), this.brrf());
			}
			l3 = lambda.llk(x1.lli(x3)).lli(x3).lli(y1).llm(x3).lli(x3);
			z3 = context.ltw(BigNumber2.anva);
		}
		else
		{
			b = b.llo();
			FieldElement2 au1 = a.llk(u1);
			FieldElement2 au2 = a.llk(u2);
			x3 = au1.llk(au2);
			if (x3.llf())
			{
				return new LinearTerm(context, x3, context.bhig().llq(), this.brrf());
			}
			FieldElement2 abz2 = a.llk(b);
			if (!z2IsOne)
			{
				abz2 = abz2.llk(z2);
			}
			// l3 combines au2 lli b with llj over abz2 and l1 lli z1; z3 reuses abz2 and takes one
			// more llk by z1 when z1 is not llg.
			l3 = au2.lli(b).llj(abz2, l1.lli(z1));
			z3 = abz2;
			if (!z1IsOne)
			{
				z3 = z3.llk(z1);
			}
		}
		return new LinearTerm(context, x3, l3, new FieldElement2[]
		{
			z3
		}, this.brrf());
	}

	public override IPoint Negate()
	{
		if (this.brre())
		{
			return this;
		}
		FieldContext context = this.brqt();
		FieldElement2 x1 = this.brqz();
		if (x1.llf())
		{
			return context.ltx();
		}
		FieldElement2 l1 = this.brra();
		FieldElement2 z1 = this.brrb()[0];
		bool z1IsOne = z1.llg();
		// l1z1, z1Sq and aZ1Sq fall back to l1, z1 and a when z1 is llg, so no multiplication is
		// spent on it.
		FieldElement2 l1z1 = (z1IsOne ? l1 : l1.llk(z1));
		FieldElement2 z1Sq = (z1IsOne ? z1 : z1.llo());
		FieldElement2 a = context.bhif();
		FieldElement2 aZ1Sq = (z1IsOne ? a : a.llk(z1Sq));
		FieldElement2 t = l1.llo().lli(l1z1).lli(aZ1Sq);
		// An llf t yields a term with x set to t and l taken from bhig() through llq.
		if (t.llf())
		{
			return new LinearTerm(context, t, context.bhig().llq(), this.brrf());
		}
		FieldElement2 x3 = t.llo();
		FieldElement2 z3 = (z1IsOne ? t : t.llk(z1Sq));
		FieldElement2 x1z1 = x1;
		if (!z1IsOne)
		{
			x1z1 = x1z1.llk(z1);
		}
		FieldElement2 l3 = x1z1.llj(t, l1z1).lli(x3).lli(z3);
		return new LinearTerm(context, x3, l3, new FieldElement2[]
		{
			z3
		}, this.brrf());
	}

	public override IPoint Subtract(IPoint other)
	{
		if (this.brre())
		{
			return other;
		}
		if (other.brre())
		{
			return this.Negate();
		}
		FieldContext context = this.brqt();
		FieldElement2 x1 = this.brqz();
		if (x1.llf())
		{
			return other;
		}
		FieldElement2 x2 = other.brqz();
		FieldElement2 z2 = other.brrb()[0];
		// The direct formula below needs an other term whose x is not llf and whose z passes llg;
		// every other case goes through Negate followed by Add.
		if (x2.llf() || !z2.llg())
		{
			return this.Negate().Add(other);
		}
		FieldElement2 l1 = this.brra();
		FieldElement2 z1 = this.brrb()[0];
		FieldElement2 l2 = other.brra();
		FieldElement2 x1Sq = x1.llo();
		FieldElement2 l1Sq = l1.llo();
		FieldElement2 z1Sq = z1.llo();
		FieldElement2 l1z1 = l1.llk(z1);
		FieldElement2 t = context.bhif().llk(z1Sq).lli(l1Sq).lli(l1z1);
		FieldElement2 l2plus1 = l2.lll();
		FieldElement2 a = context.bhif().lli(l2plus1).llk(z1Sq).lli(l1Sq).llj(t, x1Sq, z1Sq);
		FieldElement2 x2z1Sq = x2.llk(z1Sq);
		FieldElement2 b = x2z1Sq.lli(t).llo();
		// When b and a are both llf, other.Negate() is returned; b alone llf gives ltx(); a alone
		// llf gives a term built from a and bhig() through llq.
		if (b.llf())
		{
			if (a.llf())
			{
				return other.Negate();
			}
			return context.ltx();
		}
		if (a.llf())
		{
			return new LinearTerm(context, a, context.bhig().llq(), this.brrf());
		}
		FieldElement2 x3 = a.llo().llk(x2z1Sq);
		FieldElement2 z3 = a.llk(b).llk(z1Sq);
		FieldElement2 l3 = a.lli(b).llo().llj(t, l2plus1, z3);
		return new LinearTerm(context, x3, l3, new FieldElement2[]
		{
			z3
		}, this.brrf());
	}

	public override IPoint Reciprocal()
	{
		if (this.brre())
		{
			return this;
		}
		FieldElement2 x = this.brqz();
		if (x.llf())
		{
			return this;
		}
		FieldElement2 l = this.brra();
		FieldElement2 z = this.brrb()[0];
		// Only l changes, to l lli z; x, z, brqt and brrf carry over. A brre() term or an llf x
		// returns this unchanged.
		return new LinearTerm(this.brqt(), x, l.lli(z), new FieldElement2[]
		{
			z
		}, this.brrf());
	}
}

internal sealed class HandleTable : Hashtable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool assignsKeys;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private uint nextKey;

	internal HandleTable(bool assignsKeys)
	{
		this.assignsKeys = assignsKeys;
	}

	[IndexerName("cdqd")]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal IRotationSource this[uint key]
	{
		get
		{
			// Returns null both for a missing key and for a stored value that is not an
			// IRotationSource.
			if (base.ContainsKey(key))
			{
				return base[key] as IRotationSource;
			}
			return null;
		}
	}

	internal void Add(IRotationSource item)
	{
		uint key;
		if (this.assignsKeys)
		{
			// A key is assigned only while the table holds at most 19 entries: the counter is
			// taken, advanced and OR-ed with 2147483648u, so counter 0 becomes 2147483648 and
			// counter 1 becomes 2147483649, and the item receives its key through SetRotation.
			// Past that size the key comes from the item's GetFlags().
			if (base.Count <= 19)
			{
				key = this.nextKey;
				this.nextKey = key + 1u;
				key |= 2147483648u;
				item.SetRotation(key);
			}
			else
			{
				key = item.GetFlags();
			}
		}
		else if (item == null)
		{
			key = this.nextKey;
			this.nextKey = key + 1u;
		}
		else
		{
			// A non-null item in the slot-reuse mode takes a key whose value is null, found by
			// FindEmptyKey, which throws when there is none.
			key = this.FindEmptyKey();
		}
		// The indexer setter overwrites any item already stored under the same key.
		base[key] = item;
	}

	internal void Remove(uint key)
	{
		if (this.assignsKeys)
		{
			// Keys with the top bit set, which are the ones Add takes from its counter, are left
			// in place; all other keys are removed outright.
			if ((key & 2147483648u) == 2147483648u)
			{
				return;
			}
			base.Remove(key);
			return;
		}
		// In the slot-reuse mode the key stays and only its value is cleared, which is what
		// FindEmptyKey looks for later.
		base[key] = null;
	}

	[Toggle(true)]
	private uint FindEmptyKey()
	{
		// The scan expects keys 0 through Count-1 to all be present; a gap raises InvalidData, and
		// so does a range with no null value. With keys 0, 1 and 2 holding item, null and item,
		// key 1 is returned.
		for (uint key = 0u; (long)(ulong)key < (long)base.Count; key++)
		{
			if (!base.ContainsKey(key))
			{
				throw ErrorFactory.bwjh(ErrorKind.InvalidData, "Hash key is invalid");
			}
			if (base[key] == null)
			{
				return key;
			}
		}
		throw ErrorFactory.bwjh(ErrorKind.InvalidData, "Cannot find an empty index for adding a new element");
	}
}
